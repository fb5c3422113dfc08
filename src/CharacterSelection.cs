/*
 * Runs the start menu. The player picks a mode, then a male or female character shown highlighted
 * by material colour, may buy the female character with saved money, and fades into gameplay.
 * PlayerPrefs holds "Money", "CharacterUnlock" (1 once bought) and "Character" (1 male, 2 female),
 * which later scenes can read. GameStart fades out and, through a delayed call, FadingIn destroys
 * the menu objects and enters the chosen mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour {

    private int Mode;

    public bool Modes;
    public bool isCharacterPurchaseAble;
    public GameObject Male;
    public GameObject Female;
    public GameObject CharacterSelectionPanel;
	public GameObject GamePlayPanel;
    public GameObject SelectionCamera;
    public GameObject GamePlayCamera;
	public GameObject Map;
	public GameObject ModeSelectionPanel;

	public SkinnedMeshRenderer SpiderManMesh; 
	public Color SpiderMan ;
	public Color FocusColor;
    public Color UnfocusColor;
    public GameObject Lock;
    public GameObject MsgPanel;
    public GameObject FemaleCost;
    public TMPro.TextMeshProUGUI Cashtxt;
    public GameObject PlayButton;
    public GameObject UnlockButton;
    public int CharacterFemaleCost = 2500;

    private void Start()
    {
        
		MaleSelect();
        // A zero amount only refreshes the cash and price labels.
        Money(0);
        if (PlayerPrefs.GetInt("CharacterUnlock") == 1 || !isCharacterPurchaseAble){
            Lock.SetActive(false);
            FemaleCost.SetActive(false);
        }

        // Without the mode screen, free roam (Mode 1) is used.
        if(!Modes){
            Mode = 1;
        }
    }

	public void ModeSelect(int i){
		Mode = i;
		ModeSelectionPanel.SetActive(false);
		CharacterSelectionPanel.SetActive(true);
		Male.SetActive(true);
        Female.SetActive(true);
	}

    public void Money(int amount){
        // Negative amounts spend: with 3000 saved and a cost of 2500, 500 is left.
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + amount);
        Cashtxt.text =  "$"+ PlayerPrefs.GetInt("Money");
        FemaleCost.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "$" + CharacterFemaleCost;
    }

   public void MaleSelect(){
        Foucs(Male, FocusColor);
        Foucs(Female, UnfocusColor);
        PlayerPrefs.SetInt("Character", 1);
        UnlockButton.SetActive(false);
        PlayButton.SetActive(true);
      
    }

    public void FemaleSelect()
    {
        Foucs(Male, UnfocusColor);
        Foucs(Female, FocusColor);
        // Unlocked, or when purchase is turned off, selecting saves Character 2; otherwise the
        // unlock button replaces Play and the saved choice stays as it was.
        if (PlayerPrefs.GetInt("CharacterUnlock") == 1 || !isCharacterPurchaseAble){
            PlayerPrefs.SetInt("Character", 2);
            Lock.SetActive(false);
            UnlockButton.SetActive(false);
            PlayButton.SetActive(true);
            FemaleCost.SetActive(false);
        }else{
            PlayButton.SetActive(false);
            UnlockButton.SetActive(true);
        }

    }

    public void FemaleUnlock()
    {
        if(PlayerPrefs.GetInt("Money")  >= CharacterFemaleCost){
            MsgPanel.SetActive(true);
            MsgPanel.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Congratulations You Unlock New Character";
            // The flag is set before FemaleSelect so that call takes the unlocked branch and saves
            // Character 2.
            PlayerPrefs.SetInt("CharacterUnlock", 1);
            Money(-CharacterFemaleCost);
            FemaleSelect();
        }else{
            MsgPanel.SetActive(true);
            MsgPanel.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "Not Enough Money";
        }
    }

	void Foucs(GameObject obj, Color cl){
		
		SkinnedMeshRenderer[] ren = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < ren.Length; i++)
		{
			for (int j = 0; j < ren[i].materials.Length; j++)
			{
				// When focused, the SpiderManMesh renderer gets its own SpiderMan colour instead
				// of FocusColor.
				if(cl == FocusColor && ren[i] == SpiderManMesh){
					ren[i].materials[j].color = SpiderMan;
				}else{
					ren[i].materials[j].color = cl; 		
				}
			}
		}
	} 

    public void GameStart(){
        Fading.Instance.FadeSpeed = 0.5f;
        Fading.Instance.BeginFade(1);
		// Invoke finds the method by name, so renaming FadingIn breaks the transition; the 2 s
		// delay allows the fade-out at speed 0.5.
		Invoke("FadingIn",2); 
    }

    public void Back(){
        CharacterSelectionPanel.SetActive(false);
        Male.SetActive(false);
        Female.SetActive(false);
        ModeSelectionPanel.SetActive(true);
    }

    void FadingIn(){
        Destroy(Male.gameObject);
        Destroy(Female.gameObject);
        Destroy(CharacterSelectionPanel.gameObject);
        Destroy(SelectionCamera.gameObject);
        // GameManager spawns the player only after the preview models are destroyed.
        GameManager.Instance.PlayerSelect();
        Fading.Instance.BeginFade(-1);
        GamePlayCamera.SetActive(true);
        // Kept for 10 s, presumably so the fade-in (BeginFade(-1)) can finish while this object
        // still exists.
        Destroy(gameObject,10);
        // Any Mode other than 1, 2 or 3 starts none of the modes.
        if(Mode == 1){
            GamePlayPanel.SetActive(true);
            Map.transform.localPosition = new Vector3(550, 75, 0);
        }else if(Mode == 2){
            ArenaModeManager.Instance.EnterArena();
        }else if (Mode == 3)
        {
            RaceModeManager.Instance.EnterRaceTrack();
        } 
        
    }
  
}
