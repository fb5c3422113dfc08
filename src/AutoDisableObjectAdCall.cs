/*
 * On each enable, saves any running tutorial step to PlayerPrefs and ends it, shows the double
 * button, asks AdsHandler to load an ad, fills a loading bar from 0 to 100%, and sometimes opens
 * the help panel.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AutoDisableObjectAdCall : MonoBehaviour {

	public float TimerToDisable = 1f;

	public GameObject Loading;
	public GameObject DoubleButton;
	public Slider Loadingbar;
	public TMPro.TextMeshProUGUI LoadingText;
	float progress;
	public GameObject HelpPanel;

	private void OnEnable() {

		if (TutorialManager.Instance && TutorialManager.Instance.TutorialNum > 0)
		{
			PlayerPrefs.SetInt("Tutorial", TutorialManager.Instance.Currentnum);
			TutorialManager.Instance.TutorialNum = 0;
		}

		DoubleButton.SetActive(true);
	

		try{
			// Any exception from the ad call is caught and printed, so a failed load still lets
			// the loading bar and help panel run.
			AdsHandler.Instance.LoadAd();
		}catch {
			print("Ads Failed");
		}
		
	
		StartCoroutine(Timer(TimerToDisable));

		// Integer Random.Range excludes its upper bound, so rnd is 0 to 9 and the panel opens on 3
		// or 6, about 2 times in 10.
		int rnd = Random.Range(0, 10);

		if (rnd == 3 || rnd == 6 || rnd == 10){
			HelpPanel.SetActive(true);
		}
	}



	IEnumerator Timer(float timer){

		Loading.SetActive(true);
		// WaitForSeconds counts scaled time, so a timeScale of 0 would stall the bar; forcing 1
		// keeps it moving.
		Time.timeScale = 1;
		Loadingbar.value = 0f;
		progress = 0f;

		while (progress< 1f){

			// About 100 steps of 0.01, each waiting at least 0.01 s, so the bar takes roughly a
			// second or more.
			progress += 0.01f;
			Loadingbar.value = progress;
			LoadingText.text =  (progress * 100f).ToString("f0") + "%";

			yield return new WaitForSeconds(0.01f);
		}

		Loading.SetActive(false);


	}


}
