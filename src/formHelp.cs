/*
 * Shows a help dialog with one of five hero portraits and pages through a queue of localization
 * terms. Show turns on only the portrait that matches Char, copies the tags, places the panel,
 * shows the first term's translation and removes that term from the queue. CloseHelp calls Show
 * again with the remaining tags, so each close moves on one page. When the queue is empty,
 * CloseHelp stores the toggle in the player's save data, closes the dialog and runs the completion
 * callback. OnDisable puts HintArrow and any listed tokens back on the Board layer and clears the
 * list.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class formHelp : MonoBehaviour
{

    public TextMeshProUGUI labelHelp;
    public Action onCompleted;

    public Image Hero1, Hero2, Hero3, Hero4, Hero5;
    public Toggle ShowHelp;

    public List<Token> HelpTokens = new List<Token>();

    public List<string> Tags = new List<string>();
    int CurrentChar;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OnDisable()
    {
        if (LevelInterface.instance.HintArrow)
            LevelInterface.instance.HintArrow.gameObject.layer = LayerMask.NameToLayer("Board");

        foreach (var token in HelpTokens)
            token.gameObject.layer = LayerMask.NameToLayer("Board");
        HelpTokens.Clear();
    }

    public void OnEnable()
    {
        BoardCamera.instance.AcabaZoom();
    }

    public void Show(int Char, string[] _Tags, float X, float Y, Action _onCompleted)
    {
        ShowHelp.isOn = Main.main.Player.SaveData.ShowHelp;
        Hero1.gameObject.SetActive(false);
        Hero2.gameObject.SetActive(false);
        Hero3.gameObject.SetActive(false);
        Hero4.gameObject.SetActive(false);
        Hero5.gameObject.SetActive(false);

        Hero1.gameObject.SetActive(Char == 1);
        Hero2.gameObject.SetActive(Char == 2);
        Hero3.gameObject.SetActive(Char == 3);
        Hero4.gameObject.SetActive(Char == 4);
        Hero5.gameObject.SetActive(Char == 5);
        CurrentChar = Char;

        Tags.Clear();
        Tags.AddRange(_Tags);

        transform.localPosition = new Vector3(X, Y, transform.localPosition.z);
        onCompleted = _onCompleted;

        // Show needs at least one tag, because an empty array makes Tags[0] throw.
        labelHelp.text = I2.Loc.LocalizationManager.GetTermTranslation(Tags[0]);
        Tags.RemoveAt(0);

        Dialogs.ShowDialog(gameObject);
    }

    public void CloseHelp()
    {
        
        if (Tags.Count > 0)
        {
            MasterAudio.PlaySound("sfx-click");
            // Tags.ToArray() makes a copy before Show clears Tags, and the current position and
            // callback are passed on unchanged.
            Show(CurrentChar, Tags.ToArray(),transform.localPosition.x,transform.localPosition.y, onCompleted);
        }
        else
        {
            Main.main.Player.SaveData.ShowHelp = ShowHelp.isOn;
            Dialogs.CloseDialog(gameObject);
            if (onCompleted != null)
                onCompleted();
        }
    }
}
