/*
 * Holds every saved setting and the player list together with their defaults, plus a snapshot of
 * four settings that is never saved. Backup copies fullscreen, both volumes and the cursor flag
 * into the snapshot; Restore copies them back and pushes each one to Main.main. Calling Restore
 * before any Backup would apply zero volumes and turn fullscreen and the custom cursor off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class BaseSaveData
{
    //Cursor personalizado
    public bool CustomCursor = true;

    //Tela Cheia
    public bool FullScreen = true;

    //Volume da Música do Jogo
    public float MusicVolume = 0.7f;

    //Volume dos Efeitos Sonoros do Jogo
    public float SfxVolume = 0.7f;

    //Player atual selecionado
    public int ActivePlayerIndex = -1;

    //Idioma do Save Atual (para verificarmos se precisamos atualizar o idioma do save)
    public string GameLanguage = "";

    //Lista de Players disponíveis no jogo
    public List<Player> playerList = new List<Player>();

    //Informa se o jogo (versao demo) foi desbloqueado
    public bool UnlockedGame = true;

    public int ShowRemoveAdsCount = 5;
    
    public int ShowRemoveAdsCountToShow;

    /// <summary>
    /// NonSerialized keeps the snapshot out of saved files, so it only lasts for the session.
    /// </summary>
    [NonSerialized]
    private bool _CustomCursor;

    [NonSerialized]
    private bool _FullScreen;

    [NonSerialized]
    private float _MusicVolume;

    [NonSerialized]
    private float _SfxVolume;

    [NonSerialized]
    private bool _ShowHelp;

    public void Backup()
    {
        _FullScreen = FullScreen;
        _MusicVolume = MusicVolume;
        _SfxVolume = SfxVolume;
        _CustomCursor = CustomCursor;
    }

    public void Restore()
    {
        //Recupera os parâmetros da tela cheia e cursor
        FullScreen = _FullScreen;
        MusicVolume = _MusicVolume;
        SfxVolume = _SfxVolume;
        CustomCursor = _CustomCursor;

        // Pushes the restored values to Main so that screen, audio and cursor change right away,
        // not just the stored flags.
        Main.main.SetFullScreen(FullScreen);
        Main.main.SetMusicVolume(MusicVolume);
        Main.main.SetSFXVolume(SfxVolume);
        Main.main.SetCustomCursor(CustomCursor);
    }

    public bool ValidActivePlayerIndex
    {
        get
        {
            // The default of -1, and any index at or past the end of the list, count as no valid
            // player.
            return ActivePlayerIndex >= 0 && ActivePlayerIndex < playerList.Count;
        }
    }

    public bool TemPlayer(string name)
    {
        // Exact, case-sensitive match against each player's SaveData.Name; an empty list gives
        // false.
        return playerList.Any(p => p.SaveData.Name == name);
    }
}
