/*
 * Creates a new player profile from the name field and the lady/sir choice. OnEnable resets the
 * form, and CreatePlayOk validates the name, appends the player and makes it active. It then swaps
 * the players list for the game mode dialog and saves.
 */
using I2.Loc;
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class interfaceCreatePlayer : MonoBehaviour
{
    public Button btOk;
    public Button btCancel;
    public TMP_InputField edName;
    public Toggle cbLady;
    public Toggle cbSir;


    /// <summary>
    /// This starts true, matching the Lady toggle that OnEnable turns on; Lady and Sir overwrite
    /// it.
    /// </summary>
    bool IsFemale = true;

    void Start()
    {
    }

    public void CreatePlayOk()
    {
        // Only an exactly empty name is rejected here; a name of spaces passes this check.
        if (edName.text == "")
        {
            MainMenu.instance.formError.Show(LocalizationManager.GetTermTranslation("playernameblank"));
            return;
        }

        // A name that TemPlayer reports as existing shows an error with the name filled into the
        // translated message.
        if (Main.main.SaveData.TemPlayer(edName.text))
        {
            MainMenu.instance.formError.Show(string.Format(LocalizationManager.GetTermTranslation("alreadyexists"), edName.text));
            return;
        }

        Player player = new Player(edName.text);
        player.SaveData.IsFemale = this.IsFemale;
        player.SaveData.GameMode = GameMode.gmChallenge;
        Main.main.SaveData.playerList.Add(player);
        // The new player is last in the list, so its index is Count - 1.
        Main.main.SaveData.ActivePlayerIndex = Main.main.SaveData.playerList.Count - 1;
        Dialogs.Modals.Remove(MainMenu.instance.formPlayers);
        MainMenu.instance.formPlayers.gameObject.SetActive(false);
        Dialogs.CloseDialog(this.gameObject);
        Dialogs.ShowDialog(MainMenu.instance.formGameMode, 0f, ShowDialogEffect.Move);
        // Saving last persists both the new player and the active index.
        Main.main.Save();
    }

    private void OnEnable()
    {
        // Cancel is disabled when no players exist, so the first profile cannot be skipped.
        btCancel.interactable = Main.main.SaveData.playerList.Count > 0;
        edName.text = "";
        // On non-mobile platforms the field is focused after 0.5 s through Invoke, by method name.
        if (!Application.isMobilePlatform)
        {
            Invoke("ShowKeyboard", 0.5f);
        }
        cbLady.isOn = true;
        cbSir.isOn = false;
    }

    public void ShowKeyboard()
    {
        edName.Select();
        TouchScreenKeyboard.Open(edName.text);
    }

    public void Lady()
    {
        IsFemale = true;
    }

    public void Sir()
    {
        IsFemale = false;
    }
}
