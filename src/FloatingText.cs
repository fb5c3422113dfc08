/*
 * Shows a coloured text label that destroys itself once the first clip playing on its animator's
 * base layer has run its full length.
 */
using UnityEngine;
using TMPro;

public class FloatingText : MonoBehaviour
{
    public Animator anim;
    public TextMeshProUGUI FloatText;
   
    void Start()
    {
        AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
        Destroy(gameObject, clipInfo[0].clip.length);
    }

    public void SetTextInfo(string text, Color color)
    {
        FloatText.text = text;
        FloatText.color = color;
    }

    
}
