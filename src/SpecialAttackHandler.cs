/*
 * Runs a cooldown fill on a button. On enable, the image fill rises to full; then the object hides
 * itself, and OnDisable resets the fill and makes the button interactable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackHandler : MonoBehaviour
{
    public Image Fill;
    private void OnEnable()
    {
        StartCoroutine(Timer()); 
    }
    private void OnDisable()
    {
        Fill.fillAmount = 0;
        GetComponent<Button>().interactable = true;
    }
    IEnumerator Timer()
    {
        while (Fill.fillAmount < 1f)
        {
            // Steps of 0.01 take 100 steps from empty, each waiting about one frame.
            Fill.fillAmount += 0.01f;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        gameObject.SetActive(false);
    }
}
