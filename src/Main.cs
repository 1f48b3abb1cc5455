/*
 * Acts as the single scene-wide hub that restores and persists SaveData, builds the shared dialogs
 * and cursor, and animates the fog strip. Load prefers the JSON file save.sav, falls back to the
 * BSON file save.dat, and resets through NoPreviusGameSaveFound on absence or failure; in every
 * case it then settles the language. Save only ever writes save.sav, so once it has run save.dat
 * is no longer read. LoadPrefabs applies whatever cursor preference SaveData holds at the moment
 * it runs.
 */
using System;
using System.IO;
using System.Text;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

public class Main : MainBase
{
    //Static Self reference
    private static Main _main;

    public static Main main
    {
        get
        {
            // Uses Unity's object truth test, so a destroyed Main also counts as missing and
            // triggers a new search.
            if (_main)
            {
                return _main;
            }

            // Fallback for calls made before any Awake has run; this stays null when no Main
            // exists in the scene.
            _main = FindObjectOfType<Main>();

            return _main;
        }
    }

    //Editor Vars
    [Header("Editor")]
    public Dialog formOptions;

    public Dialog formQuitGame;

    public Dialog formExtras;

    public formRemoveAds formRemoveAds;

    public RectTransform Fog;

    public Texture2D CursorTexture;

    //Runtime Vars
    [Header("Runtime")]
    /// <summary>
    /// Sprite Atlas que contém imagens comuns a todo o jogo
    /// </summary>
    public GameSpriteAtlas SpriteAtlas = new GameSpriteAtlas();

    /// <summary>
    /// Load fills this object in place instead of replacing it, so it must already exist when Load
    /// runs.
    /// </summary>
    [Header("SaveData")]
    public SaveData SaveData;

    public override void Awake()
    {
        // An earlier lookup through main may already hold this instance when another object's
        // Awake ran first.
        if (_main == null || _main == this)
        {
            _main = this;

            Screen.fullScreen = true;

            // The sprite list is built before base.Awake runs.
            SpriteAtlas.StartSpriteList();

            base.Awake();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public override void Update()
    {
        base.Update();

        if (Fog.gameObject.activeSelf)
        {
            // Scrolls the fog left at 50 units per second. Once x reaches -6484 or less it jumps
            // back to 340, which makes the scroll repeat; at 60 frames a second each step is about
            // 0.83 units.
            Fog.anchoredPosition = new Vector2(Fog.anchoredPosition.x - (50.0f * Time.deltaTime), Fog.anchoredPosition.y);
            if (Fog.anchoredPosition.x <= -6484)
            {
                Fog.anchoredPosition = new Vector2(340, Fog.anchoredPosition.y);
            }
        }
    }

    public override void Load()
    {
        Debug.Log("Load Game");
        Debug.Log("Persistet Data Path = " + main.SaveFolder);

        // save.sav is checked first, so when both files exist save.dat is ignored.
        if (File.Exists(Path.Combine(main.SaveFolder, "save.sav")))
        {
            Debug.Log("Loading Previous Saved Game");

            var path = Path.Combine(main.SaveFolder, "save.sav");
            string toLoad = "";
            try
            {
                var bytes = File.ReadAllBytes(path);
                toLoad = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                // Copies the matching fields onto the existing SaveData; fields that are missing
                // from the file keep their current values.
                JsonUtility.FromJsonOverwrite(toLoad, SaveData);

                // On the WindowsStore publisher the saved fullscreen flag is loaded but not
                // applied in this branch.
                if (Config.Publisher != Publisher.WindowsStore)
                {
                    main.SetFullScreen(main.SaveData.FullScreen);
                }
                SetMusicVolume(SaveData.MusicVolume);
                SetSFXVolume(SaveData.SfxVolume);
            }
            catch (Exception e)
            {
                // Logs the raw file text together with the error, then falls back to the no-save
                // defaults.
                Debug.LogException(new Exception("Error Loading Game - " + e.Message + " - Load Data = " + toLoad, e));
                NoPreviusGameSaveFound();
            }
        }
        else if (File.Exists(Path.Combine(main.SaveFolder, "save.dat")))
        {
            try
            {
                using (FileStream fs = new FileStream(Path.Combine(main.SaveFolder, "save.dat"), FileMode.Open))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    var reader = new BsonReader(fs);
                    // Reads the binary BSON form through Newtonsoft and populates the existing
                    // SaveData in place.
                    serializer.Populate(reader, main.SaveData);
                }

                // Unlike the JSON branch, this branch applies fullscreen for every publisher.
                main.SetFullScreen(main.SaveData.FullScreen);
                main.SetMusicVolume(main.SaveData.MusicVolume);
                main.SetSFXVolume(main.SaveData.SfxVolume);

                // Walks backwards so RemoveAt never shifts an index that is still to be visited.
                // It only removes a player whose name equals the one just before it: A, A, B, A
                // becomes A, B, A.
                for (int i = main.SaveData.playerList.Count - 1; i > 0; i--)
                {
                    if (i > 0 && main.SaveData.playerList[i].SaveData.Name == main.SaveData.playerList[i - 1].SaveData.Name)
                    {
                        main.SaveData.playerList.RemoveAt(i);
                    }
                }

            }
            catch (Exception e)
            {
                Debug.LogException(new Exception("Error Loading Game - " + e.Message, e));
                NoPreviusGameSaveFound();
            }
        }
        else
        {
            NoPreviusGameSaveFound();
        }

        // Runs after every branch above, including a failed load.
        if (!CheckExternalTranslation())
        {
            ConfiguraGameLanguage();   
        }
    }

    public void NoPreviusGameSaveFound()
    {
        // Only these fields and UnlockedGame are reset; everything else in SaveData keeps the
        // value it held when this was called.
        main.SaveData.GameLanguage = "";
        main.SaveData.FullScreen = true;

        LocalizationManager.CurrentLanguage = main.SaveData.GameLanguage;

        Debug.Log("No Previous Game Found...");

        // With no usable save, the unlock state comes from Config.FullGame instead of the field
        // default of true.
        main.SaveData.UnlockedGame = Config.FullGame;
    }

    public override void LoadPrefabs()
    {
        // Each dialog replaces any reference set in the inspector and is parented to the base
        // Canvas. The options and extras dialogs start hidden, while the quit dialog keeps the
        // prefab's own active state.
        main.formOptions = Instantiate(Resources.Load<GameObject>("Prefabs/formOptions")).GetComponent<Dialog>();
        main.formOptions.transform.SetParent(Canvas.transform);
        main.formOptions.gameObject.SetActive(false);
        
        Debug.Log("Starting Form Quit Game...");

        main.formQuitGame = Instantiate(Resources.Load<GameObject>("Prefabs/formQuitGame")).GetComponent<Dialog>();
        main.formQuitGame.transform.SetParent(Canvas.transform);

        Debug.Log("Starting Form Extras");
        main.formExtras = Instantiate(Resources.Load<GameObject>("Prefabs/formExtras")).GetComponent<Dialog>();
        main.formExtras.transform.SetParent(Canvas.transform);
        main.formExtras.gameObject.SetActive(false);

        Debug.Log("Starting Game Cursor...");
        main.GameCursor = Instantiate(Resources.Load<GameObject>("Prefabs/Cursor")).GetComponent<GameCursor>();
        main.GameCursor.transform.SetParent(Canvas.transform);
        main.GameCursor.transform.position = Vector3.zero;
        // Applies the cursor flag currently held in SaveData.
        main.SetCustomCursor(main.SaveData.CustomCursor);
        // As the last sibling, the cursor draws above every other child of the canvas.
        main.GameCursor.transform.SetAsLastSibling();
    }

    public override void Save()
    {
        // With no players nothing is written, so any setting changes made before the first player
        // exists are not kept.
        if (main.SaveData.playerList.Count > 0)
        {
            // Overwrites the whole file with UTF-8 JSON, the same format that the first Load
            // branch reads.
            var json = JsonUtility.ToJson(SaveData);
            var path = Path.Combine(main.SaveFolder, "save.sav");
            var bytes = Encoding.UTF8.GetBytes(json);
            File.WriteAllBytes(path, bytes);
        }
    }
    
    public string FixPlayerNameGender(string text)
    {
        // Needs main.Player to be set. Each placeholder becomes a term in the current language;
        // for a female player, "%gender_hero" becomes the female_heroine term, and "%player_name"
        // becomes the player's name as stored.
        return text.Replace("%gender_title", (main.Player.SaveData.IsFemale ? LocalizationManager.GetTermTranslation("female_title") : LocalizationManager.GetTermTranslation("male_title")))
                    .Replace("%gender_hero", (main.Player.SaveData.IsFemale ? LocalizationManager.GetTermTranslation("female_heroine") : LocalizationManager.GetTermTranslation("male_hero")))
                    .Replace("%player_name", main.Player.SaveData.Name);
    }

    public bool IsMobile()
    {
        // True only for the six iOS, Google Android and Amazon Android values; every other
        // publisher gives false.
        return
            Config.Publisher == Publisher.iOSFree ||
            Config.Publisher == Publisher.iOSFull ||
            
            Config.Publisher == Publisher.GoogleAndroidFree ||
            Config.Publisher == Publisher.GoogleAndroidFull ||
            
            Config.Publisher == Publisher.AmazonAndroidFree ||
            main.Config.Publisher == Publisher.AmazonAndroidFull;
    }
}
