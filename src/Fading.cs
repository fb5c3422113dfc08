using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen black image for scene and mode changes. BeginFade(1) fades it in to black and
/// BeginFade(-1) fades it out, changing its alpha by FadeSpeed a second (1 takes a second, 0.5
/// two).
/// </summary>
public class Fading : MonoBehaviour
{
    public static Fading Instance;
    public Image FadeImage;
    public float FadeSpeed = 1f;

    float alpha;
    int fadeDir;

    void Awake()
    {
        Instance = this;
    }

    public void BeginFade(int direction)
    {
        fadeDir = direction;
    }

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + fadeDir * FadeSpeed * Time.deltaTime);
        FadeImage.color = new Color(0, 0, 0, alpha);
        // A clear image is switched off so it does not block the UI under it.
        FadeImage.enabled = alpha > 0;
    }
}
