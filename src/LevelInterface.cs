/*
 * Drives the in-level HUD for a match-3 board: it plays the level intro, mirrors board statistics
 * into the labels every physics tick, and decides when tutorial hints, power-up unlocks, the bonus
 * power-up dialog and the no-moves dialog appear. All timing runs through FixedUpdate, which
 * advances two counters only while no modal dialog is open and after the intro has finished.
 * CheckHelp and CheckUnlockPower read those counters and call CheckNeedShowHelp or
 * CheckNeedUnlock, which record a tag or flag in the save data so each event fires once per save.
 * Hints bring board objects to the front by moving them to the UIGlobal layer or to CanvasFront,
 * and each hint's onComplete callback puts them back. FazShuffle plays a fixed 3.6 s hammer
 * timeline and starts the board shuffle at its midpoint.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using DarkTonic.MasterAudio;
using Thinksquirrel.CShake;

public class LevelInterface : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other scripts can reach the single interface of the loaded level. A second
	/// instance would overwrite it.
	/// </summary>
	public static LevelInterface instance;
	public RectTransform CanvasFront;

	[Header("Help")]
	public TextMeshProUGUI labelCoinHelp;
	public RectTransform ObjectivesBar;
	public RectTransform PanelMovements;
	public RectTransform PanelHelpMovements;
	public RectTransform PanelHelpCoin;
	public RectTransform PanelScore;
	public ArrowHelp ArrowHelp;
	public RectTransform btUpgradePowerUp1;
	/// <summary>
	/// Holds the parent of the element that the level 4 hints move to CanvasFront. Both level 4
	/// hints write it, and each onComplete restores to whatever it holds when that callback runs.
	/// </summary>
	public Transform OldParent;
	public Ysellian Ysellian;

	[Header("Editor")]
	public TextMeshProUGUI labelLevel;
	public TextMeshProUGUI LevelStartText;
	public TextMeshProUGUI labelCoin;
	public SpriteRenderer LevelStartImage;
	public RectTransform MovementsLeft;
	public TextMeshProUGUI MovementsLeftLabel;
	public TextMeshProUGUI MovementsLeftLabelExtraMoves;
	public TextMeshProUGUI MovementsLeftLabelHelp;
	public DynamicSoundGroupCreator DynamicSoundGroupCreator;

	public Dialog formLevelCompleted;
	public formHelp formHelp;
	public HeroUnlocked FormHeroUnlocked;
	public Dialog formHelpBonusPowerUp;
	public Dialog formNoMovesLeft;
	public RectTransform leftBar;
	public RectTransform rightbar;
	public Dialog formMenu;
	public PowerUpUnlocked formPowerUpUnlocked;
	public PowerUpUpgrade formUpgradePowerUp;

	public AnimatedValue labelScore;
	public HeroBar HeroBar;
	public RectTransform MovesInterface;
	public SpriteRenderer HammerBig;
	public UnityEngine.UI.Image HammerSmallImage;

	[Header("Runtime")]
	public bool Playing = false;
	/// <summary>
	/// Seconds of play with no modal open. CheckHelp and CheckUnlockPower need it above 1.
	/// </summary>
	public float PlayingTickCount = 0f;
	/// <summary>
	/// Seconds since the last hint opened. CheckNeedShowHelp resets it, and hints and unlocks need
	/// it above 2, so they are spaced at least 2 s apart.
	/// </summary>
	public float LastHelpTickCount;

	public HintArrow HintArrow;
	public TextMeshProUGUI labelNoValidMoves;
	public Camera CameraInterface;
	/// <summary>
	/// Countdown in seconds for the bonus power-up help. At -1 or any value not above 0 it is idle.
	/// Give it a positive value to start it.
	/// </summary>
	public float TemBonusPowerUp = -1f;
	/// <summary>
	/// Stays false until the intro finishes. Until then the counters do not advance and no hints or
	/// unlocks are checked.
	/// </summary>
	private bool CanShowHelp = false;

	//Inicializando interface
	public void Awake()
	{
        // Awake runs before any Start, so other objects can use instance from their own Start.
        instance = this;
    }

    public void Start()
	{
	    // Formats the localized "level" term with the current level number as the argument.
	    labelLevel.SetText(I2.Loc.LocalizationManager.GetTermTranslation("level"), Main.main.Player.SaveData.Level);

        // At levels 3, 12, 22 and every tenth level from 30 to 90, a message whose key is not yet
        // in PlayerDialog.Dialogs is shown instead of the intro. Start then returns, so
        // ShowLevelStartMessage is not called here, and CanShowHelp stays false until it runs.
        if (Main.main.Player.SaveData.Level == 3 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_01"))
        {
            Ysellian.Show("ysellian_message_01");
            return;
        }

        if (Main.main.Player.SaveData.Level == 12 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_02"))
        {
            Ysellian.Show("ysellian_message_02");
            return;
        }

        if (Main.main.Player.SaveData.Level == 22 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_03"))
        {
            Ysellian.Show("ysellian_message_03");
            return;
        }

        if (Main.main.Player.SaveData.Level == 30 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_04"))
        {
            Ysellian.Show("ysellian_message_04");
            return;
        }

        if (Main.main.Player.SaveData.Level == 40 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_05"))
        {
            Ysellian.Show("ysellian_message_05");
            return;
        }

        if (Main.main.Player.SaveData.Level == 50 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_06"))
        {
            Ysellian.Show("ysellian_message_06");
            return;
        }

        if (Main.main.Player.SaveData.Level == 60 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_07"))
        {
            Ysellian.Show("ysellian_message_07");
            return;
        }

        if (Main.main.Player.SaveData.Level == 70 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_08"))
        {
            Ysellian.Show("ysellian_message_08");
            return;
        }

        if (Main.main.Player.SaveData.Level == 80 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_09"))
        {
            Ysellian.Show("ysellian_message_09");
            return;
        }

        if (Main.main.Player.SaveData.Level == 90 && !Main.main.Player.SaveData.PlayerDialog.Dialogs.Contains("ysellian_message_10"))
        {
            Ysellian.Show("ysellian_message_10");
            return;
        }

        // Runs only when none of the level/message checks above matched.
        ShowLevelStartMessage();
	}

    /// <summary>
    /// Plays the intro and then opens the board. Both elements start at alpha 0, and the text fades
    /// in over 1 s. At 2.5 s the text shrinks away for 1 s and is deactivated, while the image
    /// fades to 0 over 1 s. At 3.5 s that fade completes, hides the image, sets the board to
    /// bsPlaying and turns on Playing and CanShowHelp.
    /// </summary>
    public void ShowLevelStartMessage()
    {
        LevelStartText.gameObject.SetActive(true);
        LevelStartText.SetText(I2.Loc.LocalizationManager.GetTermTranslation("levelstart"), Main.main.Player.SaveData.Level);
        LevelStartImage.gameObject.SetActive(true);
        LevelStartImage.color = new Color(LevelStartImage.color.r, LevelStartImage.color.g, LevelStartImage.color.b, 0);
        LevelStartText.color = new Color(LevelStartText.color.r, LevelStartText.color.g, LevelStartText.color.b, 0);
        LevelStartText.DOFade(1, 1f);
        // Relative incremental loops add 180 degrees every 2.5 s with no end, giving a steady spin
        // until the object is deactivated.
        LevelStartImage.transform.DOLocalRotate(new Vector3(0, 0, 180f), 2.5f, RotateMode.FastBeyond360).SetRelative(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        // The first tween raises alpha to 0.4 between 0.5 s and 0.8 s. The second starts at 0.8 s
        // and pulses it toward 0.2 and back with no end.
        DOTween.ToAlpha(() => LevelStartImage.color, x => LevelStartImage.color = x, 0.4f, 0.3f).SetDelay(0.5f);
        DOTween.ToAlpha(() => LevelStartImage.color, x => LevelStartImage.color = x, 0.2f, 1f).SetDelay(0.8f).SetLoops(-1, LoopType.Yoyo);

        LevelStartImage.transform.DOScale(Vector3.one * 900f, 0.5f).SetLoops(-1, LoopType.Yoyo);

        LevelStartText.transform.DOScale(new Vector3(0, 0, 1), 1f).SetDelay(2.5f).SetEase(Ease.InBack).OnComplete(delegate
        {
            LevelStartText.gameObject.SetActive(false);
        });

        // This completion callback is the only place shown where play begins. Changing the 2.5 s
        // delay or 1 s duration shifts when the board accepts input.
        DOTween.ToAlpha(() => LevelStartImage.color, x => LevelStartImage.color = x, 0f, 1f).SetDelay(2.5f).OnComplete(delegate
        {
            LevelStartImage.gameObject.SetActive(false);
            Board.board.Status = BoardStatus.bsPlaying;
            Playing = true;
            CanShowHelp = true;
        });
    }

    //Controle da interface
    public void FixedUpdate()
	{
        // Counters advance only while no dialog is modal and the intro is done, so time spent in
        // dialogs does not count toward hint spacing.
        if (Dialogs.Modals.Count == 0 && CanShowHelp)
        {
            PlayingTickCount += Time.fixedDeltaTime;
            LastHelpTickCount += Time.fixedDeltaTime;
        }

        // Unlock checks come before hint checks in each tick. Both use the same gate, so an unlock
        // that opens a modal stops CheckHelp from showing a hint in later ticks.
        if (Board.board.isPlaying() && CanShowHelp && Dialogs.Modals.Count == 0)
        {
            CheckUnlockPower();
            CheckHelp();            

            // Counts down only from a positive value. When it crosses zero, the dialog opens once
            // and the "Bonus_PoweUp" tag is saved so it never repeats. For example, a value of 5
            // opens the dialog after about 5 s of unblocked play.
            if (Main.main.Player.SaveData.ShowHelp && TemBonusPowerUp > 0)
            {
                TemBonusPowerUp -= Time.fixedDeltaTime;

                if (TemBonusPowerUp < 0 && !Main.main.Player.SaveData.Help.Contains("Bonus_PoweUp"))
                {
                    Main.main.Player.SaveData.Help.Add("Bonus_PoweUp");
                    Dialogs.ShowDialog(formHelpBonusPowerUp, ShowDialogEffect: ShowDialogEffect.Move);
                }
            }
        }

        //Controle de elementos na interface
        MovementsLeft.gameObject.SetActive(Main.main.Player.SaveData.GameMode == GameMode.gmChallenge);
        
        // After extra moves are bought, the main label is pinned to "0" and the remaining count
        // moves to the "+" label. For example, a limit of 25 with 20 moves used shows "0" and
        // "+5".
        if (Board.board.Statistics.BoughtExtraMoves)
        {
            MovementsLeftLabel.text = "0";            

            // The activeSelf check makes the slide, shrink and fade run only on the first tick
            // after the purchase, not on every tick.
            if (!MovementsLeftLabelExtraMoves.gameObject.activeSelf)
            {
                MovementsLeftLabelExtraMoves.gameObject.SetActive(true);
                MovementsLeftLabel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(49f, -5f), 0.5f).SetEase(Ease.OutBounce);
                MovementsLeftLabel.transform.DOScale(Vector3.one * 0.9f, 0.5f);
                MovementsLeftLabelExtraMoves.color = new Color(MovementsLeftLabelExtraMoves.color.r, MovementsLeftLabelExtraMoves.color.g, MovementsLeftLabelExtraMoves.color.b, 0);
                MovementsLeftLabelExtraMoves.DOFade(1, 0.5f);
            }

            MovementsLeftLabelExtraMoves.text = "+" + (Board.board.Info.MovementsLimit - Board.board.Statistics.Movements);
        }
        else
        {
            MovementsLeftLabel.text = (Board.board.Info.MovementsLimit - Board.board.Statistics.Movements).ToString();
        }

        // The help label always shows the plain remaining count, whether or not extra moves were
        // bought.
        MovementsLeftLabelHelp.text = (Board.board.Info.MovementsLimit - Board.board.Statistics.Movements).ToString();
        labelScore.SetValue(Board.board.Statistics.Score);
        // Subtracts coins still flying to the counter so the label does not jump ahead of the
        // animation. The cast truncates, so 120 coins with 15.7 animating shows 105.
        labelCoin.text = (Main.main.Player.SaveData.Coin - (int)Board.board.Statistics.CoinsAnimating).ToString();
        labelCoinHelp.text = labelCoin.text;

        if (Dialogs.Modals.Count > 0)
        {
            // While any dialog is open, this resets the board's last-movement time. The no-moves
            // test below needs it above 1, so that test cannot fire during a dialog or right after
            // one closes.
            Board.board.LastMovementTickCount = -1;
        }

        // Raises the no-moves dialog only when the board is idle: no moves are available, more
        // than 1 s has passed since the last move and the last spawn, and no chests are animating.
        // Clearing Playing stops it from opening again on later ticks.
        if (Playing && Dialogs.Modals.Count == 0 && Board.board.Status == BoardStatus.bsPlaying && !Board.board.HaveMovementsAvailable() && Board.board.LastMovementTickCount > 1f && Board.board.LastSpawnTickCount > 1f && !Board.board.ChestsAnimating)
        {
            Playing = false;
            Dialogs.ShowDialog(formNoMovesLeft, ShowDialogEffect: ShowDialogEffect.Move);
        }

        // Debug shortcut: when cheats are enabled, pressing S runs the hammer shuffle with the
        // default amount.
        if (Main.main.IsCheatEnabled() && Input.GetKeyDown(KeyCode.S))
        {
            FazShuffle();
        }
    }

    public void Hide()
    {
        // Moves both bars to an absolute local Y of 1000 over 0.5 s, not by a relative offset.
        leftBar.transform.DOLocalMoveY(1000, 0.5f).SetEase(Ease.InQuad);
        rightbar.transform.DOLocalMoveY(1000, 0.5f).SetEase(Ease.InQuad);
    }

    /// <summary>
    /// Places both bars 1000 units above their current anchored position, then slides them back by
    /// -1000 over 1.5 s so they settle where they started. The left bar's completion shows HeroBar,
    /// and the right bar's completion fades in the board. The skill group is zeroed first so it
    /// stays hidden until HeroBar.Show runs.
    /// </summary>
    public void Show()
    {
        leftBar.anchoredPosition = new Vector2(leftBar.anchoredPosition.x, leftBar.anchoredPosition.y + 1000);
        rightbar.anchoredPosition = new Vector2(rightbar.anchoredPosition.x, rightbar.anchoredPosition.y + 1000);
        HeroBar.btSkillGroup.alpha = 0;

        leftBar.transform.DOLocalMoveY(-1000, 1.5f).SetEase(Ease.OutCirc).SetRelative(true).OnComplete(delegate
        {            
            HeroBar.Show();
        });

        rightbar.transform.DOLocalMoveY(-1000, 1.5f).SetEase(Ease.OutCirc).SetRelative(true).OnComplete(FadeIn);
    }

    private void FadeIn()
    {
        Board.board.FadeIn();
    }

    public void RestartLevel()
    {
        // Keeps the dynamic sound groups from being removed when the level scene reloads.
        DynamicSoundGroupCreator.removeGroupsOnSceneChange = false;
        LoadingScreen.LoadLevel("level");
    }

    public void BackToMap()
    {
        // Hero bar progress is saved before the map scene loads, so it is kept when leaving from
        // here. Restart and main menu do not save it.
        HeroBar.instance.SaveHeroBarProgress();
        LoadingScreen.LoadLevel("map");
    }

    public void Menu()
    {
        Dialogs.ShowDialog(formMenu, ShowDialogEffect: ShowDialogEffect.Move);
    }

    public void ShowOptions()
    {
        // The menu is closed before options open, so the two dialogs are never stacked.
        Dialogs.CloseDialog(formMenu);
        Dialogs.ShowDialog(Main.main.formOptions, ShowDialogEffect: ShowDialogEffect.Move);
    }

    public void MainMenu()
    {
        LoadingScreen.LoadLevel("mainmenu");
    }

    /// <summary>
    /// Runs a 3.6 s hammer animation, the sum passed to SetBlockedUITickCount (0.8 + 1.2 + 1 +
    /// 0.6). Over 0–1 s the hammer grows from the small icon and moves out. It tilts to -60 degrees
    /// at 1.2–1.7 s, then swings 180 degrees at 1.7–2.2 s. At 2.2 s the cameras shake and the board
    /// shuffle runs with PorcetamgemToRemove. It rotates back at 2.2–3.2 s, returns to the icon at
    /// 2.8–3.6 s and fades at 3.5–3.8 s.
    /// </summary>
    public void FazShuffle(float PorcetamgemToRemove = 0f)
    {
        Main.main.SetBlockedUITickCount(0.8f + 1.2f + 1f + 0.6f);
        HammerBig.gameObject.SetActive(true);
        // Resets color and scale each time, because the previous run ended with the hammer faded
        // out and shrunk.
        HammerBig.color = Color.white;
        HammerBig.transform.localScale = Vector3.one * 0.23f;
        HammerBig.transform.position = HammerSmallImage.transform.position;
        HammerBig.transform.DOScale(Vector3.one * 0.7f, 1f).SetEase(Ease.OutBack);
        HammerBig.transform.DOLocalMove(new Vector3(171, 70, 0), 1f).SetEase(Ease.InOutSine);
        HammerBig.transform.DOLocalRotate(new Vector3(0, 0, -60f), 0.5f, RotateMode.FastBeyond360).SetDelay(1.2f);
        HammerBig.transform.DOLocalRotate(new Vector3(0, 0, 180f), 0.5f, RotateMode.LocalAxisAdd).SetDelay(1.7f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            CameraShake.ShakeAll();
            Board.board.FazShuffle(PorcetamgemToRemove);
        });
        // The 1.65 argument is the play delay, so the hammer sound lands near the 2.2 s impact.
        MasterAudio.PlaySound("sfx_hammer", 1f, null, 1.65f, null, null, false, false);
        HammerBig.transform.DOLocalRotate(Vector3.zero, 1f, RotateMode.FastBeyond360).SetDelay(2.2f);

        HammerBig.DOFade(0, 0.3f).SetDelay(3.5f);
        HammerBig.transform.DOScale(Vector3.one * 0.23f, 0.8f).SetDelay(2.8f).SetEase(Ease.InBack);
        HammerBig.transform.DOMove(HammerSmallImage.transform.position, 0.8f).SetDelay(2.8f).SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// Shows at most one tutorial hint per call, chosen by level. It runs only while playing with
    /// help enabled, no modal open, more than 1 s of play and more than 2 s since the last hint.
    /// Within a level, the if/else-if order sets the sequence of hints. Extra conditions sit before
    /// CheckNeedShowHelp in each &amp;&amp;, so a hint's tag is saved only once those conditions
    /// hold.
    /// </summary>
    private void CheckHelp()
    {
        if (Board.board.Status == BoardStatus.bsPlaying && Main.main.Player.SaveData.ShowHelp && Dialogs.Modals.Count == 0 && PlayingTickCount > 1 && LastHelpTickCount > 2)
        {
            //Nível em que explica os troços
            if (Main.main.Player.SaveData.Level == 1)
            {
                // The first level 1 hint. Once its tag is saved, later calls fall through to the
                // swap-mode hint and then to the moves hint.
                if (CheckNeedShowHelp(1, new string[] {"help_chest"}, 0, -120, delegate
                {
                    //Fim da explicação
                    for (int I = 0; I < Board.board.ChestList.Count; I++)
                    {
                        Token Chest = Board.board.ChestList[I];
                        Chest.gameObject.layer = LayerMask.NameToLayer("Board");
                        foreach (Transform T in Chest.transform.GetComponentsInChildren<Transform>())
                            T.gameObject.layer = LayerMask.NameToLayer("Board");
                    }
                }))
                {
                    // Chests and all their child transforms move to UIGlobal while the hint is
                    // open. The onComplete above moves every one back to Board.
                    for (int I = 0; I < Board.board.ChestList.Count; I++)
                    {
                        Token Chest = Board.board.ChestList[I];
                        Chest.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                        foreach (Transform T in Chest.transform.GetComponentsInChildren<Transform>())
                            T.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                    }
                }
                else if (CheckNeedShowHelp(1, new string[] { "help_swapmode" }, 0, 0, null))
                {
                    //Swap hint mode
                    Board.board.ShowingHelpSwapMode = true;
                    // The board is put into its swap-hint mode and asked to show a hint
                    // immediately, without waiting for its own idle timer.
                    Board.board.MostrandoHintVeioLoading = true;
                    Board.board.ShowHint();
                }
                else if (Main.main.Player.SaveData.GameMode == GameMode.gmChallenge && Board.board.Statistics.Movements > 3 && CheckNeedShowHelp(1, new string[] { "help_moves" }, 40, 0, delegate
                    {
                        PanelHelpMovements.gameObject.SetActive(false);
                        this.ArrowHelp.transform.DOScale(new Vector3(0, 0, 1f), 0.5f).OnComplete(delegate {
                            this.ArrowHelp.transform.SetParent(this.formHelp.transform);
                            this.ArrowHelp.gameObject.SetActive(false);
                        });
                    }))
                {
                    // The help panel is placed over the real moves panel, and the arrow is
                    // parented to it. The negative X scale mirrors the arrow so it points back
                    // toward the panel. The onComplete returns the arrow to formHelp and hides
                    // both.
                    PanelHelpMovements.transform.position = PanelMovements.transform.position;
                    this.ArrowHelp.transform.SetParent(PanelHelpMovements.transform);
                    this.ArrowHelp.transform.localPosition = new Vector3(210, -10, -1);
                    this.ArrowHelp.Offset = new Vector2(-50, 0);
                    this.ArrowHelp.transform.localScale = new Vector3(0, 0, 1);
                    this.ArrowHelp.transform.DOScale(new Vector3(-0.6f, 0.6f, 0.6f), 1f);
                    this.ArrowHelp.gameObject.SetActive(true);
                    PanelHelpMovements.gameObject.SetActive(true);
                }
            }
            else if (Main.main.Player.SaveData.Level == 2)
            {
                // Only Box tokens are highlighted for this hint. Other token types keep their
                // layer.
                if (CheckNeedShowHelp(1, new string[] { "help_crystal" }, 190f, -170, delegate
                    {
                        //Fim da explicação
                        for (int I = 0; I < Board.board.TokenList.Count; I++)
                        {
                            Token Token = Board.board.TokenList[I];
                            if (Token.Info.TipoToken == TipoToken.Box)
                            {
                                Token.gameObject.layer = LayerMask.NameToLayer("Board");
                                foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                    T.gameObject.layer = LayerMask.NameToLayer("Board");
                            }
                        }
                    }))
                {
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Box)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                        }
                    }
                }
                else if (Board.board.Statistics.Movements >= 4 && CheckNeedShowHelp(1, new string[] { "help_taskbar" }, 50, 0, delegate
                {
                    //Fim da explicação
                    foreach (LevelObjective L in LevelObjectives.instance.Objectives)
                    {
                        L.gameObject.layer = LayerMask.NameToLayer("Default");
                        if (L.GetComponentInChildren<TextMeshPro>() != null)
                            L.GetComponentInChildren<TextMeshPro>().gameObject.layer = LayerMask.NameToLayer("Default");
                    }
                        

                    this.ArrowHelp.transform.DOScale(new Vector3(0, 0, 1f), 0.5f).OnComplete(delegate {
                        this.ArrowHelp.gameObject.SetActive(false);
                    });
                }))
                {
                    // The arrow keeps its current parent, so this local position is relative to
                    // wherever a previous hint left it.
                    this.ArrowHelp.transform.localPosition = new Vector3(-260, 190, -1);
                    this.ArrowHelp.Offset = new Vector2(-50, 0);
                    this.ArrowHelp.transform.localScale = new Vector3(0, 0, 1);
                    this.ArrowHelp.transform.DOScale(new Vector3(-0.7142857f, 0.7142857f, 0.7142857f), 1f);
                    this.ArrowHelp.gameObject.SetActive(true);

                    foreach (LevelObjective L in LevelObjectives.instance.Objectives)
                    {
                        L.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                        if (L.GetComponentInChildren<TextMeshPro>() != null)
                            L.GetComponentInChildren<TextMeshPro>().gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                    }
                }
            }
            else if (Board.board.Statistics.Movements >= 2 && Main.main.Player.SaveData.Level == 3 && CheckNeedShowHelp(1, new string[] { "help_goldentile" }, 0f, 230f, delegate
            {
                //Fim da explicação
                BoardTab[,] Tabs = Board.board.Tabs;
                int lastColumn = Tabs.GetUpperBound(0);
                int lastRow = Tabs.GetUpperBound(1);
                // GetLowerBound and GetUpperBound are inclusive, hence the <= comparisons, and
                // this covers the whole two-dimensional grid.
                for (int I = Tabs.GetLowerBound(0); I <= lastColumn; I++)
                {
                    for (int J = Tabs.GetLowerBound(1); J <= lastRow; J++)
                    {
                        BoardTab _BoardTab = Tabs[I, J];
                        if (_BoardTab.TokenSpecial >= 0)
                            _BoardTab.transform.Find("SpriteSpecialToken").gameObject.layer = LayerMask.NameToLayer("Board");
                    }
                }

                PanelHelpCoin.gameObject.SetActive(false);
            }))
            {
                BoardTab[,] Tabs = Board.board.Tabs;
                int lastColumn = Tabs.GetUpperBound(0);
                int lastRow = Tabs.GetUpperBound(1);
                for (int I = Tabs.GetLowerBound(0); I <= lastColumn; I++)
                {
                    for (int J = Tabs.GetLowerBound(1); J <= lastRow; J++)
                    {
                        BoardTab _BoardTab = Tabs[I, J];
                        if (_BoardTab.TokenSpecial >= 0)
                            _BoardTab.transform.Find("SpriteSpecialToken").gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                    }
                }

                PanelHelpCoin.gameObject.SetActive(true);
            }
            else if (Main.main.Player.SaveData.Level == 4)
            {
                // The level 4 upgrade hint and score hint are separate ifs, not an else-if chain.
                // Both store the moved element's parent in OldParent and restore from it in their
                // onComplete.
                if (CheckNeedShowHelp(1, new string[] { "help_upgrade" }, 0, 0, delegate
                {
                    //Fim da explicação
                    this.ArrowHelp.transform.DOScale(new Vector3(0, 0, 1f), 0.5f).OnComplete(delegate {
                        this.ArrowHelp.transform.SetParent(this.formHelp.transform);
                        this.ArrowHelp.gameObject.SetActive(false);
                    });
                    btUpgradePowerUp1.SetParent(OldParent);
                }))
                {
                    OldParent = btUpgradePowerUp1.transform.parent;
                    // Moving the button to CanvasFront as the last sibling draws it above the
                    // other UI in that canvas while the hint is open. The arrow is placed 150
                    // units to its left, in world units.
                    btUpgradePowerUp1.SetParent(CanvasFront);
                    btUpgradePowerUp1.SetAsLastSibling();
                    this.ArrowHelp.transform.SetParent(CanvasFront.transform);
                    this.ArrowHelp.transform.position = new Vector3(btUpgradePowerUp1.transform.position.x - 150, btUpgradePowerUp1.transform.position.y, -1);
                    this.ArrowHelp.Offset = new Vector2(50, 0);
                    this.ArrowHelp.transform.localScale = new Vector3(0, 0, 1); 
                    this.ArrowHelp.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 1f);
                    this.ArrowHelp.gameObject.SetActive(true);
                }
                // The score hint waits until LevelScore reports the first star ready. PanelScore
                // is brought to the front the same way as the upgrade button.
                if (LevelScore.instance.Star1Ready && CheckNeedShowHelp(1, new string[] { "help_score" }, 0, 0, delegate
                {
                    //Fim da explicação
                    this.ArrowHelp.transform.DOScale(new Vector3(0, 0, 1f), 0.5f).OnComplete(delegate {
                        this.ArrowHelp.transform.SetParent(this.formHelp.transform);
                        this.ArrowHelp.gameObject.SetActive(false);
                    });
                    PanelScore.SetParent(OldParent);
                }))
                {
                    OldParent = PanelScore.transform.parent;
                    PanelScore.SetParent(CanvasFront);
                    PanelScore.SetAsLastSibling();
                    this.ArrowHelp.transform.SetParent(PanelScore.transform);
                    this.ArrowHelp.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, 0, -1);
                    this.ArrowHelp.Offset = new Vector2(50, 0);
                    this.ArrowHelp.transform.localScale = new Vector3(0, 0, 1);
                    this.ArrowHelp.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 1f);
                    this.ArrowHelp.GetComponent<RectTransform>().SetAsLastSibling();
                    this.ArrowHelp.gameObject.SetActive(true);
                }
            }
            else if (Main.main.Player.SaveData.Level == 6)
            {
                // Only tokens whose PresoPattern is exactly "chain" are highlighted.
                if (CheckNeedShowHelp(1, new string[] { "help_chain" }, 0f, 160, delegate
                {
                    //Fim da explicação
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.PresoPattern == "chain")
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("Board");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("Board");
                        }
                    }
                }))
                {
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.PresoPattern == "chain")
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                        }
                    }
                }
            }
            else if (Main.main.Player.SaveData.Level == 9)
            {
                // Highlights Stone tokens for the level 9 hint, using the same layer swap and
                // restore as the other token hints.
                if (CheckNeedShowHelp(1, new string[] { "help_stone" }, 0f, 160, delegate
                {
                    //Fim da explicação
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Stone)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("Board");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("Board");
                        }
                    }
                }))
                {
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Stone)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                        }
                    }
                }
            }
            else if (Main.main.Player.SaveData.Level == 18)
            {
                // From here on, the hints pass the active hero instead of 1 as the character shown
                // in formHelp.
                if (CheckNeedShowHelp(Main.main.Player.SaveData.ActiveHero, new string[] { "help_thing" }, 0, 40, delegate
                {
                    //Fim da explicação
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Thing)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("Board");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("Board");
                        }
                    }
                }))
                {
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Thing)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                        }
                    }
                }
            }
            else if (Main.main.Player.SaveData.Level == 14)
            {
                // Highlights Lava tokens for the level 14 hint and turns on the board's swap-hint
                // mode.
                if (CheckNeedShowHelp(Main.main.Player.SaveData.ActiveHero, new string[] { "help_lava" }, 0, 40, delegate
                {
                    //Fim da explicação
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Lava)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("Board");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("Board");
                        }
                    }
                }))
                {
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Lava)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                        }

                        Board.board.ShowingHelpSwapMode = true;
                        Board.board.MostrandoHintVeioLoading = true;
                        Board.board.ShowHint();
                    }
                }
            }
            else if (Main.main.Player.SaveData.Level == 30)
            {
                // Highlights Ice tokens, then starts the board's swap-hint display once after the
                // loop.
                if (CheckNeedShowHelp(Main.main.Player.SaveData.ActiveHero, new string[] { "help_ice" }, 0, 140, delegate
                {
                    //Fim da explicação
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Ice)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("Board");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("Board");
                        }
                    }
                }))
                {
                    for (int I = 0; I < Board.board.TokenList.Count; I++)
                    {
                        Token Token = Board.board.TokenList[I];
                        if (Token.Info.TipoToken == TipoToken.Ice)
                        {
                            Token.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                            foreach (Transform T in Token.transform.GetComponentsInChildren<Transform>())
                                T.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
                        }
                    }

                    Board.board.ShowingHelpSwapMode = true;
                    Board.board.MostrandoHintVeioLoading = true;
                    Board.board.ShowHint();
                }
            }
        }
    }

    /// <summary>
    /// Uses the same gate as CheckHelp, apart from ShowHelp. The else-if chain has empty bodies, so
    /// it only keeps the checks in order and stops at the first unlock. At most one power-up
    /// unlocks per call, and only on levels 3, 8, 16 and 26.
    /// </summary>
    public void CheckUnlockPower()
    {
        if(Board.board.Status == BoardStatus.bsPlaying && Dialogs.Modals.Count == 0 && PlayingTickCount > 1 && LastHelpTickCount > 2)
        {
            if (CheckNeedUnlock(3, LevelPowerUps.Sword, "help_sword", 1)) ;
            else if (CheckNeedUnlock(8, LevelPowerUps.Mace, "help_mace", 1)) ;
            else if (CheckNeedUnlock(16, LevelPowerUps.Hammer, "help_hammer", Main.main.Player.SaveData.ActiveHero)) ;
            else if (CheckNeedUnlock(26, LevelPowerUps.Staff, "help_staff", Main.main.Player.SaveData.ActiveHero)) ;
        }
    }

    /// <summary>
    /// On the matching level, when the power-up is still locked, it marks it unlocked at level 1
    /// with 1000 tokens, shows and refreshes its bar button, and returns true. The dialog opens
    /// only when help is enabled, but the unlock happens either way. It does not reset
    /// LastHelpTickCount, so a hint can follow in the same tick.
    /// </summary>
    public bool CheckNeedUnlock(int Level, LevelPowerUps PowerUp, string textTag,  int Char)
    {
        if(Main.main.Player.SaveData.Level == Level && !Main.main.Player.GetPowerUpSave(PowerUp).Unlocked)
        {
            Main.main.Player.GetPowerUpSave(PowerUp).Unlocked = true;
            Main.main.Player.GetPowerUpSave(PowerUp).Level = 1;
            Main.main.Player.GetPowerUpSave(PowerUp).Tokens = 1000;
            LevelPowerUpBar.instance.GetPowerUp(PowerUp).gameObject.SetActive(true);
            LevelPowerUpBar.instance.GetPowerUp(PowerUp).ControlLevelUnlock();
            if (Main.main.Player.SaveData.ShowHelp)
                formPowerUpUnlocked.Show(textTag, PowerUp, Char, 0f, 0f);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only Tags[0] is checked and saved, while the whole array goes to formHelp. An empty array
    /// throws IndexOutOfRangeException. The tag is saved before the form opens, so a hint closed
    /// early is not shown again. Resetting LastHelpTickCount keeps the next hint or unlock at least
    /// 2 s away.
    /// </summary>
    public bool CheckNeedShowHelp(int Char, string[] Tags, float X, float Y, System.Action onComplete)
    {
        if (!Main.main.Player.SaveData.Help.Contains(Tags[0]))
        {
            Main.main.Player.SaveData.Help.Add(Tags[0]);            
            this.formHelp.Show(Char, Tags, X, Y, onComplete);
            LastHelpTickCount = 0;

            return true;
        }

        return false;
    }

}
