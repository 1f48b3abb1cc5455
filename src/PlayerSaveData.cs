/*
 * Everything saved for one player: name and options, level progress and results, coins, heroes,
 * tools, hints and dialogs already seen, quests and their level items. LevelInfo and getHero
 * return the stored entry for a level or hero id, adding it first when it is missing.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerSaveData
{
    public string Name;
    public bool IsFemale;
    public GameMode GameMode;
    public bool ShowHelp;
    public bool NeedShowIntro;

    public int Level;
    public int UnlockedLevel;
    public float MapOffSet;
    public int Coin;

    public int ActiveHero = 1;
    public List<HeroesSave> Heroes = new List<HeroesSave>();
    public int TokensUnlockPowerUpHero1;
    public int TokensUnlockPowerUpHero2;
    public int TokensUnlockPowerUpHero3;
    public int TokensUnlockPowerUpHero4;
    public int TokensUnlockPowerUpHero5;

    public List<LevelInfo> Levels = new List<LevelInfo>();
    public List<PowerUpSave> PowerUp = new List<PowerUpSave>();
    public List<string> GoldCollected = new List<string>();
    public List<string> Help = new List<string>();
    public PlayerDialog PlayerDialog = new PlayerDialog();
    public PlayerQuests PlayerQuests = new PlayerQuests();
    public List<LevelItem> LevelItems = new List<LevelItem>();

    public LevelInfo LevelInfo(int level)
    {
        LevelInfo info = Levels.Find(l => l.Level == level);
        if (info == null)
        {
            info = new LevelInfo { Level = level };
            Levels.Add(info);
        }
        return info;
    }

    public HeroesSave getHero(int id)
    {
        HeroesSave hero = Heroes.Find(h => h.Hero == id);
        if (hero == null)
        {
            hero = new HeroesSave { Hero = id };
            Heroes.Add(hero);
        }
        return hero;
    }
}
