/*
 * Plays a queue of character lines in a modal dialog. Show resets the state, copies the lines and
 * quests, opens the dialog and shows the first line. Each NextDialog call shows the line at the
 * head of the queue and removes it. Once the queue is empty, it records the level's dialog, grants
 * any new quests and closes the dialog.
 */
using I2.Loc;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;

public class formDialog : MonoBehaviour
{
    public int Level;

    public TextMeshProUGUI labeltextDialog;

    public List<Quest> QuestList;

    private List<DialogPersonagem> GameDialogs = new List<DialogPersonagem>();

    public List<GameObject> SpineChars = new List<GameObject>();

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Show(int _Level, DialogPersonagem[] _Dialogs, Quest[] _Quest = null)
    {
        GameDialogs.Clear();
        QuestList.Clear();
        GameDialogs.AddRange(_Dialogs);
        Level = _Level;
        if (_Quest != null)
        {
            QuestList.AddRange(_Quest);
        }
        Dialogs.ShowDialog(base.gameObject);
        NextDialog();
    }

    public void NextDialog()
    {
        if (GameDialogs.Count > 0)
        {
            ShowDialog(GameDialogs[0]);
            GameDialogs.RemoveAt(0);
        }
        else
        {
            // For example, Level 3 records "dialog3". It is appended every time a queue finishes,
            // with no duplicate check.
            Main.main.Player.SaveData.PlayerDialog.Dialogs.Add("dialog" + Level);
            if (QuestList != null)
            {
                foreach (Quest quest in QuestList)
                {
                    bool isNewQuest = true;
                    // A quest is added only if no player quest has the same Name. Because earlier
                    // additions are already in the player list, a name repeated inside QuestList
                    // is also added just once.
                    foreach (Quest playerQuest in Main.main.Player.SaveData.PlayerQuests.Quests)
                    {
                        if (playerQuest.Name == quest.Name)
                        {
                            isNewQuest = false;
                        }
                    }
                    if (isNewQuest)
                    {
                        Main.main.Player.SaveData.PlayerQuests.Quests.Add(quest);
                    }
                }
            }

            Dialogs.CloseDialog(base.gameObject);
        }
    }

    private void ShowDialog(DialogPersonagem gameDialog)
    {
        string term = LocalizationManager.GetTermTranslation(gameDialog.DialogTag);
        term = Main.main.FixPlayerNameGender(term);
        labeltextDialog.text = term;
        foreach (GameObject spineChar in SpineChars)
        {
            spineChar.gameObject.SetActive(value: false);
        }
        // The Personagem value is cast and used as an index into SpineChars, so the list order
        // must match the enum order. A value past the end of the list throws
        // ArgumentOutOfRangeException.
        SpineChars[(int)gameDialog.Personagem].gameObject.SetActive(value: true);
    }
}
