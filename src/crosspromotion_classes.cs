/*
 * Serializable data for the cross-promotion list as JsonUtility reads it. A cross_games wrapper
 * holds cross_game entries, and each entry lists per-store links in Platforms.
 */
using UnityEngine;

using System;

using System.Collections.Generic;

using System.Xml.Serialization;

[Serializable]
public class cross_game_platform
{
	public Publisher GamePlatform = Publisher.GoogleAndroidFree;
	public string Link = "http://www.studio.example";
}


[Serializable]
public class cross_game
{
	public string Name;

	public string AvatarImageName;
	
	public string BannerImageName;

	public bool New;

	public int DiscountPorcentage;

	public string DefaultLink = "http://www.studio.example";

	public List<cross_game_platform> Platforms = new List<cross_game_platform>();

	public cross_game(string _name, string _avatarimagename, bool _new, int _discountporcentage)
	{
		Name = _name;
		AvatarImageName = _avatarimagename;
		New = _new;
		DiscountPorcentage = _discountporcentage;

		Platforms.Add (new cross_game_platform ());
	}

	/// <summary>
	/// Returns the first link whose platform equals the configured publisher. Falls back to
	/// DefaultLink when none matches or Platforms is empty.
	/// </summary>
	public string GetLink()
	{
		foreach (cross_game_platform c in Platforms)
		{
			if (c.GamePlatform == Main.main.Config.Publisher)
				return c.Link;
		}
		return DefaultLink;
	}

	/// <summary>
	/// crosspromotion_games uses this to leave out games that have no entry for the running store.
	/// </summary>
	public bool HavePlatform(Publisher _platform)
	{
		foreach (cross_game_platform c in Platforms)
		{
			if (c.GamePlatform == _platform)
				return true;
		}

		return false;
	}
}

[Serializable]
public class cross_games
{
	public List<cross_game> Games = new List<cross_game>();

	public void Add(cross_game _game)
	{
		Games.Add (_game);
	}
}
