/*
 * Binds the settings dialog's sliders and toggles to the global save data held by Main.main, and
 * most changes take effect at once through Main's setters. OnEnable loads the stored values into
 * the controls and then snapshots Main.main.SaveData. Ok writes the game mode and saves, while
 * Cancel restores that snapshot; both close the dialog through Dialogs. Each language handler
 * switches the I2 current language, records it in the save data and refreshes the flag button.
 * Language and LanguageClose use DOTween to scale the language panel in and out and play menu
 * sounds.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class interfaceOptions : MonoBehaviour
{
    public Slider SFXVolume;
    public Slider MusicVolume;
    public Toggle cbCustomCursor;
    public Toggle cbFullScreen;
    public Toggle cbShowHelp;
    public Toggle CbRelaxed;
    public Toggle CbChallenge;
    public RectTransform btOk;
    public RectTransform btCancel;
    public Image btFlag;
    public RectTransform LanguageGameObject;

    [Header("Language")] public List<Sprite> SpriteFlags = new List<Sprite>();
    public List<Toggle> LanguageToggles = new List<Toggle>();

    /// <summary>
    /// On mobile the cursor and full-screen toggles are only hidden, not removed, so OnEnable still
    /// assigns their values.
    /// </summary>
    private void Start()
    {
        if (Application.isMobilePlatform)
        {
            cbCustomCursor.gameObject.SetActive(false);
            cbFullScreen.gameObject.SetActive(false);
        }
    }

    //On Enable
    private void OnEnable()
    {
        // Unity's object-to-bool check skips this when the toggle field is unassigned in the
        // inspector.
        if (cbCustomCursor)
        {
            cbCustomCursor.isOn = Main.main.SaveData.CustomCursor;
        }

        if (cbFullScreen)
        {
            cbFullScreen.isOn = Main.main.SaveData.FullScreen;
        }

        // ShowHelp and the game mode live in the player's save data, not in Main.main.SaveData, so
        // they are read only when a player exists.
        if (Main.main.Player != null)
        {
            cbShowHelp.isOn = Main.main.Player.SaveData.ShowHelp;
            CbRelaxed.isOn = Main.main.Player.SaveData.GameMode == GameMode.gmRelaxed;
            CbChallenge.isOn = Main.main.Player.SaveData.GameMode == GameMode.gmChallenge;
        }

        SFXVolume.value = Main.main.SaveData.SfxVolume;
        MusicVolume.value = Main.main.SaveData.MusicVolume;
        UpdateFlagSprite();
        // The backup comes after the controls are filled and captures the state that Cancel
        // restores to.
        Main.main.SaveData.Backup();
    }

    public void ShowHelp(bool _value)
    {
        if (Main.main.Player != null)
            Main.main.Player.SaveData.ShowHelp = _value;
    }

    public void CustomCursor(bool _value)
    {
        Main.main.SetCustomCursor(_value);
    }

    public void FullScreen(bool _value)
    {
        Main.main.SetFullScreen(_value);
    }

    public void SetSFXVolume(float _Volume)
    {
        Main.main.SetSFXVolume(_Volume);
    }

    public void SetMusicVolume(float _Volume)
    {
        Main.main.SetMusicVolume(_Volume);
    }

    private void Update()
    {
    }

    /// <summary>
    /// The game mode is stored only here, for a player that exists, and depends on CbRelaxed alone.
    /// If CbRelaxed is off, the mode becomes gmChallenge whatever CbChallenge shows.
    /// </summary>
    public void Ok()
    {
        if (Main.main.Player != null)
            Main.main.Player.SaveData.GameMode = CbRelaxed.isOn ? GameMode.gmRelaxed : GameMode.gmChallenge;
        Main.main.Save();
        Dialogs.CloseDialog(GetComponent<Dialog>());
    }

    /// <summary>
    /// Rolls Main.main.SaveData back to the copy taken in OnEnable and discards the edits made
    /// while the dialog was open.
    /// </summary>
    public void Cancel()
    {
        Main.main.SaveData.Restore();
        Dialogs.CloseDialog(GetComponent<Dialog>());
    }

    /// <summary>
    /// Returning when isOn is false means only a toggle that switches on changes the language. A
    /// toggle that switches off does nothing.
    /// </summary>
    public void Portuguese(bool isOn)
    {
        if (isOn == false) return;
        // Assigns CurrentLanguage only when it differs, so reselecting the active language does
        // not reassign it.
        if (LocalizationManager.CurrentLanguage != "Portuguese (Brazil)")
            LocalizationManager.CurrentLanguage = "Portuguese (Brazil)";
        Main.main.SaveData.GameLanguage = "Portuguese (Brazil)";

        UpdateFlagSprite();
    }

    public void English(bool isOn)
    {
        if (isOn == false) return;
        if (LocalizationManager.CurrentLanguage != "English (United States)")
            LocalizationManager.CurrentLanguage = "English (United States)";
        Main.main.SaveData.GameLanguage = "English (United States)";

        UpdateFlagSprite();
    }

    public void German(bool isOn)
    {
        if (isOn == false) return;
        if (LocalizationManager.CurrentLanguage != "German") LocalizationManager.CurrentLanguage = "German";
        Main.main.SaveData.GameLanguage = "German";

        UpdateFlagSprite();
    }

    public void Italian(bool isOn)
    {
        if (isOn == false) return;
        if (LocalizationManager.CurrentLanguage != "Italian") LocalizationManager.CurrentLanguage = "Italian";
        Main.main.SaveData.GameLanguage = "Italian";

        UpdateFlagSprite();
    }

    public void French(bool isOn)
    {
        if (isOn == false) return;
        if (LocalizationManager.CurrentLanguage != "French") LocalizationManager.CurrentLanguage = "French";
        Main.main.SaveData.GameLanguage = "French";

        UpdateFlagSprite();
    }

    public void Dutch(bool isOn)
    {
        if (isOn == false) return;
        if (LocalizationManager.CurrentLanguage != "Dutch") LocalizationManager.CurrentLanguage = "Dutch";
        Main.main.SaveData.GameLanguage = "Dutch";

        UpdateFlagSprite();
    }

    public void Russian(bool isOn)
    {
        if (isOn == false) return;

        if (LocalizationManager.CurrentLanguage != "Russian") LocalizationManager.CurrentLanguage = "Russian";
        Main.main.SaveData.GameLanguage = "Russian";

        UpdateFlagSprite();
    }

    public void Polish(bool isOn)
    {
        if (isOn == false) return;
        if (LocalizationManager.CurrentLanguage != "Polish") LocalizationManager.CurrentLanguage = "Polish";
        Main.main.SaveData.GameLanguage = "Polish";

        UpdateFlagSprite();
    }

    public void Spanish(bool isOn)
    {
        if (isOn == false) return;
        if (LocalizationManager.CurrentLanguage != "Spanish") LocalizationManager.CurrentLanguage = "Spanish";
        Main.main.SaveData.GameLanguage = "Spanish";

        UpdateFlagSprite();
    }

    public void Czech(bool isOn)
    {
        if (isOn == false) return;
        if (LocalizationManager.CurrentLanguage != "Czech") LocalizationManager.CurrentLanguage = "Czech";
        Main.main.SaveData.GameLanguage = "Czech";

        UpdateFlagSprite();
    }


    /// <summary>
    /// The flag button's parent shows only when Config.GameLanguage is AutoDetect. When it is
    /// hidden, Ok and Cancel are moved to x = -110 and 110 to fill the gap. Nothing here moves them
    /// back if the flag shows again.
    /// </summary>
    public void UpdateFlagSprite()
    {
        btFlag.transform.parent.gameObject.SetActive(Main.main.Config.GameLanguage == GameLanguage.AutoDetect);

        if (btFlag.transform.parent.gameObject.activeSelf == false)
        {
            btOk.anchoredPosition = new Vector2(-110, btOk.anchoredPosition.y);
            btCancel.anchoredPosition = new Vector2(110, btCancel.anchoredPosition.y);
        }


        // The chain matches substrings in order, so "Portuguese (Brazil)" picks the "Brazil"
        // sprite. Any language not listed, English included, falls through to "Usa".
        if (Main.main.SaveData.GameLanguage.Contains("Portuguese")) btFlag.sprite = getFlagSprite("Brazil");
        else if (Main.main.SaveData.GameLanguage.Contains("French")) btFlag.sprite = getFlagSprite("France");
        else if (Main.main.SaveData.GameLanguage.Contains("German")) btFlag.sprite = getFlagSprite("Germany");
        else if (Main.main.SaveData.GameLanguage.Contains("Italian")) btFlag.sprite = getFlagSprite("Italy");
        else if (Main.main.SaveData.GameLanguage.Contains("Dutch")) btFlag.sprite = getFlagSprite("Netherlands");
        else if (Main.main.SaveData.GameLanguage.Contains("Russian")) btFlag.sprite = getFlagSprite("Russia");
        else if (Main.main.SaveData.GameLanguage.Contains("Spanish")) btFlag.sprite = getFlagSprite("Spain");
        else if (Main.main.SaveData.GameLanguage.Contains("Polish")) btFlag.sprite = getFlagSprite("Poland");
        else if (Main.main.SaveData.GameLanguage.Contains("Czech")) btFlag.sprite = getFlagSprite("Czech-Republic");
        else btFlag.sprite = getFlagSprite("Usa");
    }

    /// <summary>
    /// Searches linearly for a sprite whose asset name matches exactly, case included. It returns
    /// null when nothing matches, which leaves btFlag without a sprite.
    /// </summary>
    private Sprite getFlagSprite(string spriteName)
    {
        foreach (var spr in SpriteFlags)
        {
            if (spr.name == spriteName)
            {
                return spr;
            }
        }

        return null;
    }

    /// <summary>
    /// The panel starts at scale (0,0,1) and grows to full size over 0.5 s with OutBack. Its
    /// background image stays disabled until the tween completes.
    /// </summary>
    public void Language()
    {
        LanguageGameObject.GetComponent<Image>().enabled = false;
        LanguageGameObject.transform.localScale = new Vector3(0, 0, 1);
        LanguageGameObject.gameObject.SetActive(true);
        LanguageGameObject.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            LanguageGameObject.GetComponent<Image>().enabled = true;
        });

        // Toggle indexes 0 to 4 are taken to be English, Italian, Portuguese, Spanish and Dutch,
        // so the list needs at least five entries in that order. The other languages preselect no
        // toggle.
        if (Main.main.SaveData.GameLanguage.Contains("English"))
        {
            LanguageToggles[0].isOn = true;
        }

        if (Main.main.SaveData.GameLanguage.Contains("Italian"))
        {
            LanguageToggles[1].isOn = true;
        }

        if (Main.main.SaveData.GameLanguage.Contains("Portuguese"))
        {
            LanguageToggles[2].isOn = true;
        }

        if (Main.main.SaveData.GameLanguage.Contains("Spanish"))
        {
            LanguageToggles[3].isOn = true;
        }

        if (Main.main.SaveData.GameLanguage.Contains("Dutch"))
        {
            LanguageToggles[4].isOn = true;
        }


        MasterAudio.PlaySound("sfx_menu_in");
    }

    /// <summary>
    /// The background image is disabled at once, but the panel is deactivated only when the shrink
    /// tween finishes.
    /// </summary>
    public void LanguageClose()
    {
        LanguageGameObject.DOScale(new Vector3(0, 0, 1), 0.5f).SetEase(Ease.InSine).OnComplete(() => { LanguageGameObject.gameObject.SetActive(false); });
        LanguageGameObject.GetComponent<Image>().enabled = false;
        MasterAudio.PlaySound("sfx_menu_out");
    }
}
