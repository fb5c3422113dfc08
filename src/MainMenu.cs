/*
 * Drives the main menu. It logs the screen to Google Analytics at start, loads the GamePlay scene
 * asynchronously behind a loading panel on Play, quits on Escape, and opens the More and Rate
 * URLs.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    public GameObject LoadingPanel;
    public TextMeshProUGUI LoadingText;
    public string More, Rate;
    public TextMeshProUGUI Timertxt;
    void Start()
    {
      GoogleAnalytic("MainMenu");
    }
    public void Play()
    {
        Time.timeScale = 1;
        StartCoroutine(Loading("GamePlay"));
    }
    public void GoogleAnalytic(string Msg)
    {
        // Any exception from the analytics call is caught and logged, so a failing tracker does
        // not stop the menu from starting.
        try
        {
            Debug.Log(Msg);
            GoogleAnalyticsV4.instance.LogScreen(Msg);
        }
        catch
        {
            Debug.Log("Analytic Error");
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    IEnumerator Loading(string scene)
    {
        LoadingPanel.SetActive(true);
        Time.timeScale = 1;
        AsyncOperation operation = SceneManager.LoadSceneAsync(scene);

        while (!operation.isDone)
        {
            yield return null;
        }
    }
    public void MoreApps()
    {
        Application.OpenURL(More);
    }
    public void RateApp()
    {
        Application.OpenURL(Rate);
    }
}
