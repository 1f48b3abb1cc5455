/*
 * Builds the scrolling list of other games and the banner carousel. Start picks a games.txt
 * source, LoadGames reads it and parses it into Games, and CreateGameListAvatars creates one
 * crosspromotion_avatar per eligible game. Through the static instance, avatars read Folder and
 * the mobile flags and report back via CurrentAvatar, CurrentAvatarPos and FadeInBanner. Left and
 * Right cycle the banner and wrap around at the ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using System.IO ;

using System.Xml.Serialization ;
using System;

public class crosspromotion_games : MonoBehaviour 
{
	public static crosspromotion_games instance;

	public string CurrentGameName;
	[Header ("Runtime")]
	public List <crosspromotion_avatar> Avatars = new List <crosspromotion_avatar>();
	public cross_games Games = new cross_games ();
	public int CurrentAvatarPos = -1;
	
	public Image Banner;
	public RectTransform btPlayFree;
	public RectTransform btPlayNow;

	public Transform GamesArea;
	
	public bool CrossFromGameNotInternet = false;
	public bool IsRunningOnMobile = false;
	public string Folder;
	
	public crosspromotion_avatar CurrentAvatar;

	public void Awake()
	{
		instance = this;
	}
														
	void Start ()
	{
		string pathFileBundled = Path.Combine (Application.streamingAssetsPath, "crosspromotion/") + "games.txt";
		string pathFileDisk = Path.Combine (Application.persistentDataPath, "crosspromotion/games.txt");
		
		// The downloaded copy is used only after a completed update has set CrossUpdated to 1.
		// Otherwise the bundled streaming-assets copy is used, and with neither the screen goes
		// straight to the main menu.
		if (PlayerPrefs.GetInt("CrossUpdated", 0) == 1 && File.Exists (pathFileDisk))
		{
			Folder = Path.GetDirectoryName (pathFileDisk);
			CrossFromGameNotInternet = false;
			StartCoroutine (LoadGames (pathFileDisk));

		}
		else if (File.Exists(pathFileBundled) || pathFileBundled.Contains("://") || pathFileBundled.Contains("jar:"))
		{
			// On Android the streaming-assets path is a jar: URL that File.Exists cannot see, so a
			// URL-like path is accepted and marks the run as mobile.
			IsRunningOnMobile = pathFileBundled.Contains("://") || pathFileBundled.Contains("jar:");
			
			CrossFromGameNotInternet = true;
			Folder = Path.GetDirectoryName (pathFileBundled);
			
			StartCoroutine (LoadGames (pathFileBundled));
		}
		else
		{
			LoadingScreen.LoadLevel ("mainmenu");
		}
	}
	
	public void FadeInBanner()
	{
		Banner.color = new Color (1, 1, 1, 0);
		Banner.DOFade (1, 1);
	}
	
	IEnumerator LoadGames (string gamesList)
	{
		string data;
		
		// URL paths must be read through WWW; plain paths are read from disk synchronously.
		if (gamesList.Contains ("://") || gamesList.Contains("jar:"))
		{
			WWW wwwLocalFile = new WWW(gamesList);
			
			yield return wwwLocalFile;

			data = wwwLocalFile.text;
		} 
		else
		{
			data = File.ReadAllText (gamesList);
		}
		
		JsonUtility.FromJsonOverwrite (data, Games);
		CreateGameListAvatars ();
	}
	
	void CreateGameListAvatars()
	{
		int TotalAvatars = 0;
		UnityEngine.Random.seed = DateTime.Now.Millisecond;

		GameUtils.Shuffle <cross_game> (Games.Games);

		// Going backwards and inserting at index 0 keeps Avatars in shuffled order. The loop skips
		// this game and games without the current store's platform.
		for (int i = Games.Games.Count - 1; i >= 0; i--)
		{
			cross_game GameFromList = Games.Games[i];

			if (GameFromList.HavePlatform (Main.main.Config.Publisher) && GameFromList.Name != CurrentGameName)
			{
				crosspromotion_avatar GameAvatar = (Instantiate (Resources.Load ("Avatar")) as GameObject).GetComponent <crosspromotion_avatar>();
				GameAvatar.name = GameFromList.Name;
				GameAvatar.Game = GameFromList;

				GameAvatar.transform.SetParent (GamesArea);

				GameAvatar.Configure ();
				Avatars.Insert (0, GameAvatar);

				TotalAvatars ++;
			}

			// Content width grows by 180 per tile with a floor of 946: 4 tiles stay at 946, and 7
			// tiles give 1260.
			GamesArea.GetComponent <RectTransform>().sizeDelta = new Vector2 (Mathf.Max (946, TotalAvatars * 180), GamesArea.GetComponent<RectTransform> ().sizeDelta.y);
		}
	}												
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void Left()
	{
		CurrentAvatarPos--;
		
		// With 3 avatars, Left from position 0 wraps to 2.
		if (CurrentAvatarPos < 0)
		{
			CurrentAvatarPos = Avatars.Count - 1;
		}
		
		ShowAvatarsBanner ();
	}
	
	public void Right()
	{
		CurrentAvatarPos++;
		
		// Right from the starting value -1 gives 0; stepping past the last avatar wraps to 0.
		if (CurrentAvatarPos > Avatars.Count - 1)
		{
			CurrentAvatarPos = 0;
		}

		ShowAvatarsBanner ();
	}
	
	public void ShowAvatarsBanner ()
	{
		if (Avatars.Count > 0)
		{
			CurrentAvatar = Avatars[CurrentAvatarPos];
			Banner.sprite = CurrentAvatar.BannerSprite;

			// Play Free shows for other games; Play Now shows when the current avatar is this app
			// itself.
			btPlayFree.gameObject.SetActive (CurrentAvatar.Game.Name != Application.productName);
			btPlayNow.gameObject.SetActive (CurrentAvatar.Game.Name == Application.productName);
		}
	}

	public void PlayItFree()
	{
		Application.OpenURL (CurrentAvatar.Game.GetLink());
	}
}
