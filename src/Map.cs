/*
 * Drives the world-map screen. Each physics tick runs a priority chain that opens at most one
 * prompt: a finished or new quest first, then a hero unlock, then a delayed scroll to the selected
 * level button. After that, it caps the saved level at 100, runs the two-step ending once level
 * 101 is unlocked, saves the scroll offset and checks the demo limit. Story dialogs are keyed to
 * UnlockedLevel and to dialog names recorded in save data. MapLevel buttons share the selected
 * button through a static field, which the scroll reads, and they start play through the static
 * instance.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
    [Header("Editor")]
    public Camera MapCamera;
    public RectTransform Content;
    public Dialog formMenu;
    public formHelpMap formHelpMap;
    public RectTransform btPlay;
    /// <summary>
    /// Set in Awake and never cleared here; MapLevel and MapQuest reach this screen through it.
    /// </summary>
    public static Map instance;
    public RectTransform ScrollView;
    /// <summary>
    /// Set once the demo-ended dialog has opened, so FixedUpdate stops opening it again.
    /// </summary>
    bool ShowedDemoMessage = false;
    public Dialog formHero;
    public Dialog formDemoEnded;
    public formDialog formDialog;
    public Dialog formQuests;
    public formNewHero formNewHero;
    public formHeroEnding formHeroEnding;
    public Ysellian Ysellian;
    public frameRemoveAds frameRemoveAds;
    /// <summary>
    /// Seconds left before the map scrolls to the selected level. It counts down only on ticks with
    /// no open modal and is set to 0 after the scroll. A negative value disables the scroll.
    /// </summary>
    public float NeedFocusButtonTickCount = 1.5f;

    public static int NeedShowAd = 0;

    private void Awake()
    {
        instance = this;
        // Runs in Awake, so quest data is checked before this or any MapLevel's Start reads it.
        Main.main.Player.CheckIfQuestsAreCorrect();
    }

    private void Start()
    {
        // Restores the vertical scroll position that FixedUpdate writes to save data every tick.
        Content.anchoredPosition = new Vector2(0f, Main.main.Player.SaveData.MapOffSet);
        // ShowDialog runs directly below and again one second later. NeedShowDialog skips a repeat
        // once that level's dialog entry is in save data.
        Invoke("ShowDialog", 1f);
        Main.main.SetBlockedUITickCount(1f);
        // At level 1 the value is -1, so a first-time player is not scrolled. Otherwise the scroll
        // waits for 1.5 seconds of idle ticks.
        NeedFocusButtonTickCount = Main.main.Player.SaveData.Level > 1 ? 1.5f : -1f;
        // Runs one tick at once, so the checks and the scroll save start before the first physics
        // step.
        FixedUpdate();

        ShowDialog();
        Main.main.FadeOutBlack(null, 0.5f);

        if (!Main.main.SaveData.UnlockedGame)
        {
            frameRemoveAds.Show();
            // Counts down once per map visit while the game is not unlocked. This method never
            // resets it, so once it reaches zero the offer is requested on every visit.
            Main.main.SaveData.ShowRemoveAdsCount--;
            if (Main.main.SaveData.ShowRemoveAdsCount <= 0)
                Dialogs.ShowDialog(Main.main.formRemoveAds.GetComponent<Dialog>(), 2f, ShowDialogEffect.Move);
        }
    }

    public void OnDisable()
    {
        // Kills every running tween without completing it, including the endless button and glow
        // pulses, not only this screen's tweens.
        DG.Tweening.DOTween.KillAll(false);
    }

    void FixedUpdate()
    {
        // Each check that opens something returns, so at most one prompt opens per tick. Such a
        // return also skips the level cap, the ending check and the scroll save for that tick.
        if (CanShowDialog())
        {
            if (CheckNewQuest())
                return;

            if (CheckUnlockedHero())
                return;

            if (Dialogs.Modals.Count == 0 && NeedFocusButtonTickCount > 0)
            {
                NeedFocusButtonTickCount -= Time.fixedDeltaTime;
                // If ActiveMapLevelButton is null when the timer runs out, the count stays at or
                // below zero and the scroll is never tried again.
                if (NeedFocusButtonTickCount <= 0f && MapLevel.ActiveMapLevelButton != null)
                {
                    var buttonY = MapLevel.ActiveMapLevelButton.GetComponent<RectTransform>().anchoredPosition.y;
                    // Moves the content so the button comes into view. For example, a button at y
                    // 500 gives 2064 - 500 = 1564. A button at y -1500 gives 3564, which is
                    // clamped to 3264.
                    Content.DOAnchorPos(new Vector2(Content.anchoredPosition.x, Mathf.Clamp(2064 - buttonY, 768, 3264)), 2f).SetEase(Ease.InOutSine);
                    NeedFocusButtonTickCount = 0f;
                }
            }
        }

        // Caps the saved current level at 100, while UnlockedLevel can reach 101 after level 100
        // is completed.
        if (Main.main.Player.SaveData.Level > 100)
            Main.main.Player.SaveData.Level = 100;

        CheckEndingDialogs();

        // Written every tick so the map reopens where it was left; Start reads it back.
        Main.main.Player.SaveData.MapOffSet = Content.anchoredPosition.y;

        // The demo check waits for BlockedUITickCount to drop to -1 or below, not just to 0.
        if (Main.main.Config.Demo && Main.main.BlockedUITickCount <= -1f && !ShowedDemoMessage && Dialogs.Modals.Count == 0)
            ShowDemoMessage();
    }

    /// <summary>
    /// Has two stages, both gated on level 101 being unlocked and the "dialog101" entry being
    /// recorded. First the game_end_1 sequence plays on Ysellian and the UI is blocked for 5
    /// seconds. On a later tick, once Ysellian is hidden and nothing else is open, the hero ending
    /// form shows. Each name is added before its stage shows, so each stage runs once.
    /// </summary>
    void CheckEndingDialogs()
    {
        if (Main.main.Player.SaveData.UnlockedLevel == 101 &&
            Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("dialog101") &&
            Main.main.BlockedUITickCount <= 0f &&
            Dialogs.Modals.Count == 0 &&
            !Ysellian.gameObject.activeSelf)
        {
            if (!Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("game_end_1"))
            {
                Main.main.Player.SaveData.PlayerDialog.Dialogs.Add("game_end_1");
                Ysellian.Show("game_end_1");
                Main.main.SetBlockedUITickCount(5f);
            }
            else if (!Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("game_end_heroes"))
            {
                Main.main.Player.SaveData.PlayerDialog.Dialogs.Add("game_end_heroes");
                formHeroEnding.Show();
            }
        }
    }

    /// <summary>
    /// Unlocks heroes at fixed current levels: mage at 2 (also made the active hero), archer at 10,
    /// ranger at 20, knight at 28 and assassin at 38. Only one branch can match a given Level, so
    /// their order doesn't matter. Unlocked is set before the form shows, so each unlock happens
    /// once.
    /// </summary>
    bool CheckUnlockedHero()
    {
        if (Main.main.Player.SaveData.Level == 2 && !Main.main.Player.SaveData.getHero((int)HeroType.MAGE).Unlocked)
        {
            Main.main.Player.SaveData.getHero((int)HeroType.MAGE).Unlocked = true;
            Main.main.Player.SaveData.ActiveHero = (int)HeroType.MAGE;
            formNewHero.Show((int)HeroType.MAGE);
            return true;
        }
        else if (Main.main.Player.SaveData.Level == 38 && !Main.main.Player.SaveData.getHero((int)HeroType.ASSASSIN).Unlocked)
        {
            Main.main.Player.SaveData.getHero((int)HeroType.ASSASSIN).Unlocked = true;
            formNewHero.Show((int)HeroType.ASSASSIN);
            return true;
        }
        else if (Main.main.Player.SaveData.Level == 20 && !Main.main.Player.SaveData.getHero((int)HeroType.RANGER).Unlocked)
        {
            Main.main.Player.SaveData.getHero((int)HeroType.RANGER).Unlocked = true;
            formNewHero.Show((int)HeroType.RANGER);
            return true;
        }
        else if (Main.main.Player.SaveData.Level == 10 && !Main.main.Player.SaveData.getHero((int)HeroType.ARCHER).Unlocked)
        {
            Main.main.Player.SaveData.getHero((int)HeroType.ARCHER).Unlocked = true;
            formNewHero.Show((int)HeroType.ARCHER);
            return true;
        }
        else if (Main.main.Player.SaveData.Level == 28 && !Main.main.Player.SaveData.getHero((int)HeroType.KNIGHT).Unlocked)
        {
            Main.main.Player.SaveData.getHero((int)HeroType.KNIGHT).Unlocked = true;
            formNewHero.Show((int)HeroType.KNIGHT);
            return true;
        }

        return false;
    }

    bool CanShowDialog()
    {
        return Dialogs.Modals.Count == 0 && Main.main.BlockedUITickCount <= 0f;
    }

    /// <summary>
    /// Opens the quest form if a quest has reached its count but is not yet marked Completed.
    /// Failing that, it opens the form if a quest is still flagged New. MapQuest.SetQuest sets
    /// Completed and clears New when it displays such a quest, which stops these from firing again.
    /// </summary>
    bool CheckNewQuest()
    {
        foreach (var quest in Main.main.Player.SaveData.PlayerQuests.Quests)
        {
            if (quest.QtdeFound >= quest.Qtde && !quest.Completed)
            {
                Dialogs.ShowDialog(formQuests, 1f, ShowDialogEffect.Move);
                Main.main.SetBlockedUITickCount(1f);
                return true;
            }
        }

        foreach (var quest in Main.main.Player.SaveData.PlayerQuests.Quests)
        {
            if (quest.New)
            {
                Dialogs.ShowDialog(formQuests, 1f, ShowDialogEffect.Move);
                Main.main.SetBlockedUITickCount(1f);
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Past level 15 only, it opens the demo-ended dialog and disables the Play button. It returns
    /// whether it did, so Play can skip the hero form.
    /// </summary>
    bool ShowDemoMessage()
    {
        if (Main.main.Player.SaveData.Level > 15)
        {
            Dialogs.ShowDialog(formDemoEnded, 0f, ShowDialogEffect.Move);
            ShowedDemoMessage = true;
            btPlay.GetComponent<Button>().interactable = false;


            return true;
        }

        return false;
    }

    public void Play()
    {
        if (Main.main.Config.Demo)
            if (ShowDemoMessage())
                return;

        Dialogs.ShowDialog(formHero, 0f, ShowDialogEffect.Move);

    }

    public void Menu()
    {
        Dialogs.ShowDialog(formMenu, 0f, ShowDialogEffect.Move);
    }

    public void MainMenu()
    {
        // Saves before the scene change so progress is kept.
        Main.main.Save();
        LoadingScreen.LoadLevel("mainmenu");
    }

    public void Options()
    {
        Dialogs.ShowDialog(Main.main.formOptions, 0f, ShowDialogEffect.Move);
    }

    public void QuitGame()
    {
        Dialogs.ShowDialog(Main.main.formQuitGame, 0f, ShowDialogEffect.Move);
    }

    /// <summary>
    /// Each check needs UnlockedLevel to equal its own level, so at most one story dialog shows per
    /// call. Quests go with most dialogs; for example, level 6 adds quest3 with 12 and quest4 with
    /// 6.
    /// </summary>
    public void ShowDialog()
    {
        if (NeedShowDialog(1))
            formDialog.Show(1, new DialogPersonagem[1] { new DialogPersonagem("dialog1", Personagem.Peasant_01) }, new Quest[1] { new Quest("quest1", 3) });

        if (NeedShowDialog(3))
            formDialog.Show(3, new DialogPersonagem[1] { new DialogPersonagem("dialog2", Personagem.Peasant_01) }, new Quest[1] { new Quest("quest2", 7) });

        if (NeedShowDialog(6))
            formDialog.Show(6, new DialogPersonagem[1] { new DialogPersonagem("dialog3", Personagem.Peasant_01) }, new Quest[2] { new Quest("quest3", 12), new Quest("quest4", 6) });

        if (NeedShowDialog(11))
            formDialog.Show(11, new DialogPersonagem[1] { new DialogPersonagem("dialog4", Personagem.Peasant_01) }, null);

        if (NeedShowDialog(12))
            formDialog.Show(12, new DialogPersonagem[1] { new DialogPersonagem("dialog5", Personagem.Peasant_02) }, new Quest[1] { new Quest("quest5", 4) });

        if (NeedShowDialog(14))
            formDialog.Show(14, new DialogPersonagem[1] { new DialogPersonagem("dialog6", Personagem.Peasant_02) }, new Quest[1] { new Quest("quest6", 6) });

        if (NeedShowDialog(16))
            formDialog.Show(16, new DialogPersonagem[1] { new DialogPersonagem("dialog7", Personagem.Peasant_02) }, new Quest[1] { new Quest("quest7", 11) });

        if (NeedShowDialog(19))
            formDialog.Show(19, new DialogPersonagem[1] { new DialogPersonagem("dialog8", Personagem.Peasant_02) }, new Quest[2] { new Quest("quest8", 13), new Quest("quest9", 6) });

        if (NeedShowDialog(23))
            formDialog.Show(23, new DialogPersonagem[1] { new DialogPersonagem("dialog9", Personagem.Peasant_02) }, null);

        if (NeedShowDialog(24))
            formDialog.Show(24, new DialogPersonagem[2] { new DialogPersonagem("dialog10", Personagem.Peasant_03a), new DialogPersonagem("dialog11", Personagem.Peasant_03b) }, new Quest[1] { new Quest("quest10", 9) });

        if (NeedShowDialog(27))
            formDialog.Show(27, new DialogPersonagem[1] { new DialogPersonagem("dialog12", Personagem.Peasant_03a) }, new Quest[1] { new Quest("quest11", 12) });

        if (NeedShowDialog(30))
            formDialog.Show(30, new DialogPersonagem[1] { new DialogPersonagem("dialog13", Personagem.Peasant_03b) }, new Quest[1] { new Quest("quest12", 19) });

        if (NeedShowDialog(34))
            formDialog.Show(34, new DialogPersonagem[1] { new DialogPersonagem("dialog14", Personagem.Peasant_03a) }, new Quest[1] { new Quest("quest13", 17) });

        if (NeedShowDialog(37))
            formDialog.Show(37, new DialogPersonagem[1] { new DialogPersonagem("dialog15", Personagem.Peasant_03b) }, new Quest[1] { new Quest("quest14", 12) });

        if (NeedShowDialog(39))
            formDialog.Show(39, new DialogPersonagem[2] { new DialogPersonagem("dialog16", Personagem.Peasant_03a), new DialogPersonagem("dialog17", Personagem.Peasant_03b) }, null);

        if (NeedShowDialog(40))
            formDialog.Show(40, new DialogPersonagem[1] { new DialogPersonagem("dialog18", Personagem.Peasant_04) }, new Quest[1] { new Quest("quest15", 10) });

        if (NeedShowDialog(43))
            formDialog.Show(43, new DialogPersonagem[1] { new DialogPersonagem("dialog19", Personagem.Peasant_04) }, new Quest[1] { new Quest("quest16", 13) });

        if (NeedShowDialog(46))
            formDialog.Show(46, new DialogPersonagem[1] { new DialogPersonagem("dialog20", Personagem.Peasant_04) }, new Quest[2] { new Quest("quest17", 14), new Quest("quest18", 14) });

        if (NeedShowDialog(51))
            formDialog.Show(51, new DialogPersonagem[1] { new DialogPersonagem("dialog21", Personagem.Peasant_04) }, new Quest[2] { new Quest("quest19", 23), new Quest("quest20", 19) });

        if (NeedShowDialog(57))
            formDialog.Show(57, new DialogPersonagem[1] { new DialogPersonagem("dialog22", Personagem.Peasant_04) }, null);

        if (NeedShowDialog(58))
            formDialog.Show(58, new DialogPersonagem[1] { new DialogPersonagem("dialog23", Personagem.Peasant_05) }, new Quest[1] { new Quest("quest21", 14) });

        if (NeedShowDialog(62))
            formDialog.Show(62, new DialogPersonagem[1] { new DialogPersonagem("dialog24", Personagem.Peasant_05) }, new Quest[1] { new Quest("quest22", 19) });

        if (NeedShowDialog(66))
            formDialog.Show(66, new DialogPersonagem[1] { new DialogPersonagem("dialog25", Personagem.Peasant_05) }, new Quest[2] { new Quest("quest23", 15), new Quest("quest24", 16) });

        if (NeedShowDialog(71))
            formDialog.Show(71, new DialogPersonagem[1] { new DialogPersonagem("dialog26", Personagem.Peasant_05) }, new Quest[2] { new Quest("quest25", 21), new Quest("quest26", 24) });

        if (NeedShowDialog(77))
            formDialog.Show(77, new DialogPersonagem[1] { new DialogPersonagem("dialog27", Personagem.Peasant_05) }, null);

        if (NeedShowDialog(78))
            formDialog.Show(78, new DialogPersonagem[1] { new DialogPersonagem("dialog28", Personagem.Peasant_06) }, new Quest[1] { new Quest("quest27", 14) });

        if (NeedShowDialog(82))
            formDialog.Show(82, new DialogPersonagem[1] { new DialogPersonagem("dialog29", Personagem.Peasant_06) }, new Quest[1] { new Quest("quest28", 21) });

        if (NeedShowDialog(86))
            formDialog.Show(86, new DialogPersonagem[1] { new DialogPersonagem("dialog30", Personagem.Peasant_06) }, new Quest[2] { new Quest("quest29", 26), new Quest("quest30", 23) });

        if (NeedShowDialog(93))
            formDialog.Show(93, new DialogPersonagem[1] { new DialogPersonagem("dialog31", Personagem.Peasant_06) }, new Quest[2] { new Quest("quest31", 28), new Quest("quest32", 44) });

        if (NeedShowDialog(101))
            formDialog.Show(101, new DialogPersonagem[1] { new DialogPersonagem("dialog32", Personagem.Peasant_06) }, null);
    }

    public void Quests()
    {
        Dialogs.ShowDialog(formQuests, 0f, ShowDialogEffect.Move);
    }

    /// <summary>
    /// Needs UnlockedLevel to be exactly _Level and the list to lack "dialog" + _Level. For
    /// example, _Level 3 looks for "dialog3". Once UnlockedLevel moves past a level, that level's
    /// dialog no longer shows.
    /// </summary>
    bool NeedShowDialog(int _Level)
    {
        return !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("dialog" + _Level) && Main.main.Player.SaveData.UnlockedLevel == _Level;
    }

    /// <summary>
    /// Loads the icon by ingredient name from the "Level Item" folder under Resources; MapQuest
    /// uses it for quest rows.
    /// </summary>
    public Sprite getQuestSprite(string ingred)
    {
        return Resources.Load<Sprite>("Level Item/" + ingred);
    }

    /// <summary>
    /// Closes the demo-ended dialog, then opens the store page in the system browser.
    /// </summary>
    public void DemoEndedClose()
    {
        Dialogs.CloseDialog(formDemoEnded);
        Application.OpenURL("http://store.example/full-game");
    }
    
}
