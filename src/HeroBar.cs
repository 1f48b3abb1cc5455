/*
 * Drives the hero skill gauge and skill button during a level. Awake creates the saved hero prefab
 * under this bar, except on level 1, and Show defers the reveal until the board is playing. Each
 * frame the gauge is recomputed from the board's token total plus the tokens carried over in save
 * data, minus the total at the last skill use, and the button appears once the gauge reaches 1.
 * UseSkill picks its behaviour from the hero object's clone name. Timed skills count down moves in
 * Update until UseCompleted restores normal play, and the carry-over is written back per hero
 * slot.
 */
using PathologicalGames;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using DarkTonic.MasterAudio;

public class HeroBar : MonoBehaviour
{
    public CanvasGroup btSkillGroup;
    public CanvasGroup btSkillGroupUse;    
    public Image btSkillFill;
    public Image btSkillGlow;
    public Button btSkill;
    public RectTransform SkillUse;
    public TextMeshProUGUI SkillDescription;
    public TextMeshProUGUI SkillQtdeLeft;
    [Header("Runtime")]    
    public Hero ActiveHero;
    /// <summary>
    /// This is true while a timed skill runs; it pauses gauge refreshes and turns on the move
    /// countdown in Update.
    /// </summary>
    public bool Using;
    public int QtdeLeft;
    /// <summary>
    /// This is the Sorceress turn budget captured when the skill starts; Update counts QtdeLeft
    /// down from it.
    /// </summary>
    public int QtdeLefOnUse;

    /// <summary>
    /// Awake sets this, so the last bar to awaken is the one other code reaches.
    /// </summary>
    public static HeroBar instance;
    public bool Visible = true;
    public float FillAmount;
    /// <summary>
    /// This is the token total seen at the last gauge refresh, so the fill re-tweens only when
    /// tokens change.
    /// </summary>
    int OldTokensAnim;

    /// <summary>
    /// Show sets this flag and Update consumes it once the board reaches bsPlaying.
    /// </summary>
    bool NeedShow;

    public void Awake()
    {
        instance = this;
        SkillUse.gameObject.SetActive(false);
        Visible = true;
        FillAmount = 0;

        // On level 1 no hero is created and ActiveHero stays null, which is why Update and ShowNow
        // also return early on that level.
        if (Main.main.Player.SaveData.Level == 1)
            return;   

        GameObject heroObject = null;
        // Saved hero ids 1 to 5 map to these prefabs. The resulting clone names, such as
        // Knight(Clone), are the strings that UseSkill, Update and UseCompleted compare against.
        switch (Main.main.Player.SaveData.ActiveHero)
        {
            case 1:
                heroObject = (GameObject)Instantiate(Resources.Load("Characters/Knight"));
                break;
            case 2:
                heroObject = (GameObject)Instantiate(Resources.Load("Characters/Archer"));
                break;
            case 3:
                heroObject = (GameObject)Instantiate(Resources.Load("Characters/Dwarf"));
                break;
            case 4:
                heroObject = (GameObject)Instantiate(Resources.Load("Characters/Sorceress"));
                break;
            case 5:
                heroObject = (GameObject)Instantiate(Resources.Load("Characters/Warrior"));
                break;
            default:
                break;
        }

        FillAmount = 0f;
        btSkillFill.fillAmount = 0f;
        btSkillGlow.gameObject.SetActive(false);
        // The glow alpha loops between its start value and 0.2 indefinitely; FixedUpdate only
        // switches the glow object on or off.
        btSkillGlow.DOFade(0.2f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        heroObject.transform.SetParent(this.transform);
        heroObject.gameObject.SetActive(true);
        ActiveHero = heroObject.GetComponent<Hero>();
    }

    public void Update()
    {
        if (Main.main.Player.SaveData.Level == 1)
            return;        

        if (Main.main.IsCheatEnabled() && Input.GetKeyDown(KeyCode.F))
        {
            Board.board.Statistics.Tokens += 1000;
        }

        if (NeedShow)
        {
            // The reveal is retried every frame until the board is playing.
            if (Board.board.Status != BoardStatus.bsPlaying)
                return;

            // The fill is refreshed before the reveal, so the bar fades in showing current
            // progress.
            UpdateFillAmount();
            ShowNow();
            NeedShow = false;
        }

        // The skill button shrinks away once, when the level reaches bsCompletedWaitFinish;
        // clearing Visible stops this from repeating.
        if (Visible && Board.board.Status == BoardStatus.bsCompletedWaitFinish)
        {
            Visible = false;
            btSkill.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
        }

        // No refresh happens while a timed skill runs. UseCompleted later rebases
        // LastTokensUnlocked to the current total, so tokens gathered during the skill do not
        // count toward the next fill.
        if (Board.board.Statistics.Tokens != OldTokensAnim && !Using)
        {
            UpdateFillAmount();
        }
        // The ready sound plays only on the frame the button goes from hidden to shown, and not
        // before the first move.
        if (!btSkill.gameObject.activeSelf && btSkillFill.fillAmount >= 1f && Board.board.Statistics.Movements > 0)
        {            
            MasterAudio.PlaySound("sfx-skill-ready");
        }
        // Visibility follows the tweened fill rather than FillAmount, so the button appears when
        // the 0.5 s animation reaches 1.
        btSkill.gameObject.SetActive(btSkillFill.fillAmount >= 1f);

        if (Using)
        {
            // The label shows the value from the previous frame, because QtdeLeft is recomputed
            // just below.
            SkillQtdeLeft.text = QtdeLeft.ToString();
            if (ActiveHero.name == "Warrior(Clone)")
            {
                // The Warrior gets 6 moves. For example, if the skill was used at move 20,
                // QtdeLeft is 3 at move 23 and 0 at move 26, which ends moves without a match.
                QtdeLeft = 6 - (Board.board.Statistics.Movements - ActiveHero.LastMoveUnlocked);
                if (QtdeLeft <= 0)
                {
                    Board.board.CanMoveWithoutMatch = false;
                    UseCompleted();
                }
            }
            if (ActiveHero.name == "Dwarf(Clone)")
            {
                // The Dwarf's extra token reward lasts 10 moves, counted the same way from
                // LastMoveUnlocked.
                QtdeLeft = 10 - (Board.board.Statistics.Movements - ActiveHero.LastMoveUnlocked);
                if (QtdeLeft <= 0)
                {
                    Board.board.ExtraTokenReward = false;
                    UseCompleted();
                }
            }
            if (ActiveHero.name == "Sorceress(Clone)")
            {
                // The Sorceress budget is QtdeLefOnUse, which can be below 6 when few moves are
                // left.
                QtdeLeft = QtdeLefOnUse - (Board.board.Statistics.Movements - ActiveHero.LastMoveUnlocked);
                if (QtdeLeft <= 0)
                {
                    Board.board.ChainMode = false;
                    UseCompleted();
                }
            }
        }
    }

    private void UpdateFillAmount()
    {
        OldTokensAnim = Board.board.Statistics.Tokens;       
        // The fill is (board tokens + saved carry-over - LastTokensUnlocked) / MovesToFill. For
        // example, 12 tokens this level, 9 carried over, a skill last fired at 0 and MovesToFill
        // 30 give 21/30 = 0.7. The -10000 set in ShowNow pushes the result far above 1, so the
        // skill is ready at once.
        FillAmount = (float)(Board.board.Statistics.Tokens + SavedUnLockPowerUp() - ActiveHero.LastTokensUnlocked) / ActiveHero.MovesToFill;

        DOTween.Kill(btSkillFill);
        // The displayed fill eases toward the target over 0.5 s; the button and the glow read this
        // displayed value, not FillAmount.
        DOTween.To(() => btSkillFill.fillAmount, x => btSkillFill.fillAmount = x, FillAmount, 0.5f)
            .SetEase(Ease.OutSine).SetTarget(btSkillFill);      
    }

    /// <summary>
    /// Returns the token carry-over saved for the active hero slot, or 0 for any id outside 1 to 5.
    /// </summary>
    private int SavedUnLockPowerUp()
    {
        switch (Main.main.Player.SaveData.ActiveHero)
        {
            case 1:
                return Main.main.Player.SaveData.TokensUnlockPowerUpHero1;
            case 2:
                return Main.main.Player.SaveData.TokensUnlockPowerUpHero2;
            case 3:
                return Main.main.Player.SaveData.TokensUnlockPowerUpHero3;
            case 4:
                return Main.main.Player.SaveData.TokensUnlockPowerUpHero4;
            case 5:
                return Main.main.Player.SaveData.TokensUnlockPowerUpHero5;
            default:
                break;
        }

        return 0;
    }

    public void FixedUpdate()
    {
        btSkillGlow.gameObject.SetActive(btSkillFill.fillAmount >= 1f);
        // While the arrow is being aimed, the two markers follow the focused token's row: Arrow1
        // sits on Tabs[0, row] and Arrow2 on Tabs[0, row - 1].
        if (Board.board != null && Board.board.UsingArrow)
        {
            if (Board.board.TokenMouseOver != null)
            {
                BoardTab slot = Board.board.Tabs[0, LevelPowerUpBar.instance.TokenEmFoco.AnexadoEm.Linha];
                if (slot)
                {
                    Board.board.Arrow1.gameObject.SetActive(true);
                    Board.board.Arrow1.transform.position = slot.transform.position;
                }
                // Row 0 has no row above it, so Arrow2 is hidden there.
                if (LevelPowerUpBar.instance.TokenEmFoco.AnexadoEm.Linha > 0)
                {
                    BoardTab Slot2 = Board.board.Tabs[0, LevelPowerUpBar.instance.TokenEmFoco.AnexadoEm.Linha - 1];
                    if (Slot2)
                    {
                        Board.board.Arrow2.gameObject.SetActive(true);
                        Board.board.Arrow2.transform.position = Slot2.transform.position;
                    }
                }
                else
                {
                    Board.board.Arrow2.gameObject.SetActive(false);
                }
            }
            else
            {
                // With no token under the pointer, both markers are hidden.
                Board.board.Arrow1.gameObject.SetActive(false);
                Board.board.Arrow2.gameObject.SetActive(false);
            }
        }
    }

    public void Show()
    {
        // This only flags the reveal; Update carries it out once the board is playing.
        NeedShow = true;
    }

    private void ShowNow()
    {
        if (Main.main.Player.SaveData.Level == 1)
            return;

        btSkillGroup.alpha = 0f;
        btSkillGroup.DOFade(1f, 0.5f).SetDelay(1.5f);

        ActiveHero.Show();

        // The first time each hero is shown, its help key is recorded, LastTokensUnlocked is set
        // to -10000 so the gauge fills at once, and the unlock form opens. On later levels the key
        // already exists and nothing here changes.
        switch (Main.main.Player.SaveData.ActiveHero)
        {
            case 1:
                if (!Main.main.Player.SaveData.Help.Contains("help_hero_01"))
                {
                    ActiveHero.LastTokensUnlocked = -10000;
                    Main.main.Player.SaveData.Help.Add("help_hero_01");
                    LevelInterface.instance.FormHeroUnlocked.Show("help_hero_01", 1);
                }
                break;
            case 2:
                if (!Main.main.Player.SaveData.Help.Contains("help_hero_02"))
                {
                    ActiveHero.LastTokensUnlocked = -10000;
                    Main.main.Player.SaveData.Help.Add("help_hero_02");
                    LevelInterface.instance.FormHeroUnlocked.Show("help_hero_02", 2);
                }
                break;
            case 3:
                if (!Main.main.Player.SaveData.Help.Contains("help_hero_03"))
                {
                    ActiveHero.LastTokensUnlocked = -10000;
                    Main.main.Player.SaveData.Help.Add("help_hero_03");
                    LevelInterface.instance.FormHeroUnlocked.Show("help_hero_03", 3);
                }
                break;
            case 4:
                if (!Main.main.Player.SaveData.Help.Contains("help_hero_04"))
                {
                    ActiveHero.LastTokensUnlocked = -10000;
                    Main.main.Player.SaveData.Help.Add("help_hero_04");
                    LevelInterface.instance.FormHeroUnlocked.Show("help_hero_04", 4);
                }
                break;
            case 5:
                if (!Main.main.Player.SaveData.Help.Contains("help_hero_05"))
                {
                    ActiveHero.LastTokensUnlocked = -10000;
                    Main.main.Player.SaveData.Help.Add("help_hero_05");
                    LevelInterface.instance.FormHeroUnlocked.Show("help_hero_05", 5);
                }
                break;
            default:
                break;
        }      

        UpdateFillAmount();
    }

    public void OnDisable()
    {
        // No save is attempted while a loading screen is active.
        if (!LoadingScreen.LoadingNow)
            SaveHeroBarProgress();

        Board.board = null;
    }

    /// <summary>
    /// Each guard returns silently, so the carry-over is written only when the player, board,
    /// statistics and hero all exist.
    /// </summary>
    public void SaveHeroBarProgress()
    {
        if (Main.main.Player == null)
            return;

        if (Board.board == null)
            return;

        if (Board.board.Statistics == null)
            return;

        if (ActiveHero == null)
            return;

        switch (Main.main.Player.SaveData.ActiveHero)
        {
            case 1:
                // The new carry-over is this level's tokens plus the old carry-over minus the
                // total at the last skill use. For example, 15 tokens, 9 carried and a skill last
                // fired at 0 give 24.
                Main.main.Player.SaveData.TokensUnlockPowerUpHero1 = Board.board.Statistics.Tokens + Main.main.Player.SaveData.TokensUnlockPowerUpHero1 - ActiveHero.LastTokensUnlocked;
                break;
            case 2:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero2 = Board.board.Statistics.Tokens + Main.main.Player.SaveData.TokensUnlockPowerUpHero2 - ActiveHero.LastTokensUnlocked;
                break;
            case 3:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero3 = Board.board.Statistics.Tokens + Main.main.Player.SaveData.TokensUnlockPowerUpHero3 - ActiveHero.LastTokensUnlocked;
                break;
            case 4:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero4 = Board.board.Statistics.Tokens + Main.main.Player.SaveData.TokensUnlockPowerUpHero4 - ActiveHero.LastTokensUnlocked;
                break;
            case 5:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero5 = Board.board.Statistics.Tokens + Main.main.Player.SaveData.TokensUnlockPowerUpHero5 - ActiveHero.LastTokensUnlocked;
                break;
            default:
                break;
        }
    }

    public void UseSkill()
    {
        // The button is hidden at once so the skill cannot fire twice; Update shows it again only
        // when the fill is back at 1.
        btSkill.gameObject.SetActive(false);
        if (LevelInterface.instance.FormHeroUnlocked.gameObject.activeSelf)
        {
            LevelInterface.instance.FormHeroUnlocked.Close();
        }   
        // Using the skill spends the saved carry-over for the active slot.
        switch (Main.main.Player.SaveData.ActiveHero)
        {
            case 1:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero1 = 0;
                break;
            case 2:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero2 = 0;
                break;
            case 3:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero3 = 0;
                break;
            case 4:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero4 = 0;
                break;
            case 5:
                Main.main.Player.SaveData.TokensUnlockPowerUpHero5 = 0;
                break;
            default:
                break;
        }
        // Every skill empties the gauge, so the button stays hidden while a timed skill runs.
        ActiveHero.LastTokensUnlocked = Board.board.Statistics.Tokens;
             
        // The Knight fires at once. Rebasing both counters to the current totals makes the next
        // refresh compute (tokens + 0 - tokens) / MovesToFill = 0, and the hero then spawns its
        // power-ups.
        if (ActiveHero.name == "Knight(Clone)")
        {
            ActiveHero.LastMoveUnlocked = Board.board.Statistics.Movements;
            ActiveHero.LastTokensUnlocked = Board.board.Statistics.Tokens;
            ActiveHero.StartCoroutine(ActiveHero.SpawnBonusPowerUps());

            ActiveHero.SpineSkeleton.state.SetAnimation(0, "Win", false);
            ActiveHero.SpineSkeleton.state.AddAnimation(0, "Basic", true, 0f);            

            UpdateFillAmount();
        }

        if (ActiveHero.name == "Archer(Clone)")
        {
            Using = true;
            SkillQtdeLeft.gameObject.SetActive(true);
            // The Archer gets one arrow. Update has no Archer branch, so the arrow mode stays on
            // until UseCompleted is called.
            QtdeLeft = 1;
            SkillUse.gameObject.SetActive(true);
            btSkillGroupUse.DOFade(1f, 0.5f);
            ActiveHero.LastMoveUnlocked = Board.board.Statistics.Movements;
            SkillDescription.text = I2.Loc.LocalizationManager.GetTermTranslation("hero_02_skill_use");

            Board.board.UsingArrow = true;

            ShowSkillQtde();
            UpdateFillAmount();
        }

        if (ActiveHero.name == "Dwarf(Clone)")
        {
            Using = true;
            SkillQtdeLeft.gameObject.SetActive(true);
            QtdeLeft = 10;
            SkillUse.gameObject.SetActive(true);
            btSkillGroupUse.DOFade(1f, 0.5f);
            ActiveHero.LastMoveUnlocked = Board.board.Statistics.Movements;
            SkillDescription.text = I2.Loc.LocalizationManager.GetTermTranslation("hero_03_skill_use");

            Board.board.ExtraTokenReward = true;

            ActiveHero.SpineSkeleton.state.SetAnimation(0, "Win", true);

            ShowSkillQtde();
            UpdateFillAmount();
        }

        if (ActiveHero.name == "Sorceress(Clone)")
        {
            Using = true;
            SkillQtdeLeft.gameObject.SetActive(true);
            // In challenge mode the Sorceress always gets 6 moves. Otherwise the moves left cap
            // it: for example, a limit of 30 at move 27 gives 3.
            QtdeLeft = Main.main.Player.SaveData.GameMode == GameMode.gmChallenge ? 6 : Math.Min(Board.board.Info.MovementsLimit - Board.board.Statistics.Movements, 6);
            QtdeLefOnUse = QtdeLeft;
            SkillUse.gameObject.SetActive(true);
            btSkillGroupUse.DOFade(1f, 0.5f);
            ActiveHero.LastMoveUnlocked = Board.board.Statistics.Movements;
            SkillDescription.text = I2.Loc.LocalizationManager.GetTermTranslation("hero_04_skill_use");

            Board.board.ChainMode = true;

            ActiveHero.SpineSkeleton.state.SetAnimation(0, "Win", true);

            ShowSkillQtde();
            UpdateFillAmount();
        }

        if (ActiveHero.name == "Warrior(Clone)")
        {
            ActiveHero.SpineSkeleton.state.SetAnimation(0, "Win", true);

            Using = true;
            SkillQtdeLeft.gameObject.SetActive(true);
            QtdeLeft = 6;
            SkillUse.gameObject.SetActive(true);
            btSkillGroupUse.DOFade(1f, 0.5f);
            ActiveHero.LastMoveUnlocked = Board.board.Statistics.Movements;
            SkillDescription.text = I2.Loc.LocalizationManager.GetTermTranslation("hero_05_skill_use");

            Board.board.CanMoveWithoutMatch = true;
            ShowSkillQtde();
            UpdateFillAmount();
        }
    }

    private void HideSkillQtde()
    {
        SkillQtdeLeft.transform.parent.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
        MasterAudio.PlaySound("sfx_menu_in");
    }

    private void ShowSkillQtde()
    {
        SkillQtdeLeft.transform.parent.gameObject.SetActive(true);
        SkillQtdeLeft.transform.parent.localScale = Vector3.zero;
        SkillQtdeLeft.transform.parent.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce);
        MasterAudio.PlaySound("sfx_menu_in", 1f, null, 1f);
    }

    /// <summary>
    /// Plays the hero's one-off Win animation, then returns to the looping Basic animation.
    /// </summary>
    public void UseArrow()
    {
        ActiveHero.SpineSkeleton.state.SetAnimation(0, "Win", false);
        ActiveHero.SpineSkeleton.state.AddAnimation(0, "Basic", true, 0f);
    }

    public void UseCompleted()
    {
        Using = false;
        // Rebasing both counters restarts the gauge from zero and starts the move count from now.
        ActiveHero.LastMoveUnlocked = Board.board.Statistics.Movements;
        ActiveHero.LastTokensUnlocked = Board.board.Statistics.Tokens;

        if (ActiveHero.name == "Dwarf(Clone)" || ActiveHero.name == "Warrior(Clone)" || ActiveHero.name == "Sorceress(Clone)")
        {
            ActiveHero.SpineSkeleton.state.SetAnimation(0, "Basic", true);
        }

        // This runs only when the skill panel is up. The counter shrinks away, then the panel
        // fades out after 0.5 s and is switched off, and LastMoveUnlocked is rebased again at that
        // point.
        if (SkillUse.gameObject.activeSelf)
        {
            HideSkillQtde();
            btSkillGroupUse.DOFade(0f, 1f).OnComplete(() =>
            {
                SkillUse.gameObject.SetActive(false);
                ActiveHero.LastMoveUnlocked = Board.board.Statistics.Movements;                
            }).SetDelay(0.5f);
        }
    }
}
