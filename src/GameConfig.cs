/*
 * Build settings set in Main's inspector: publisher, version and date, language, full or demo
 * build, and the cheat, level-editor and log switches.
 */
using System;
using UnityEngine.U2D;

[Serializable]
public class GameConfig
{
    public Publisher Publisher;
    public GameVersion GameVersion = new GameVersion();
    public GameDate VersionDate;
    public GameLanguage GameLanguage;
    public bool ExternalTranslation;
    public bool FullGame;
    public bool Demo;
    public bool CheatMode;
    public bool LevelEditor;
    public bool SaveLogs;
    public SpriteAtlas DefaultSpriteAtlas;
}
