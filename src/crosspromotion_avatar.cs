/*
 * Fills one game tile in the cross-promotion list. Configure sets the title, the localized
 * discount badge and the new-game marker. It then starts two coroutines that load the icon into
 * GameImage and the banner into BannerSprite from crosspromotion_games.Folder. The first avatar
 * whose banner finishes while no avatar is current becomes current and fades the shared banner in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using System.IO;
using I2.Loc;
using TMPro;

public class crosspromotion_avatar : MonoBehaviour 
{
	public cross_game Game;
	public Image GameImage;
	public Sprite BannerSprite;
	public TextMeshProUGUI LabelTitle;
	public RectTransform NewGame;
	public TextMeshProUGUI OffPorcentage;

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void Configure()
	{
		LabelTitle.text = Game.Name;

		// The translated term is the TextMesh Pro format string and the discount is its value; the
		// badge's parent is hidden when the discount is zero or less.
		OffPorcentage.SetText ( LocalizationManager.GetTermTranslation ("discountporcentage"), Game.DiscountPorcentage);
		OffPorcentage.transform.parent.gameObject.SetActive (Game.DiscountPorcentage > 0);

		NewGame.gameObject.SetActive (Game.New);
		StartCoroutine (LoadSprite ());
		StartCoroutine (LoadBanner ());
	}

	protected IEnumerator LoadSprite()
	{
		string imageName; 
		if (crosspromotion_games.instance.IsRunningOnMobile && crosspromotion_games.instance.CrossFromGameNotInternet)
		{
			imageName = Path.Combine (crosspromotion_games.instance.Folder, "iconsbanners/") + Game.AvatarImageName + ".png";
		}
		else
		{
			imageName = "file:///" + Path.Combine (crosspromotion_games.instance.Folder, "iconsbanners/") + Game.AvatarImageName + ".png";
		}
		Debug.Log ("Loading Icon from - " + imageName);
		WWW localFile = new WWW (imageName);
		
		yield return localFile;
		
		Texture t = localFile.texture;
		
		if (t != null)
		{
			GameImage.sprite = Sprite.Create (t as Texture2D, new Rect (0, 0, t.width, t.height), Vector2.zero);
		}
	}

	protected IEnumerator LoadBanner()
	{
		Debug.Log ("LoadBanner - " + Game.Name + " OnMobile = " + crosspromotion_games.instance.IsRunningOnMobile.ToString());
		string imageName; 
		if (crosspromotion_games.instance.IsRunningOnMobile && crosspromotion_games.instance.CrossFromGameNotInternet)
		{
			imageName = Path.Combine (crosspromotion_games.instance.Folder, "iconsbanners/") + Game.BannerImageName + ".png";
		}
		else
		{
			imageName = "file:///" + Path.Combine (crosspromotion_games.instance.Folder, "iconsbanners/") + Game.BannerImageName + ".png";
		}
		
		WWW localFile = new WWW (imageName);
		
		yield return localFile;

		Texture t = localFile.texture;
		
		BannerSprite = Sprite.Create (t as Texture2D, new Rect (0, 0, t.width, t.height), Vector2.zero);

		// By the time this resumes, CreateGameListAvatars has inserted every avatar into Avatars,
		// so IndexOf in OpenGameLink finds this one.
		yield return new WaitForFixedUpdate();

		// Only the first banner to arrive is shown on its own; the others are shown when the user
		// steps with Left or Right.
		if (crosspromotion_games.instance.CurrentAvatar == null)
		{
			Debug.Log("Fade In Banner - " + Game.Name);
			OpenGameLink ();
			crosspromotion_games.instance.Banner.sprite = BannerSprite;
			crosspromotion_games.instance.FadeInBanner ();
		}
	}

	/// <summary>
	/// Reads a PNG straight from disk; returns null when the file does not exist.
	/// </summary>
	public Texture2D LoadPNG(string filePath) 
	{
		
		Texture2D tex = null;
		byte[] fileData;
		
		if (File.Exists(filePath))
		{  
			Debug.Log("Load PNG from Disk : " + filePath);
			fileData = File.ReadAllBytes(filePath);
			tex = new Texture2D(2, 2);
			tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
		}
		return tex;
	}


	/// <summary>
	/// Makes this avatar current by its list position, then refreshes the shared banner and the
	/// play buttons.
	/// </summary>
	public void OpenGameLink()
	{
		crosspromotion_games.instance.CurrentAvatarPos = crosspromotion_games.instance.Avatars.IndexOf (this);
		crosspromotion_games.instance.ShowAvatarsBanner ();
	}
}
