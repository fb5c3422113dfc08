/*
 * Runs the skin shop screen. CharacterSet picks the male or female hero's Skins component and
 * loads its saved index, and Right and Left step through the indices. ShowSkin redraws the arrows,
 * the lock, the price text and the single action button for the shown index, wiring that button to
 * Use, BuyYes or IAP depending on ownership and saved Money. Ownership and the chosen skin live in
 * PlayerPrefs. Previews only swap the material texture until SkinChange reapplies the saved index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
    public static SkinManager Instance;


    /// <summary>
    /// Index of the skin on screen. It is not clamped here; ShowSkin hides the arrow at each end of
    /// the texture array, which keeps it in range.
    /// </summary>
    private int CurrentSkin;
    /// <summary>
    /// Price of the locked skin last shown. BuyYes spends this value, so it is only valid after
    /// ShowSkin has run for CurrentSkin.
    /// </summary>
    private int Cost;
    private Skins skin;

    private void Awake()
    {
        // A second instance only logs a message and then replaces the static reference, so the
        // last one awoken wins.
        if (Instance != null)
        {
            Debug.Log("Multiple Instance");
        }
        Instance = this;
    }

    public void CharacterSet()
    {
        if (!GameManager.Instance.isFemale)
            skin = GameManager.Instance.MaleHeroSkin.GetComponent<Skins>();
        else
            skin = GameManager.Instance.FemaleHeroSkin.GetComponent<Skins>();

        // The key is "Skin" plus the hero object's name, and GetInt returns 0, the first skin,
        // when nothing is saved.
        CurrentSkin = PlayerPrefs.GetInt("Skin" + skin.name);
        ShowSkin(CurrentSkin);
    }

    public void Right()
    {
        CurrentSkin++;
        ShowSkin(CurrentSkin);
    }

    public void Left()
    {
        CurrentSkin--;
        ShowSkin(CurrentSkin);
    }


    void ShowSkin(int Skin)
    {
        // At index 0 only the right arrow shows, and at the last texture index only the left one
        // does. With a single texture both hold and the first branch wins.
        if (Skin == 0)
        {
            UIManager.Instance.SkinLeftButton.gameObject.SetActive(false);
            UIManager.Instance.SkinRightButton.gameObject.SetActive(true);
            UIManager.Instance.Lock.SetActive(false);
        }
        else if (Skin == skin.SpiderSkins.Length - 1)
        {
            UIManager.Instance.SkinRightButton.gameObject.SetActive(false);
            UIManager.Instance.SkinLeftButton.gameObject.SetActive(true);
        }
        else
        {
            UIManager.Instance.SkinRightButton.gameObject.SetActive(true);
            UIManager.Instance.SkinLeftButton.gameObject.SetActive(true);
            UIManager.Instance.Lock.SetActive(true);
        }

        // Skin 0 is marked owned whenever it is shown, so the default skin never shows a price.
        if (Skin == 0)
        {
            PlayerPrefs.SetInt("UnlockSkin" + skin.name + Skin, 1);
        }


        // The unlock-all purchase handler writes these same "UnlockSkin" keys for indices 0 to 6.
        if (PlayerPrefs.GetInt("UnlockSkin" + skin.name + Skin) == 1)
        {
            UIManager.Instance.Skintxt.text = "Owned";

            if (PlayerPrefs.GetInt("Skin" + skin.name) == Skin)
            {
                UIManager.Instance.SkinBuyButton.interactable = false;
                UIManager.Instance.Skintxt.text = "Using";
                UIManager.Instance.SkinBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Current";
            }
            else
            {
                UIManager.Instance.SkinBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Use";
                // Removing the listeners before adding one keeps exactly one handler on the shared
                // button.
                UIManager.Instance.SkinBuyButton.onClick.RemoveAllListeners();
                UIManager.Instance.SkinBuyButton.onClick.AddListener(Use);
                UIManager.Instance.SkinBuyButton.interactable = true;
            }

            UIManager.Instance.SkinBuyButton.GetComponent<Image>().color = Color.green;
            UIManager.Instance.Lock.SetActive(false);
        }
        else
        {
            // Example: index 2 costs 1500 with the default table. With 2000 Money the white Buy
            // button calls BuyYes; with 1000 it turns red and opens the purchase panel instead.
            Cost = skin.SkinCost[Skin];
            UIManager.Instance.Skintxt.text = Cost.ToString("f0");

            if (Cost <= PlayerPrefs.GetInt("Money"))
            {
                UIManager.Instance.SkinBuyButton.interactable = true;
                UIManager.Instance.SkinBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Buy";
                UIManager.Instance.SkinBuyButton.onClick.RemoveAllListeners();
                UIManager.Instance.SkinBuyButton.onClick.AddListener(BuyYes);
                UIManager.Instance.SkinBuyButton.GetComponent<Image>().color = Color.white;
            }
            else
            {
                UIManager.Instance.SkinBuyButton.interactable = true;
                UIManager.Instance.SkinBuyButton.GetComponent<Image>().color = Color.red;
                UIManager.Instance.SkinBuyButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Buy";
                UIManager.Instance.SkinBuyButton.onClick.RemoveAllListeners();
                UIManager.Instance.SkinBuyButton.onClick.AddListener(IAP);
            }

            UIManager.Instance.Lock.SetActive(true);
        }

        skin.PreviewSkin(Skin);

        // In human form every skin control is hidden, overriding the arrow and lock states set
        // above.
        if (GameManager.Instance.isHuman)
        {
            UIManager.Instance.SkinLeftButton.gameObject.SetActive(false);
            UIManager.Instance.SkinRightButton.gameObject.SetActive(false);
            UIManager.Instance.SkinBuyButton.gameObject.SetActive(false);
            UIManager.Instance.Lock.gameObject.SetActive(false);
        }
        else
        {
            UIManager.Instance.SkinBuyButton.gameObject.SetActive(true);
        }
    }

    public void IAP()
    {
        UIManager.Instance.IAP.SetActive(true);
    }
    public void okbtnfunction()
    {
        UIManager.Instance.IAP.SetActive(false);
    }

    public void BuyYes()
    {
        // Unlocks first, then spends Cost by passing its negative to Money, then redraws so the
        // button turns into Use.
        PlayerPrefs.SetInt("UnlockSkin" + skin.name + CurrentSkin, 1);
        StatesManager.Instance.Money(-Cost);
        ShowSkin(CurrentSkin);
    }

    public void Use()
    {
        // Saves the choice only; the hero's texture is reapplied from this key when
        // Skins.SkinChange runs.
        PlayerPrefs.SetInt("Skin" + skin.name, CurrentSkin);
        ShowSkin(CurrentSkin);
    }

    public void UpdateSkinManager()
    {
        ShowSkin(CurrentSkin);
    }

    public void SkinChange()
    {
        skin.SkinChange();
    }
}
