/*
 * Fills the map's quest list for the chapter the player has reached. Awake publishes the component
 * through the static instance field. Each time the form is enabled, it hides all quest slots,
 * picks a chapter from the saved UnlockedLevel, and hands that chapter's quest keys to the first
 * slots in order. The chapter title label is set in the same pass.
 */
using System.Collections.Generic;
using TMPro;
using I2.Loc;
using UnityEngine;


public class formQuests : MonoBehaviour
{
    public List<MapQuest> MapQuests;
    public TextMeshProUGUI labelChapter;
    /// <summary>
    /// Public, and reset to 0 on every enable so a value from an earlier opening doesn't carry
    /// over.
    /// </summary>
    public float Delay;

    #region Singleton :  

    /// <summary>
    /// Holds the last formQuests to run Awake; another formQuests that wakes later overwrites it.
    /// </summary>
    public static formQuests instance;

    private void Awake()
    {
        instance = this;
    }

    #endregion

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Uses OnEnable rather than Start so the list is rebuilt from current progress every time the
    /// form is shown.
    /// </summary>
    private void OnEnable()
    {
        Delay = 0;
        // Every slot is hidden first, so slots beyond the chapter's quest count stay hidden.
        foreach(MapQuest mapQuest in MapQuests)
        {
            mapQuest.gameObject.SetActive(false);
        }

        // The thresholds are upper bounds checked in order. For example, UnlockedLevel 30 fails 11
        // and 23, passes 39, and shows chapter_3 with quest10 to quest14. Anything above 77 falls
        // through to chapter 6.
        if (Main.main.Player.SaveData.UnlockedLevel <= 11)
        {
            labelChapter.text = LocalizationManager.GetTermTranslation("chapter_1");

            MapQuests[0].SetQuest("quest1");
            MapQuests[1].SetQuest("quest2");
            MapQuests[2].SetQuest("quest3");
            MapQuests[3].SetQuest("quest4");
        }
        else if (Main.main.Player.SaveData.UnlockedLevel <= 23)
        {
            labelChapter.text = LocalizationManager.GetTermTranslation("chapter_2");

            MapQuests[0].SetQuest("quest5");
            MapQuests[1].SetQuest("quest6");
            MapQuests[2].SetQuest("quest7");
            MapQuests[3].SetQuest("quest8");
            MapQuests[4].SetQuest("quest9");
        }
        else if (Main.main.Player.SaveData.UnlockedLevel <= 39)
        {
            labelChapter.text = LocalizationManager.GetTermTranslation("chapter_3");

            MapQuests[0].SetQuest("quest10");
            MapQuests[1].SetQuest("quest11");
            MapQuests[2].SetQuest("quest12");
            MapQuests[3].SetQuest("quest13");
            MapQuests[4].SetQuest("quest14");
        }
        else if (Main.main.Player.SaveData.UnlockedLevel <= 57)
        {
            // Chapters 4 to 6 fill six slots, so MapQuests needs at least six entries.
            labelChapter.text = LocalizationManager.GetTermTranslation("chapter_4");

            MapQuests[0].SetQuest("quest15");
            MapQuests[1].SetQuest("quest16");
            MapQuests[2].SetQuest("quest17");
            MapQuests[3].SetQuest("quest18");
            MapQuests[4].SetQuest("quest19");
            MapQuests[5].SetQuest("quest20");
        }
        else if (Main.main.Player.SaveData.UnlockedLevel <= 77)
        {
            labelChapter.text = LocalizationManager.GetTermTranslation("chapter_5");

            MapQuests[0].SetQuest("quest21");
            MapQuests[1].SetQuest("quest22");
            MapQuests[2].SetQuest("quest23");
            MapQuests[3].SetQuest("quest24");
            MapQuests[4].SetQuest("quest25");
            MapQuests[5].SetQuest("quest26");
        }
        else
        {
            labelChapter.text = LocalizationManager.GetTermTranslation("chapter_6");

            MapQuests[0].SetQuest("quest27");
            MapQuests[1].SetQuest("quest28");
            MapQuests[2].SetQuest("quest29");
            MapQuests[3].SetQuest("quest30");
            MapQuests[4].SetQuest("quest31");
            MapQuests[5].SetQuest("quest32");
        }
    }

}
