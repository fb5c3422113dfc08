/*
 * Loads the GamePlay scene asynchronously on start, keeps the screen awake, and shows the load
 * percentage in a text field each frame until loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Splash : MonoBehaviour
{
    public Text LoadingText;
    void Start()
    { 
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(MainMenu());
         
        PlayerPrefs.SetInt("IsMainMenu", 0);
    }
    IEnumerator MainMenu()
    { 
        AsyncOperation operation = SceneManager.LoadSceneAsync("GamePlay");
        while (!operation.isDone)
        {
            // Load progress stops at 0.9 before scene activation, so dividing rescales it to a
            // full range; 0.45 becomes 0.5, shown as "50%".
            float progress = Mathf.Clamp01(operation.progress / .9f);
            LoadingText.text =( progress * 100f ).ToString("f0")+"%"; 
            yield return null;
        }  
    }
}
