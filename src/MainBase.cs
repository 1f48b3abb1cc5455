/*
 * Boots the game once and keeps running across scene loads. Awake fixes the frame rate, tween
 * capacity and save folder, shows the build label and sends a start event. Start picks the running
 * resolution, loads the game, sets up the remove-ads form and ads, and then calls FinishLoading.
 * Each frame it routes Escape and Return to the top modal, applies any pending resolution change,
 * runs the cheat and debug keys and smooths the frame-time readout. FixedUpdate counts down the UI
 * block and copies saved volumes into the audio mixer. The helper classes at the end hold
 * per-level statistics, objectives and star-score thresholds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Environment = System.Environment;
using Path = System.IO.Path;
using Random = UnityEngine.Random;

/// <summary>
/// Frame-driven controller whose subclasses override Load, Save and LoadPrefabs. Settings such as
/// volume, cursor, full screen and language are written to Main.main.SaveData, and the frame loops
/// push them to the engine.
/// </summary>
public class MainBase : MonoBehaviour
{
    [Header("Config")]
    public GameConfig Config;
    [Header("Editor")]
    public Canvas Canvas;
    public CanvasGroup BlackFront;
    public RectTransform BlockUI;
    [Header("Editor")]
    public TextMeshProUGUI BuildVersion;
    public TextMeshProUGUI BuildFPS;
    public GameCursor GameCursor;

    [Header("Runtime")] 
    public string SaveFolder = "";
    public string BuildVersionText = "";
    public bool ShowBuildVersion;
    public bool GameStarted;
    public bool LoadingFinished;
    public bool NeedChangeResolution;
    public Vector2 RunningResolution;
    /// <summary>
    /// Seconds left during which UI input is blocked; FixedUpdate lowers it and shows BlockUI while
    /// it is above zero.
    /// </summary>
    public float BlockedUITickCount;
    /// <summary>
    /// Smoothed frame time in seconds, used only for the FPS readout.
    /// </summary>
    private float _deltaTime;

    public MyIAPManager MyIAPManager;

    public virtual void Awake()
    {
        Debug.Log("Starting Main...");
     
        
        // A 60 fps cap, and no updates while the window is unfocused.
        Application.targetFrameRate = 60;
        Application.runInBackground = false;

        // Outside the editor, development builds turn cheat mode on, so IsCheatEnabled also allows
        // the debug keys in those players.
        if (!Application.isEditor && Debug.isDebugBuild)
        {
            Main.main.Config.CheatMode = true;
        }
        
        // Reserves room for 350 tweeners and 50 sequences up front.
        DOTween.SetTweensCapacity(350, 50);
        DontDestroyOnLoad(gameObject);
        
        // GetSaveFolder also assigns SaveFolder and creates the folders itself.
        SaveFolder = GetSaveFolder();        
        Debug.Log("Save Folder : <b>" + SaveFolder + "</b>");
        if (!System.IO.Directory.Exists(SaveFolder))
        {
            System.IO.Directory.CreateDirectory(SaveFolder);
        }
        

        // Backslashes become forward slashes only in the displayed label; SaveFolder keeps its
        // original form.
        BuildVersionText = "Save Folder : " + SaveFolder.Replace("\\", "/") + "\n";
        BuildVersionText += string.Format("Build {0} {1} - Publisher: {2}", Version, VersionDate, Config.Publisher);
        BuildVersion.text = BuildVersionText;
        BuildVersion.transform.parent.gameObject.SetActive(ShowBuildVersion);
        Debug.Log(BuildVersionText);
        
        
        //Unity Analytics - CustomEvent - Game Started
        string eventName = "Game Started";
        // The event carries one parameter, the publisher from the config.
        var parameters = new Dictionary<string, object> {
            { "Publisher", Main.main.Config.Publisher.ToString() },
        };
        Analytics.CustomEvent(eventName, parameters);
        
        Debug.Log("Starting MasterAudio (Awake)...");        
    }
    /// <summary>
    /// Resolution changes requested by SetFullScreen are applied here, on the next frame, instead
    /// of in the setter that asks for them.
    /// </summary>
    public virtual void Update()
    {
        if (NeedChangeResolution)
        {
            NeedChangeResolution = false;
            ChangeGameRosolution();
        }
        
        
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape clicks the top modal's escape button only when that button exists, is
            // interactable and has listeners set in the inspector; listeners added at runtime are
            // not counted by GetPersistentEventCount.
            if (Dialogs.Modals.Count > 0 && Dialogs.Modals[Dialogs.Modals.Count - 1].EscapeButton != null
                                         && Dialogs.Modals[Dialogs.Modals.Count - 1].EscapeButton.interactable
                                         && Dialogs.Modals[Dialogs.Modals.Count - 1].EscapeButton.onClick
                                             .GetPersistentEventCount() > 0)
            {
                Dialogs.Modals[Dialogs.Modals.Count - 1].EscapeButton.onClick.Invoke();
            }
            else
            {
                // With no modal to take the key, the press is left as a flag in ReturnEscapeEvent
                // for other code to read.
                ReturnEscapeEvent.EscapePressed = true;
            }
        }

        // Return follows the same rules as Escape, but uses the top modal's OK button and the
        // OkPressed flag.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (Dialogs.Modals.Count > 0 && Dialogs.Modals[Dialogs.Modals.Count - 1].OkButton != null 
                                         && Dialogs.Modals[Dialogs.Modals.Count - 1].OkButton.interactable
                                         && Dialogs.Modals[Dialogs.Modals.Count - 1].OkButton.onClick
                                             .GetPersistentEventCount() > 0)
            {
                Dialogs.Modals[Dialogs.Modals.Count - 1].OkButton.onClick.Invoke();
            }
            else
            {
                ReturnEscapeEvent.OkPressed = true;
            }
        }

        
        // Moving average of frame time that takes 10% of each new sample: from 0.020 with a 0.030
        // frame it becomes 0.020 + 0.1 × 0.010 = 0.021.
        _deltaTime += (Time.deltaTime - _deltaTime) * 0.1f;

        if (IsCheatEnabled())
        {
            if (Input.GetKeyDown(KeyCode.F3))
            {
                // F3 toggles between normal speed and 5×. Pressing it at any speed other than 1
                // resets to 1, so F3 pressed during slow motion returns to normal.
                Time.timeScale = Mathf.Approximately(Time.timeScale, 1.0f)? 5: 1;
            }
          
            if (Input.GetKeyDown(KeyCode.F2))
            {
                // F2 toggles slow motion at 0.1× in the same way.
                Time.timeScale = Mathf.Approximately(Time.timeScale, 1.0f)? 0.1f: 1;
            }
        }
        
        if (ShowBuildVersion)
        {
            // With the smoothed value at 0.021 this shows "21.0 ms (48 fps)", since 1/0.021 ≈ 47.6
            // and the format rounds to a whole number.
            float msec = _deltaTime * 1000.0f;
            float fps = 1.0f / _deltaTime;
            BuildFPS.text = string.Format(" {0:0.0} ms ({1:0.} fps)", msec, fps);
            
        }

        // Ctrl+Alt+V or Ctrl+Alt+B flips both the panel and the flag, so the FPS readout appears
        // or disappears with the panel.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt))
        {
            if (Input.GetKeyDown(KeyCode.V) || Input.GetKeyDown(KeyCode.B))
            {
                BuildVersion.transform.parent.gameObject.SetActive(!BuildVersion.transform.parent.gameObject.activeSelf);
                ShowBuildVersion = !ShowBuildVersion;
            }
        }
        

        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.S))
        {
            // Ctrl+Alt+S asks the OS to open the save folder.
            Application.OpenURL(SaveFolder);
        }
    }

    /// <summary>
    /// Only stores the value; FixedUpdate passes it on to the audio mixer.
    /// </summary>
    public void SetSFXVolume(float value)
    {
        Main.main.SaveData.SfxVolume = value;
    }

    public void SetMusicVolume(float value)
    {
        Main.main.SaveData.MusicVolume = value;
    }

    public void ChangeFirstCursor()
    {  
        SetCustomCursor(Main.main.SaveData.CustomCursor);
    }
    
    /// <summary>
    /// RunningResolution is the last entry of Screen.resolutions, so the list must not be empty.
    /// Windowed and full-screen sizes are both derived from it.
    /// </summary>
    void Start ()
    {
        RunningResolution = new Vector2(Screen.resolutions[Screen.resolutions.Length -1].width, Screen.resolutions[Screen.resolutions.Length -1].height);
        
        Debug.Log($"Start Game... Resolution {RunningResolution}");
        StartGame();
       
        FinishLoading();
    }

    /// <summary>
    /// Load runs only on the first call because of GameStarted. The remove-ads setup and ad start
    /// run on every call.
    /// </summary>
    public void StartGame()
    {
        if (!GameStarted)
        {
            GameStarted = true;
            Load();
        }
        
        // A locked game gets a purchase manager and a hidden remove-ads form under the main
        // canvas, with local position zero and unit scale.
        if (Main.main.SaveData.UnlockedGame == false)
        {
            if (MyIAPManager == null)
            {
                MyIAPManager = new MyIAPManager();
            }
            Debug.Log("Starting Remove Ads");
            Main.main.formRemoveAds = Instantiate(Resources.Load<GameObject>("formRemoveAds"))
                .GetComponent<formRemoveAds>();
            Main.main.formRemoveAds.gameObject.transform.SetParent(Main.main.Canvas.transform);
            Main.main.formRemoveAds.transform.localPosition = new Vector3(0f, 0f, 0f);
            Main.main.formRemoveAds.transform.localScale = Vector3.one;
            Main.main.formRemoveAds.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("NO ADS - Game Already Unlocked");
        }

        // An exception while starting ads is logged and ignored, so startup carries on without
        // ads.
        try
        {
            HeyzapAdsControl.StartAds();
        }
        catch (Exception e)
        {
            Debug.LogError($"Error starting Ads - {e.Message}");
        }
    }

    /// <summary>
    /// The custom cursor and the system cursor are shown one at a time, and the choice is stored in
    /// the save data.
    /// </summary>
    public void SetCustomCursor(bool customCursor)
    {
        if (customCursor)
        {
            GameCursor.gameObject.SetActive(true);
            Cursor.visible = false;
        }
        else
        {
            GameCursor.gameObject.SetActive(false);
            Cursor.visible = true;
        }
        Main.main.SaveData.CustomCursor = customCursor;
    }
    /// <summary>
    /// Sets LoadingFinished before LoadPrefabs. After that, SetFullScreen on macOS also schedules
    /// its delayed resolution passes.
    /// </summary>
    public void FinishLoading()
    {
        Debug.Log("Finishing Loading...");
        LoadingFinished = true;
        LoadPrefabs();
    }

    


    public virtual void LoadPrefabs()
    {
        
    }

    /// <summary>
    /// Counts the block down by the fixed step, so SetBlockedUITickCount(0.5f) blocks input for
    /// about half a second of game time.
    /// </summary>
    private void FixedUpdate()
    {
        BlockedUITickCount -= Time.fixedDeltaTime;
        BlockUI.gameObject.SetActive(BlockedUITickCount > 0);
        
        // Volumes are copied only when the mixer exists and is not warming up. The approximate
        // comparison skips the assignment when nothing has changed.
        if (!MasterAudio.IsWarming && MasterAudio.SafeInstance != null)
        {
            if (!Mathf.Approximately(Main.main.SaveData.SfxVolume, MasterAudio.MasterVolumeLevel))
            {
                MasterAudio.MasterVolumeLevel = Main.main.SaveData.SfxVolume;
            }
            if (!Mathf.Approximately(Main.main.SaveData.MusicVolume, MasterAudio.PlaylistMasterVolume))
            {
                MasterAudio.PlaylistMasterVolume = Main.main.SaveData.MusicVolume;
            }
        }
    }

    /// <summary>
    /// Only ever lengthens the block: with 0.3 left, a call with 0.2 leaves 0.3 and a call with 1.0
    /// sets 1.0.
    /// </summary>
    public void SetBlockedUITickCount(float seconds)
    {
        if (seconds > BlockedUITickCount)
            BlockedUITickCount = seconds;
    }


    public virtual void Load()
    {
    }
    public virtual void Save()
    {
    }
  
    /// <summary>
    /// Losing focus triggers Save, so subclasses persist progress whenever the window goes to the
    /// background.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus == false)
        {
            Save();
        }
    }

    public bool IsCheatEnabled()
    {
        return Application.isEditor || Config.CheatMode;
    }
    /// <summary>
    /// The version strings come from Main.main.Config, so they are only available once that
    /// instance and its config exist.
    /// </summary>
    public static string Version
    {
        get
        {
            return Main.main.Config.GameVersion.GameVersionAsTextWithBetaLabel;
        }
    }
    public static string VersionDate
    {
        get
        {
            return Main.main.Config.VersionDate.AsText;
        }
    }
    public static string VersionDateNoYear
    {
        get
        {
            return Main.main.Config.VersionDate.AsTextNoYear;
        }
    }

    /// <summary>
    /// The saved flag and Screen.fullScreen change at once, and the size is set on the next Update.
    /// </summary>
    public void SetFullScreen(bool fullScreen)
    {
        Main.main.SaveData.FullScreen = fullScreen;
        Screen.fullScreen = fullScreen;
        NeedChangeResolution = true;
        if (Application.platform == RuntimePlatform.OSXPlayer && LoadingFinished)
        {
            // macOS also re-applies the resolution 0.2 s, 0.7 s and 1.7 s after the switch, then
            // forces windowed mode again if the save says windowed.
            StartCoroutine(ChangeResolutionMac(fullScreen));
        }
    }

    
    private IEnumerator ChangeResolutionMac (bool _fullscreen)
    {
        yield return new WaitForSeconds(0.2f);
        
        ChangeGameRosolution();
        
        yield return new WaitForSeconds(0.5f);
        ChangeGameRosolution();
 
        yield return new WaitForSeconds( 1f );
        ChangeGameRosolution();

        if (!Main.main.SaveData.FullScreen)
        {
            Screen.fullScreen = false;
        }

    }

    /// <summary>
    /// Windowed mode uses 80% of RunningResolution, so 1920×1080 becomes 1536×864. Full screen
    /// calls SetResolution only when the current resolution differs from RunningResolution.
    /// </summary>
    private void ChangeGameRosolution()
    {
        if (!Main.main.SaveData.FullScreen)
        {
            Screen.SetResolution((int)(RunningResolution.x * 0.8f),
                (int)(RunningResolution.y * 0.8f), false);
            Debug.Log($"Windowed Mode - {(int)(RunningResolution.x * 0.8f)}x{(int)(RunningResolution.y * 0.8f)}");
        }
        else
        {
            if (!Mathf.Approximately(Screen.currentResolution.width, RunningResolution.x) ||
                !Mathf.Approximately(Screen.currentResolution.height, RunningResolution.y))
            {
                Screen.SetResolution((int)RunningResolution.x, (int)RunningResolution.y, true);
            }
            Debug.Log($"Full Screen - {(int)RunningResolution.x}x{(int)RunningResolution.y}");
        }
    }

    /// <summary>
    /// Returns null when the save data has no valid active player index; otherwise the player at
    /// that index.
    /// </summary>
    public Player Player
    {
        get
        {
            if (!Main.main.SaveData.ValidActivePlayerIndex)
            {
                return null;
            }

            return Main.main.SaveData.playerList[Main.main.SaveData.ActivePlayerIndex];
        }
    }

    public bool IsUiBlocked
    {
        get { return (BlockedUITickCount > 0); }
    }

    /// <summary>
    /// Builds the path under the user's Personal folder, creating the parent folder and then the
    /// game folder if they are missing. It assigns SaveFolder as a side effect as well as returning
    /// it.
    /// </summary>
    public string GetSaveFolder()
    {

        var myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        SaveFolder = Path.Combine(myDocuments, "Sample Studio\\Age of Heroes - The Beginning\\");
        
        if (!System.IO.Directory.Exists(Path.Combine(myDocuments, "Sample Studio")))
        {
            System.IO.Directory.CreateDirectory(Path.Combine(myDocuments, "Sample Studio"));
        }

        if (!System.IO.Directory.Exists(SaveFolder))
        {
            System.IO.Directory.CreateDirectory(SaveFolder);
        }

        Debug.Log("Save Folder : " + SaveFolder);
        
        return SaveFolder;
    }

    public void BuyNow()
    {
        LoadingScreen.LoadLevel("paywall");
    }


    /// <summary>
    /// Unlock state comes straight from the config's FullGame flag, overwriting whatever was saved.
    /// </summary>
    internal void StartUnlockedInfo()
    {
        Main.main.SaveData.UnlockedGame = Config.FullGame;
    }

    /// <summary>
    /// Returns false and changes nothing when external translation is off. Otherwise it loads the
    /// file for the configured language from StreamingAssets and returns true.
    /// </summary>
    public bool CheckExternalTranslation()
    {
        Debug.Log(LocalizationManager.CurrentLanguage);
        
        if (Config.ExternalTranslation)
        {
            string Translation = "";
            switch (Config.GameLanguage)
            {
                // AutoDetect reads a generic file rather than one chosen by the system language.
                case GameLanguage.AutoDetect:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/lang.txt", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.English:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/en.txt", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.French:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/fr.txt", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.German:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/de.txt", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.Portuguese:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/br.txt", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.Spanish:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/es.txt", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.Italian:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/it.txt", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.Dutch:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/nl.txt", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.Polish:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/pl.csv", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.Czech:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/cz.csv", System.Text.Encoding.UTF8);
                    break;
                case GameLanguage.Russian:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/ru.csv", System.Text.Encoding.UTF8);
                    break;
                // Japanese is the only case that also stores its name in the save data.
                case GameLanguage.Japanese:
                    Translation = LocalizationReader.ReadCSVfile(Application.streamingAssetsPath + "/ja.txt", System.Text.Encoding.UTF8);
                    Main.main.SaveData.GameLanguage = "Japanese";
                    break;
                // An enum value with no case throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The text is imported as tab-separated CSV, replacing the contents of the first
            // localization source.
            LocalizationManager.Sources[0].Import_CSV(string.Empty, Translation, eSpreadsheetUpdateMode.Replace, '\t');
            // The active language becomes the one at index 1 of that source's language list, so
            // the imported file must provide at least two language entries.
            LocalizationManager.CurrentLanguage = LocalizationManager.Sources[0].mLanguages[1].Name;
            LocalizationManager.LocalizeAll(false);
            return true;
        }

        return false;
    }

    /// <summary>
    /// An empty saved language falls back to the system language's enum name. A fixed config
    /// language then overwrites it, and every case jumps to AutoDetect to apply it.
    /// </summary>
    public void ConfiguraGameLanguage()
    {
        if (Main.main.SaveData.GameLanguage == "")
            Main.main.SaveData.GameLanguage = Application.systemLanguage.ToString();

        switch (Config.GameLanguage)
        {
            case GameLanguage.English:
                Main.main.SaveData.GameLanguage = "English";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.French:
                Main.main.SaveData.GameLanguage = "French";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.German:
                Main.main.SaveData.GameLanguage = "German";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.Portuguese:
                Main.main.SaveData.GameLanguage = "Portuguese";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.Spanish:
                Main.main.SaveData.GameLanguage = "Spanish";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.Italian:
                Main.main.SaveData.GameLanguage = "Italian";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.Dutch:
                Main.main.SaveData.GameLanguage = "Dutch";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.Polish:
                Main.main.SaveData.GameLanguage = "Polish";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.Czech:
                Main.main.SaveData.GameLanguage = "Czech";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.Russian:
                Main.main.SaveData.GameLanguage = "Russian";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.Japanese:
                Main.main.SaveData.GameLanguage = "Japanese";
                goto case GameLanguage.AutoDetect;
            case GameLanguage.AutoDetect:
                // Setting the language and then reading it back stores whatever name the
                // localization manager reports after the assignment, not necessarily the string
                // that was passed in.
                LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
                Main.main.SaveData.GameLanguage = LocalizationManager.CurrentLanguage;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Sets alpha to 0 before tweening to 1 over Duraction seconds (1 by default), so the fade
    /// always starts from clear. The overlay stays active afterwards, covering the screen.
    /// </summary>
    public  void FadeInBlack(Action OnComplete = null, float Duraction = 1)
    {
        BlackFront.gameObject.SetActive(true);
        BlackFront.alpha = 0;
        BlackFront.DOFade(1, Duraction).OnComplete(() =>
        {
            if (OnComplete != null)
                OnComplete();
        });
    }

    /// <summary>
    /// Starts from full black and fades to clear over 0.5 s by default. It disables the overlay
    /// before invoking the callback.
    /// </summary>
    public  void FadeOutBlack(Action OnComplete = null, float _Duration = 0.5f)
    {
        BlackFront.gameObject.SetActive(true);
        BlackFront.alpha = 1;
        BlackFront.DOFade(0, _Duration).OnComplete(() =>
        {
            BlackFront.gameObject.SetActive(false);
        
            if (OnComplete != null)
                OnComplete();
        });
    }

    /// <summary>
    /// Outside the editor, the process is killed right after the runtime is logged, so nothing
    /// after this handler gets to run.
    /// </summary>
    void OnApplicationQuit() {
        UnityEngine.Debug.Log("Application ending after " + Time.time + " seconds");
        if (Application.isEditor == false)
        {
            Process.GetCurrentProcess().Kill();
        }
    }
}

#region Struct and Helper Classes

/// <summary>
/// Per-level counters. Update recounts the obstacles on the board, while fields such as Score,
/// Coins and Movements are updated elsewhere and are only read here.
/// </summary>
[Serializable]
public class BoardStatistics
{
    public int Box;
    public int Gold;
    public int Ice;
    public int Stone;
    public int Chain;
    public int Metal;
    public int Matchs;
    public int Special;
    public int Movements;
    public int Power1;
    public int Power2;
    public int Power3;
    public int Power4;
    public int Lava;
    public int Virus;
    public int Chest;
    public int Score;
    public int Shuffle;
    public int Joker;
    public int Bomb;
    public float TimePlaying;
    public int ExtraMoves;
    public int Tokens;
    public int Coins;
    public float CoinsAnimating;
    public bool BoughtExtraMoves;
    public int Stars;
    public int MovementsOnLevelCompleted;
    public int MovementsLeftOnLevelCompleted;
    /// <summary>
    /// Starts at 1, and AddBonusMultiplier raises it one step at a time: 1, 2, 3 and so on.
    /// </summary>
    public float BonusMultiplier = 1;
    /// <summary>
    /// Zeroes the obstacle counts and recounts them from every cell, so they always describe the
    /// board as it is now rather than adding up across calls.
    /// </summary>
    public void Update()
    {
        Box = 0;
        Ice = 0;
        Lava = 0;
        Virus = 0;
        Chest = 0;
        Metal = 0;
        Stone = 0;
        Chain = 0;
        Special = 0;

        // In cheat mode, releasing C toggles the board's chain mode.
        if (Main.main.IsCheatEnabled() && Input.GetKeyUp(KeyCode.C))
        {
            Board.board.ChainMode = !Board.board.ChainMode;
        }
        
        // Walks the whole grid using its real bounds, one column at a time, with the first
        // dimension as the row.
        BoardTab[,] tabs = Board.board.Tabs;
        int lastRow = tabs.GetUpperBound(0);
        int row = tabs.GetLowerBound(0);
        int lastCol = tabs.GetUpperBound(1);
        for (int col = tabs.GetLowerBound(1); col <= lastCol; col++)
        {
            /*col equals the second-dimension index*/
            for (row = tabs.GetLowerBound(0); row <= lastRow; row++)
            {
                BoardTab Tab = tabs[row,col];
                // Only TokenSpecial equal to 1 counts as special, but any positive TokenSpecial2
                // counts as metal.
                if (Tab.TokenSpecial==1)
                {
                    Special++;
                }
                if (Tab.TokenSpecial2 > 0)
                {
                    Metal++;
                }
                
                // A cell with no token adds nothing beyond the special and metal checks above.
                if (Tab.Token)
                {
                    if (Tab.Token.Info.TipoToken==TipoToken.Ice)
                    {
                        Ice++;
                    } 
                    if (Tab.Token.Info.TipoToken==TipoToken.Lava)
                    {
                        Lava++;
                    } 
                    // Tokens of type Thing are counted in the Virus field.
                    if (Tab.Token.Info.TipoToken==TipoToken.Thing)
                    {
                        Virus++;
                    }
                    if (Tab.Token.Info.TipoToken==TipoToken.Box)
                    {
                        Box++;
                    }
                    if (Tab.Token.Info.TipoToken==TipoToken.Chest)
                    {
                        Chest++;
                    }
                    if (Tab.Token.Info.TipoToken==TipoToken.Stone)
                    {
                        Stone++;
                    }
                    // Chain is counted by the token's pattern string, not its type, so a chained
                    // token also counts toward its own type.
                    if (Tab.Token.PresoPattern=="chain")
                    {
                        Chain++;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// One comma-separated row: level, whole seconds played (12.9 becomes 12), moves used, moves
    /// left, score, stars, coins, and whether the active player is in challenge mode.
    /// </summary>
    public string ToExcel()
    {
        return
            $"{Board.board.Info.Level},{(int)TimePlaying},{MovementsOnLevelCompleted},{MovementsLeftOnLevelCompleted},{Score},{Stars},{Coins},{Main.main.Player.SaveData.GameMode == GameMode.gmChallenge}";
    }

    public void AddBonusMultiplier()
    {
        BonusMultiplier += 1;
        // Each step also resets the board's bonus tick counter to zero.
        Board.board.BonusMultiplierTickCount = 0;
    }
}

/// <summary>
/// One goal of a level. Qtde is the target and QtdeCompleted the progress so far.
/// </summary>
[Serializable]
public class BoardObjective
{
    public LevelObjective LevelObjective;
    public int Qtde;
    /// <summary>
    /// Progress is not written to JSON, so a loaded objective always starts at zero.
    /// </summary>
    [JsonIgnore]
    public int QtdeCompleted;
    public string spriteID = "";

    public BoardObjective()
    {
    }

    public void Clear()
    {
        spriteID = "";
        Qtde = 0;
        QtdeCompleted = 0;
    }

    /// <summary>
    /// True only for a set objective with a positive target that has not been reached yet: a target
    /// of 10 with 7 done returns true.
    /// </summary>
    public bool ExistsAndNotCompleted()
    {
        return (LevelObjective) && Qtde > 0 && QtdeCompleted < Qtde;
    }

    /// <summary>
    /// An objective that is not set counts as completed. A set objective with a target of 0 is also
    /// completed at once, since 0 ≥ 0.
    /// </summary>
    public bool Completed()
    {
        if (!LevelObjective)
            return true;

        return QtdeCompleted >= Qtde;
    }
}

/// <summary>
/// The fixed set of goals a level can have, one slot per kind.
/// </summary>
[Serializable]
public class BoardObjectives
{
    public BoardObjective SpecialToken1;
    public BoardObjective Token1;
    public BoardObjective Token2;
    public BoardObjective Token3;
    public BoardObjective Token4;
    public BoardObjective Token5;
    public BoardObjective Chest;
    public BoardObjective Ice;
    public BoardObjective Crystal;
    public BoardObjective Stone;
    public BoardObjective Metal;
    public BoardObjective Lava;
    public BoardObjective Thing;
    public BoardObjective Chain;

    /// <summary>
    /// Every slot is created here, so the objective methods never find a null slot.
    /// </summary>
    public BoardObjectives()
    {
        Token1 = new BoardObjective();        
        Token2 = new BoardObjective();        
        Token3 = new BoardObjective();        
        Token4 = new BoardObjective();        
        Token5 = new BoardObjective();        
        SpecialToken1 = new BoardObjective();        
        Chest  = new BoardObjective();        
        Ice    = new BoardObjective();        
        Crystal = new BoardObjective();        
        Stone  = new BoardObjective();        
        Metal  = new BoardObjective();        
        Lava   = new BoardObjective();        
        Thing  = new BoardObjective();        
        Chain  = new BoardObjective();        
    }

    public void Start()
    {
        
    }
    /// <summary>
    /// SpecialToken1 and Chest lose their sprite, target and progress. The obstacle slots keep
    /// their targets and only reset progress, and Token1 to Token5 are left as they are.
    /// </summary>
    public void Clear()
    {
        SpecialToken1.Clear();
        Chest.Clear();
        Ice.QtdeCompleted = 0;
        Crystal.QtdeCompleted = 0;
        Stone.QtdeCompleted = 0;
        Metal.QtdeCompleted = 0;
        Lava.QtdeCompleted = 0;
        Thing.QtdeCompleted = 0;
        Chain.QtdeCompleted = 0;
    }

    /// <summary>
    /// Counts slots with a positive target, from 0 to 14.
    /// </summary>
    public int Qtde()
    {
        return (SpecialToken1.Qtde > 0 ? 1 : 0) +
               (Token1.Qtde       > 0 ? 1 : 0) +
               (Token2.Qtde       > 0 ? 1 : 0) +
               (Token3.Qtde       > 0 ? 1 : 0) +
               (Token4.Qtde       > 0 ? 1 : 0) +
               (Token5.Qtde       > 0 ? 1 : 0) +
               (Chest.Qtde        > 0 ? 1 : 0) +
               (Ice.Qtde          > 0 ? 1 : 0) +
               (Crystal.Qtde      > 0 ? 1 : 0) +
               (Stone.Qtde        > 0 ? 1 : 0) +
               (Metal.Qtde        > 0 ? 1 : 0) +
               (Lava.Qtde         > 0 ? 1 : 0) +
               (Thing.Qtde        > 0 ? 1 : 0) +
               (Chain.Qtde        > 0 ? 1 : 0);
    }

    /// <summary>
    /// The level is done only when every slot reports Completed, and unset slots always do.
    /// </summary>
    public bool Completed()
    {
        return SpecialToken1.Completed() && 
               Token1.Completed() && 
               Token2.Completed() && 
               Token3.Completed() && 
               Token4.Completed() && 
               Token5.Completed() && 
               Chest.Completed() && 
               Ice.Completed() && 
               Crystal.Completed() && 
               Stone.Completed() && 
               Metal.Completed() && 
               Lava.Completed() && 
               Thing.Completed() && 
               Chain.Completed();
    }
}

/// <summary>
/// Two board speed settings with serialized default values.
/// </summary>
[Serializable]
public class BoardConfiguration
{
    public int FadeOutSpeed = 5;

    public int QuedaSpeed = 400;
}

/// <summary>
/// Per-level layout and scoring settings. The star thresholds are filled in by CalculateScore.
/// </summary>
[Serializable]
public class BoardInfo
{
    public int Background = 1;
    public List<string> AvailableTokens;
    public int Level = -1;
    public int MovementsLimit = 100;
    public int LevelGold = 250;
    public int MaxChests = 4;
    public bool AutoCalculateScore = true;
    public int Offsetx;
    public int Offsety;
    public int TabHeight;
    public int TabWidth;
    public int TotalColunas;
    public int TotalLinhas;
    public int TotalMovimentos;
    public int Chests;
    public int Star1Score;
    public int Star2Score;
    public int Star3Score;
    public int TotalObjectivesNoChest;

    /// <summary>
    /// Reads the current board's objectives rather than its own data. Each non-chest objective with
    /// a positive target is worth 5000, and each chest in the chest target is worth 5000.
    /// </summary>
    public void CalculateScore()
    {
        int objectiveCount = 0;
        objectiveCount += Board.board.Objectives.Chain.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Crystal.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Ice.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Lava.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Stone.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Thing.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Metal.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.SpecialToken1.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Token1.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Token2.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Token3.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Token4.Qtde > 0 ? 1 : 0;
        objectiveCount += Board.board.Objectives.Token5.Qtde > 0 ? 1 : 0;
        
        // Example: 2 chests and 3 other objectives give 1 star at 25000, 2 stars at 32500 (1.3×)
        // and 3 stars at 37500 (1.5×), all rounded to whole points.
        this.Star1Score = (Board.board.Objectives.Chest.Qtde*5000) + (objectiveCount*5000);
        this.Star2Score = Mathf.RoundToInt(this.Star1Score * 1.3f);
        this.Star3Score = Mathf.RoundToInt(this.Star1Score * 1.5f);
    }
}

#endregion
