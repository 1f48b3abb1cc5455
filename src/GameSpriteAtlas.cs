/*
 * Finds sprites by name in the configured default SpriteAtlas and fills SpriteList lazily on the
 * first GetSprite call.
 */
using UnityEngine;

[System.Serializable]
public class GameSpriteAtlas   
{
	public Sprite[] SpriteList;
	bool Started;

	public Sprite GetSprite(string spritename)
	{
		if (!Started)
		{
			StartSpriteList ();
		}

		// Linear search by name; a name that is not found logs an error and returns null.
		foreach (Sprite s in SpriteList)
		{
			if (s.name == spritename)
				return s;
		}
		Debug.LogError ("Sprite <b>" + spritename + "</b> not Found on Atlas <b>" + Main.main.Config.DefaultSpriteAtlas.name +  "</b>! ");

		return null;
	}

	public void StartSpriteList()
	{
		Started = true;
		SpriteList = new Sprite[Main.main.Config.DefaultSpriteAtlas.spriteCount];
		Main.main.Config.DefaultSpriteAtlas.GetSprites (SpriteList);

		// Sprites from GetSprites carry a "(Clone)" suffix, which is stripped so lookups by name
		// match.
		foreach (Sprite s in SpriteList)
		{
			s.name = s.name.Replace ("(Clone)", "");
		}
	}
}
