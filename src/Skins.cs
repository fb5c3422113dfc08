/*
 * Holds a hero's skin textures and prices, and puts a skin index's texture on the SpiderSkin
 * material, either the saved choice or a temporary preview.
 */
using UnityEngine;

public class Skins : MonoBehaviour
{
    public string Name;
    public Material SpiderSkin;
    public Texture[] SpiderSkins;
    public int[] SkinCost = new int[] { 500, 1000, 1500, 2000, 2500, 3500, 4000 };

    private int Skin;

    void Start()
    {
        SkinChange();
    }
    public void SkinChange()
    {
        // The saved index has no bounds check, so it must stay below the SpiderSkins length.
        Skin = PlayerPrefs.GetInt("Skin" + name);
        SpiderSkin.mainTexture = SpiderSkins[Skin];
    }

    public void PreviewSkin(int SkinPreview)
    {
        SpiderSkin.mainTexture = SpiderSkins[SkinPreview];
    }
}
