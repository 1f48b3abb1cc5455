/*
 * Sets a board token's type, whether it can fall and the sprite name to draw, all chosen by one
 * switch on the type. Blocking types get PodeCair false, and plain tokens get an empty sprite
 * name. The onboard power-up types also flag the level interface as holding a bonus power-up, when
 * an instance exists.
 */
using System;
using UnityEngine;
[System.Serializable]
public class TokenInfo
{
    public TipoToken TipoToken;
    public bool PodeCair = true;
    public string TokenSprite;

    public void Configure(TipoToken _tipo)
    {
        TipoToken = _tipo;

        switch (_tipo)
        {
            case TipoToken.Token:
                PodeCair = true;
                TokenSprite = "";
                break;
            case TipoToken.Box:
                PodeCair = false;
                TokenSprite = "crystal";
                break;
            case TipoToken.Stone:
                PodeCair = false;
                TokenSprite = "stone_01";
                break;
            case TipoToken.Lava:
                PodeCair = false;
                TokenSprite = "lava_01";
                break;
            case TipoToken.Thing:
                PodeCair = false;
                TokenSprite = "thing_01";
                break;
            // Chest sets no sprite, so TokenSprite keeps whatever value the instance already held.
            case TipoToken.Chest:
                PodeCair = true;
                break;
            case TipoToken.Ice:
                PodeCair = false;
                TokenSprite = "ice_01";
                break;
            // Power-up cases leave PodeCair as it was, which is true on a new instance from its
            // initializer.
            case TipoToken.OnboardPowerUp01:
                TokenSprite = "onboard_powerup_01";
                if(LevelInterface.instance) LevelInterface.instance.TemBonusPowerUp = 1f;
                break;
            case TipoToken.OnboardPowerUp02a:
                TokenSprite = "onboard_powerup_02a";
                if (LevelInterface.instance) LevelInterface.instance.TemBonusPowerUp = 1f;
                break;
            case TipoToken.OnboardPowerUp02b:
                TokenSprite = "onboard_powerup_02b";
                if (LevelInterface.instance) LevelInterface.instance.TemBonusPowerUp = 1f;
                break;
            case TipoToken.OnboardPowerUp03:
                TokenSprite = "onboard_powerup_03";
                if (LevelInterface.instance) LevelInterface.instance.TemBonusPowerUp = 1f;
                break;
         
            default:
                // Any type not listed throws, so a new TipoToken value needs its own case here.
                throw new ArgumentOutOfRangeException("_tipo");
        }
    }

}
