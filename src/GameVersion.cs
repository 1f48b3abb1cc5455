/*
 * Version number shown to the player, built from three public integer parts, with an optional beta
 * label.
 */
using System;

[Serializable]
public class GameVersion
{
    //Define a versão atual (ex: 1.0.0)
    public int Major;
    public int Minor = 1;
    public int Build;

    //O texto da versão do jogo
    public string GameVersionAsText
    {
        get
        {
            // A Build of 0 or less is left out: Major 1, Minor 2, Build 0 gives "1.2", and Build 3
            // gives "1.2.3".
            if (Build > 0)
            {
                return $"{Major}.{Minor}.{Build}";
            }
            else
            {
                return $"{Major}.{Minor}";
            }
        }
    }

    public string GameVersionAsTextWithBetaLabel
    {
        get
        {
            // A Major of 0 or less marks a beta, so the default 0.1 reads "0.1 Beta".
            if (Major <= 0)
            {
                return $"{GameVersionAsText} Beta";
            }
            else
            {
                return GameVersionAsText;
            }
        }
    }
}
