/*
 * Runs the cross-promotion screen and refreshes its data from the server. One second after start,
 * a coroutine downloads games.txt, saves it under persistent data and fetches any missing icon and
 * banner images it names. The CrossUpdated PlayerPrefs flag is cleared before the writes and set
 * only when every missing image was fetched; an image whose request fails is not saved, so a later
 * run fetches it again. crosspromotion_games reads the flag to decide whether the downloaded copy
 * is complete. Close fades CrossGroup out in Update while the main menu loads. The
 * other buttons open mail or social links with a click sound.
 */
using UnityEngine;
using System.Collections.Generic ;

using System.Collections;
using System;
using System.IO;

using UnityEngine.UI;
using TMPro;
using DarkTonic.MasterAudio;

public class crosspromotion : MonoBehaviour 
{
	[Header ("Config")]
	public string UpdateUrl = @"http://crosspromotion.studio.example/crosspromotion/";

	[Header ("Runtime")]
	public bool Closing;

	[Header ("Editor")]
	public CanvasGroup CrossGroup;
		
	public string Email;
	public string FacebookURL;
	public string TwitterURL;
	
	void Start () 
	{
		// The coroutine runs on Main.main rather than on this component, so its lifetime follows
		// that object.
		Main.main.StartCoroutine (UpdateCrossPromotion());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Closing)
		{
			// Fades at two alpha units per second, so a fully visible group reaches zero in half a
			// second.
			CrossGroup.alpha -= Time.deltaTime * 2.0f;
		}

		// The alpha stops at zero, so reaching it ends the fade.
		if (CrossGroup.alpha <= 0)
		{
			CrossGroup.gameObject.SetActive (false);
		}
	}
	
	public void SendEmail()
	{
		SendMailCrossPlatform.SendEmail(Email, Application.productName, "");
		MasterAudio.PlaySound ("sfx-click");
	}
	
	public void Facebook()
	{
		Application.OpenURL(FacebookURL);	
		MasterAudio.PlaySound ("sfx-click");
	}
	
	public void Twitter()
	{
		Application.OpenURL(TwitterURL);	
		MasterAudio.PlaySound ("sfx-click");
	}
	
	public void Close()
	{
		Closing = true;

		MasterAudio.PlaySound ("sfx-click");
		LoadingScreen.LoadLevel ("mainmenu");
	}

	public IEnumerator UpdateCrossPromotion()
	{
		yield return new WaitForSeconds (1.0f);

		cross_games GamesUpdate = new cross_games ();

		Directory.CreateDirectory (Path.Combine (Application.persistentDataPath, "crosspromotion/"));
		Directory.CreateDirectory (Path.Combine (Application.persistentDataPath, "crosspromotion/iconsbanners"));

		WWW gamesDownload = new WWW(UpdateUrl + "games.txt");
		
		yield return gamesDownload;
		
		string gamesJson = gamesDownload.text;

		// An empty reply or a server "404 Not Found" page counts as a failure and leaves the
		// earlier cached copy and the flag unchanged.
		if (gamesJson != "" && !gamesJson.Contains ("404 Not Found"))
		{
			PlayerPrefs.SetInt("CrossUpdated", 0);
			Debug.Log("Load Data from Games.txt -" + gamesJson);
			JsonUtility.FromJsonOverwrite(gamesJson, GamesUpdate);

			File.WriteAllBytes (Path.Combine (Application.persistentDataPath, "crosspromotion/games.txt"), gamesDownload.bytes);

			string iconsFolder = Path.Combine (Application.persistentDataPath, "crosspromotion/iconsbanners");
			bool ImagesFetched = true;

			foreach (cross_game c in GamesUpdate.Games)
			{
				string imageName = Path.Combine(Application.persistentDataPath, "crosspromotion/iconsbanners/" + c.AvatarImageName + ".png");

				// Images already on disk are not downloaded again. A name that resolves outside
				// the iconsbanners folder, such as one containing "../", is skipped.
				if (IsInsideFolder (imageName, iconsFolder) && !File.Exists (imageName))
				{
					Debug.Log ("Downloading - " +  UpdateUrl + "/iconsbanners/" + c.AvatarImageName + ".png");
					WWW imageDownload = new WWW(UpdateUrl + "/iconsbanners/" + c.AvatarImageName + ".png");
					
					yield return imageDownload;
					
					if (string.IsNullOrEmpty (imageDownload.error))
						File.WriteAllBytes (imageName, imageDownload.bytes);
					else
						ImagesFetched = false;
					imageDownload.Dispose ();
				}

				imageName = Path.Combine(Application.persistentDataPath, "crosspromotion/iconsbanners/" + c.BannerImageName + ".png");

				if (IsInsideFolder (imageName, iconsFolder) && !File.Exists (imageName))
				{
					Debug.Log ("Downloading - " +  UpdateUrl + "/iconsbanners/" + c.BannerImageName + ".png");
					WWW imageDownload = new WWW(UpdateUrl + "/iconsbanners/" + c.BannerImageName + ".png");
					
					yield return imageDownload;
					
					if (string.IsNullOrEmpty (imageDownload.error))
						File.WriteAllBytes (imageName, imageDownload.bytes);
					else
						ImagesFetched = false;
					imageDownload.Dispose ();
				}
			}
			PlayerPrefs.SetInt("CrossUpdated", ImagesFetched ? 1 : 0);
			Debug.Log(ImagesFetched ? "CrossPromotion - Update Completed" : "CrossPromotion - Update Failed");
		}
		else
		{
			Debug.Log("CrossPromotion - Update Failed");
		}
		gamesDownload.Dispose ();
	}

	private static bool IsInsideFolder (string path, string folder)
	{
		// The added separator stops a sibling folder that shares the prefix, such as
		// iconsbannersX, from passing the ordinal StartsWith check.
		string fullFolder = Path.GetFullPath (folder).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return Path.GetFullPath (path).StartsWith (fullFolder, StringComparison.Ordinal);
	}
}
