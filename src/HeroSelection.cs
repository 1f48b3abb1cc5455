/*
 * Shows a carousel of hero portraits with the chosen hero in the centre and its two neighbours on
 * either side, along with the current level's goals and earned stars. OnEnable first shows any
 * one-time unlock notice, then places the portraits instantly and builds the goal bar. Start,
 * Next, Prior and the cheat key all call AnimateHeroesPositions, which tweens the portraits into
 * their new places and then refreshes the labels and play button. Play saves the centred hero's id
 * and loads the level scene.
 */
using DG.Tweening;
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeroSelection : MonoBehaviour
{
	public Image Check;
	public Button btPlay;
	public TextMeshProUGUI labelTitle;
	public TextMeshProUGUI labelHeroName;
	public TextMeshProUGUI labelHeroDescription;
	public TextMeshProUGUI labelChoose;
	public TextMeshProUGUI labelPlay;
	public RectTransform ObjectiveBar;
	public Dialog formHeroUnlocked;
	public TextMeshProUGUI labelHeroUnlocked;

	public RectTransform Star1;
	public RectTransform Star2;
	public RectTransform Star3;

    [Header("Editor")]
    public List<Image> HeroesList = new List<Image>();
	/// <summary>
	/// Goal icons that GetSprite searches by name.
	/// </summary>
	public List<Sprite> SpriteList = new List<Sprite>();
	/// <summary>
	/// One-based position in HeroesList: 1 means HeroesList[0]. Prior and Next wrap it within
	/// 1..HeroesList.Count.
	/// </summary>
	public int ActiveHeroIndex = 1;

	[Header("Runtime")]
	public Image Atual;
	public Image Anterior;
	public Image Proximo;
	public HeroesSave AtualSave;
	public HeroesSave AnteriorSave;
	public HeroesSave ProximoSave;
	public BoardObjectives CurrentLevelInfo;
	public LevelInfo LevelInfo;

	private void Start()
	{
		AnimateHeroesPositions();
	}

	private void OnEnable()
	{
		// The choose hint only appears once the player has unlocked beyond level 1.
		labelChoose.gameObject.SetActive(Main.main.Player.SaveData.UnlockedLevel > 1);

		// Each notice fires once: its flag is stored in the player's dialogs, and only the first
		// matching branch runs per enable. The newly announced hero also becomes the active one.
		if (Main.main.Player.SaveData.Level == 2 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("hero_1"))
        {
			Main.main.Player.SaveData.PlayerDialog.Dialogs.Add("hero_1");
			labelHeroUnlocked.text = LocalizationManager.GetTermTranslation("hero_available");			
			Dialogs.ShowDialog(formHeroUnlocked, 0f, ShowDialogEffect.Move);
			Main.main.Player.SaveData.ActiveHero = 1;
		}
		else if (Main.main.Player.SaveData.Level == 38 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("hero_2"))
		{
			Main.main.Player.SaveData.PlayerDialog.Dialogs.Add("hero_2");
			labelHeroUnlocked.text = LocalizationManager.GetTermTranslation("heroine_available");			
			Dialogs.ShowDialog(formHeroUnlocked, 0f, ShowDialogEffect.Move);
			Main.main.Player.SaveData.ActiveHero = 2;
		}
		else if (Main.main.Player.SaveData.Level == 20 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("hero_3"))
		{
			Main.main.Player.SaveData.PlayerDialog.Dialogs.Add("hero_3");
			labelHeroUnlocked.text = LocalizationManager.GetTermTranslation("hero_available");            
			Dialogs.ShowDialog(formHeroUnlocked, 0f, ShowDialogEffect.Move);
			Main.main.Player.SaveData.ActiveHero = 3;
		}
		else if(Main.main.Player.SaveData.Level == 10 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("hero_4"))
		{
			Main.main.Player.SaveData.PlayerDialog.Dialogs.Add("hero_4");
			labelHeroUnlocked.text = LocalizationManager.GetTermTranslation("heroine_available");   
			Dialogs.ShowDialog(formHeroUnlocked, 0f, ShowDialogEffect.Move);
			Main.main.Player.SaveData.ActiveHero = 4;
		}
		else if (Main.main.Player.SaveData.Level == 28 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("hero_5"))
		{
			Main.main.Player.SaveData.PlayerDialog.Dialogs.Add("hero_5");
			labelHeroUnlocked.text = LocalizationManager.GetTermTranslation("hero_available");        
			Dialogs.ShowDialog(formHeroUnlocked, 0f, ShowDialogEffect.Move);
			Main.main.Player.SaveData.ActiveHero = 5;
		}

		// Maps the saved hero id to a one-based carousel index by image name. If no name matches,
		// the previous ActiveHeroIndex is kept.
		for (int i = 0; i < HeroesList.Count; i++)
		{
			if (HeroesList[i].name == "Hero0" + Main.main.Player.SaveData.ActiveHero)
			{
				ActiveHeroIndex = i + 1; 
			}
		}
		
		Atual = HeroesList[ActiveHeroIndex - 1];
		// Neighbours wrap around. With 5 heroes and index 1, Anterior is HeroesList[4] and Proximo
		// is HeroesList[1]. With index 5, Proximo wraps to HeroesList[0].
		Anterior = HeroesList[ActiveHeroIndex - 2 >= 0 ? ActiveHeroIndex - 2 : HeroesList.Count - 1];
		Proximo = HeroesList[ActiveHeroIndex <= HeroesList.Count - 1 ? ActiveHeroIndex : 0];

        // "Hero03" becomes "3" and parses to 3. A name without that prefix makes int.Parse throw.
        int AtualId = int.Parse(Atual.name.Replace("Hero0",""));
        int AnteriorId = int.Parse(Anterior.name.Replace("Hero0",""));
        int ProximoId = int.Parse(Proximo.name.Replace("Hero0",""));

        AtualSave = Main.main.Player.SaveData.getHero(AtualId);
        AnteriorSave = Main.main.Player.SaveData.getHero(AnteriorId);
        ProximoSave = Main.main.Player.SaveData.getHero(ProximoId);

		// Positions are set directly, with no tween, so the picker opens already laid out. Locked
		// heroes are drawn as a half-transparent black silhouette.
		Atual.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 340);
		Atual.color = AtualSave.Unlocked ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 0.5f);
		Atual.transform.localScale = Vector3.one;

		Anterior.GetComponent<RectTransform>().anchoredPosition = new Vector2(-140, 335);
		Proximo.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, 335);

		Anterior.color = AnteriorSave.Unlocked ? new Color(1, 1, 1, 0.3f) : new Color(0, 0, 0, 0.5f); 
		Proximo.color = ProximoSave.Unlocked ? new Color(1, 1, 1, 0.3f) : new Color(0, 0, 0, 0.5f);
		
		Anterior.transform.localScale = Vector3.one * 0.7f;
		Proximo.transform.localScale = Vector3.one * 0.7f;

		// The translated term is used as a TextMeshPro format string, and the level number fills
		// it.
		labelTitle.SetText(LocalizationManager.GetTermTranslation("level"),Main.main.Player.SaveData.Level);

		CurrentLevelInfo = BoardSaveLoad.LoadObjectives(Main.main.Player.SaveData.Level);

		UpdataLabelButtons();

		// Clears goals from an earlier enable so they are not duplicated when the bar is rebuilt.
		foreach(Transform t in ObjectiveBar.transform){
			Destroy(t.gameObject);
		}

		AddObjective(CurrentLevelInfo.Token1.spriteID,CurrentLevelInfo.Token1.Qtde);
		AddObjective(CurrentLevelInfo.Token2.spriteID,CurrentLevelInfo.Token2.Qtde);
		AddObjective(CurrentLevelInfo.Token3.spriteID,CurrentLevelInfo.Token3.Qtde);
		AddObjective(CurrentLevelInfo.Token4.spriteID,CurrentLevelInfo.Token4.Qtde);
		AddObjective(CurrentLevelInfo.Token5.spriteID,CurrentLevelInfo.Token5.Qtde);

		AddObjective("chest_closed",CurrentLevelInfo.Chest.Qtde);
		AddObjective("chain",CurrentLevelInfo.Chain.Qtde);
		AddObjective("crystal",CurrentLevelInfo.Crystal.Qtde);
		AddObjective("ice_01",CurrentLevelInfo.Ice.Qtde);
		AddObjective("lava_01",CurrentLevelInfo.Lava.Qtde);
		AddObjective("metal1",CurrentLevelInfo.Metal.Qtde);
		AddObjective("stone_01",CurrentLevelInfo.Stone.Qtde);
		AddObjective("thing_01",CurrentLevelInfo.Thing.Qtde);


		LevelInfo = Main.main.Player.SaveData.LevelInfo(Main.main.Player.SaveData.Level);
		// Star1 depends on completion alone, while the other two depend on the saved star count.
		Star1.gameObject.SetActive(LevelInfo.Completed);
		Star2.gameObject.SetActive(LevelInfo.Stars >= 2);
		Star3.gameObject.SetActive(LevelInfo.Stars >= 3);
	}

	/// <summary>
	/// Adds one goal entry when Qtde is above zero; zero or negative counts add nothing. Token
	/// names gain a zero pad, so "token3" becomes "token03", and other names pass through
	/// unchanged.
	/// </summary>
	public void AddObjective(string Sprite,int Qtde){
		string SpriteID = "";

		SpriteID = Sprite;

		if(Qtde > 0){

			switch (Sprite)
			{
				case "token1":
					SpriteID = "token01";
					break;
				case "token2":
					SpriteID = "token02";
					break;
				case "token3":
					SpriteID = "token03";
					break;
				case "token4":
					SpriteID = "token04";
					break;
				case "token5":
					SpriteID = "token05";
					break;
				case "token6":
					SpriteID = "token06";
					break;
				case "token7":
					SpriteID = "token07";
					break;
			}

			// The prefab must have a child named "Goal" holding an Image and a TextMeshPro label
			// at child index 2.
			RectTransform goal = ((GameObject) Instantiate(Resources.Load("Prefabs/Map/LevelGoal"))).GetComponent<RectTransform>();

			goal.transform.SetParent(ObjectiveBar.transform);

			goal.Find("Goal").GetComponent<Image>().sprite = GetSprite(SpriteID);
			// The count is padded to two digits, so 7 shows as "07" and 12 as "12".
			goal.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = Qtde.ToString("00");
			// SetParent keeps the world transform, so the local scale is reset afterwards to stay
			// at normal size under the bar.
			goal.transform.localScale = Vector3.one;
		}

	} 

	/// <summary>
	/// Linear search that returns the first sprite with a matching name, or null if none matches.
	/// </summary>
	private Sprite GetSprite(string spriteName){
		foreach(Sprite s in SpriteList){
			if(s.name == spriteName){
				return s;
			}
		}

		return null;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			Next();
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			Prior();
		}

		// With cheats enabled, H unlocks hero ids 1 to 5 and redraws the carousel so the new
		// colours show.
		if (Main.main.IsCheatEnabled()){
			if(Input.GetKeyDown(KeyCode.H)){
				Main.main.Player.SaveData.getHero(1).Unlocked = true;
				Main.main.Player.SaveData.getHero(2).Unlocked = true;
				Main.main.Player.SaveData.getHero(3).Unlocked = true;
				Main.main.Player.SaveData.getHero(4).Unlocked = true;
				Main.main.Player.SaveData.getHero(5).Unlocked = true;

				AnimateHeroesPositions();
			}
		}
	}

	public void Prior()
	{
		// Going left from the first hero wraps to the last. With 5 heroes, 1 becomes 5.
		ActiveHeroIndex--;
		if(ActiveHeroIndex < 1){
			ActiveHeroIndex = HeroesList.Count;
		}

		AnimateHeroesPositions();
	}


	public void Next()
	{
		// Going right from the last hero wraps to the first. With 5 heroes, 5 becomes 1.
		ActiveHeroIndex++;
		if (ActiveHeroIndex > HeroesList.Count)
		{
			ActiveHeroIndex = 1;
		}

		AnimateHeroesPositions();
	}

	/// <summary>
	/// Recomputes the centre and neighbour portraits from ActiveHeroIndex using the same wrap rules
	/// as OnEnable, then tweens every portrait over 0.5 seconds.
	/// </summary>
	public void AnimateHeroesPositions()
	{
		Atual = HeroesList[ActiveHeroIndex - 1];
        Anterior = HeroesList[ActiveHeroIndex - 2 >= 0 ? ActiveHeroIndex - 2 : HeroesList.Count - 1];
        Proximo = HeroesList[ActiveHeroIndex <= HeroesList.Count - 1 ? ActiveHeroIndex : 0];

        int AtualId = int.Parse(Atual.name.Replace("Hero0", ""));
        int AnteriorId = int.Parse(Anterior.name.Replace("Hero0", ""));
        int ProximoId = int.Parse(Proximo.name.Replace("Hero0", ""));

		AtualSave = Main.main.Player.SaveData.getHero(AtualId);
        AnteriorSave = Main.main.Player.SaveData.getHero(AnteriorId);
        ProximoSave = Main.main.Player.SaveData.getHero(ProximoId);

		Atual.GetComponent<RectTransform>().DOAnchorPos(new Vector3(0, 340, 0), 0.5f, false).SetEase(Ease.InOutQuad);
		Anterior.GetComponent<RectTransform>().DOAnchorPos(new Vector3(-140, 335, 0), 0.5f, false).SetEase(Ease.InOutQuad);
		Proximo.GetComponent<RectTransform>().DOAnchorPos(new Vector3(140, 335, 0), 0.5f, false).SetEase(Ease.InOutQuad);

		Atual.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutBack);
		Anterior.transform.DOScale(Vector3.one * 0.7f, 0.5f);
		Proximo.transform.DOScale(Vector3.one * 0.7f, 0.5f);

		// A locked centre portrait gets no colour tween and keeps whatever colour it already had.
		if(AtualSave.Unlocked){
         Atual.DOColor(Color.white, 0.5f);
		}

		Anterior.DOColor(AnteriorSave.Unlocked ? new Color(1, 1, 1, 0.3f) : new Color(0, 0, 0, 0.5f), 0.5f);
		Proximo.DOColor(ProximoSave.Unlocked ? new Color(1, 1, 1, 0.3f) : new Color(0, 0, 0, 0.5f), 0.5f);

		// Moving the centre portrait to the end of its siblings draws it above the overlapping
		// neighbours.
		Atual.GetComponent<RectTransform>().SetAsLastSibling();

		foreach (Image portrait in HeroesList)
		{
			// Portraits that are neither centre nor neighbour shrink, slide behind the centre and
			// fade out completely.
			if (portrait != Atual && portrait!=Anterior && portrait!=Proximo)
			{
				portrait.transform.DOScale(Vector3.one * 0.3f, 0.5f);
				portrait.GetComponent<RectTransform>().DOAnchorPos(new Vector3(0, 340, 0), 0.5f, false).SetEase(Ease.InOutQuad);
				portrait.DOColor(new Color(0, 0, 0, 0), 0.5f);
			}
		}

		UpdataLabelButtons();
	}


	/// <summary>
	/// Refreshes the name, description, check mark and play button for the centred hero.
	/// Localization keys are built from the id, so id 2 uses "hero_02_name".
	/// </summary>
	void UpdataLabelButtons()
	{
		int ID = int.Parse(Atual.name.Replace("Hero0", ""));

		labelHeroName.text = LocalizationManager.GetTermTranslation("hero_0" + ID + "_name");
		labelHeroDescription.text = Main.main.Player.SaveData.getHero(ID).Unlocked ? LocalizationManager.GetTermTranslation("hero_0" + ID + "_skill") : LocalizationManager.GetTermTranslation("hero_0" + ID + "_available");
		Check.gameObject.SetActive(Main.main.Player.SaveData.getHero(ID).Unlocked);

		// On level 1 the play button is always enabled, even when the centred hero is locked. On
		// later levels it follows the lock state.
		if(Main.main.Player.SaveData.Level == 1){
			btPlay.interactable = true;
			labelPlay.text = LocalizationManager.GetTermTranslation("play");
		}else {
            btPlay.interactable = Main.main.Player.SaveData.getHero(ID).Unlocked;
			labelPlay.text = LocalizationManager.GetTermTranslation(Main.main.Player.SaveData.getHero(ID).Unlocked ? "play" : "locked");
		}
    }

	public void Play()
	{		
		// The centred portrait decides the saved hero, whatever ActiveHero held before.
		Main.main.Player.SaveData.ActiveHero = int.Parse(Atual.name.Replace("Hero0", ""));

		Dialogs.CloseDialog(gameObject);

		// Sets the blocked-UI tick count to 2 before the scene load starts.
		Main.main.SetBlockedUITickCount(2);

		LoadingScreen.LoadLevel("level");		
	}
}
