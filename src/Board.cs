/*
 * Drives a match-three board held as a grid of BoardTab cells indexed [column, row], where row
 * numbers grow downward, as the falls in VerificaQuedas show. Setup runs NewBoard to spawn pooled
 * tabs, CreateBorders to choose border and corner flags around invisible cells, and StartBoard to
 * mark spawn tabs and fill the grid. FadeIn and StartGame follow, and StartGame calls TrocaTipo on
 * tokens that begin inside a line of three equal IDs. While playing, FixedUpdate drops tokens and
 * resolves matches, and Update runs idle timers that show hints or trigger a reshuffle when
 * ShowHint finds no move. When the objectives are met, the board waits, turns leftover challenge
 * moves into power-ups, detonates them and opens the completion dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class Board : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDisable. Several methods read through this field instead of
    /// this, so they assume the single live board is this instance.
    /// </summary>
    public static Board board;
    public Camera BoardCamera;
    public Camera CameraBackground;
    public BoardConfiguration Configuration;
    public BoardEditor Editor;
    public bool EditorMode;
    public GameObject Foco;
    /// <summary>
    /// Seconds of unblocked play since the last automatic hint. Update shows a hint and zeroes this
    /// after 10 seconds, but only when ChainMode is off.
    /// </summary>
    public float HintTickCount;
    public BoardInfo Info;
    public float LastRotationTickCount;
    public BoardObjectives Objectives;
    /// <summary>
    /// Set by FezMovimentoValido after each valid move. FixedUpdate runs GrowThings once no
    /// movement has happened for 0.5 seconds and then clears the flag, so each move leads to at
    /// most one growth attempt.
    /// </summary>
    public bool NeedGrowThings;
    public bool GrowThingsCheckFromLeft;
    public BoardStatistics Statistics;
    public Token TokenEmFoco;
    public Token TokenMouseOver;
    public string _Background;
    /// <summary>
    /// Backing field for TokenSelecionado. FixedUpdate clears it through the property when the
    /// selected token can no longer be focused.
    /// </summary>
    private Token _tokenSelecionado;
    public SpriteRenderer Arrow1;
    public SpriteRenderer Arrow2;

    [Header("Editor")]
    public List<Sprite> TokenSprites = new List<Sprite>();

    public float AparecendoSpeed = 8f;
    public float RotationSpeed = 150f;
    public bool SpawnActive = true;
    /// <summary>
    /// isPlaying treats both bsPlaying and bsCompletedWaitFinish as live, so falls and matches keep
    /// running while a finished level winds down.
    /// </summary>
    public BoardStatus Status = BoardStatus.bsShowing;

    [Header("Config")]
    public float BasicTickCount = 4f;

    public float FullTickCount = 7f;
    /// <summary>
    /// Countdown Update uses before a reshuffle. Each no-move check that finds no move takes one
    /// frame's time off it, and it goes back to 0.3 when a shuffle fires or a move is found.
    /// </summary>
    public float WaitUntilShowNoMoreMoves = 0.3f;
    /// <summary>
    /// Awake overwrites this with 10, so both the 4 here and any inspector value are replaced at
    /// startup.
    /// </summary>
    public int SpawnLevelItemMinSpawn = 4;
    public Vector3 currentRotation = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Tokens walked by ShowHint, EstaTudoRealmenteParado, GrowThings and the obstacle methods.
    /// Start empties it, and the methods here only read from it.
    /// </summary>
    public List<Token> TokenList = new List<Token>();
    /// <summary>
    /// Candidates for GrowThings. It is rebuilt from TokenList when it holds no Thing token, and
    /// entries are removed when they stop being Things or fail to grow.
    /// </summary>
    public List<Token> GrowThingsList = new List<Token>();
    public List<Token> TokensSelecionados = new List<Token>();
    public List<Token> ChestList = new List<Token>();
    /// <summary>
    /// Ordered chain of tokens. VerificaArrowChain points each token's arrow at the token that
    /// follows it in this list.
    /// </summary>
    public List<Token> ChainList = new List<Token>();

    [Header("Special Powers")]
    public bool CanMoveDiagonal;

    public bool CanMoveWithoutMatch;
    public bool CanMoveAnyToken;
    public bool ExtraTokenReward;
    public bool ChainMode;

    /// <summary>
    /// LastMovementTickCount counts seconds since its last reset. The bonus coroutine zeroes it and
    /// ExplodePowerUpsFinais sets it to -1, and either one holds back LevelCompleted until the
    /// count climbs past 1 again.
    /// </summary>
    [Header("Runtime")]
    public float LastMovementTickCount;

    /// <summary>
    /// Grows every frame. In this class it is set to 0 when EstaTudoRealmenteParado fails and to -3
    /// by FazShuffle. While it is at or below 0.2, Update keeps CheckNoMoreMoves at zero.
    /// </summary>
    public float ParadoTickCount;
    /// <summary>
    /// Seconds of stillness gathered while play is unblocked. Update runs the no-move check once
    /// this passes 2, then zeroes it.
    /// </summary>
    public float CheckNoMoreMoves;
    /// <summary>
    /// Set for the duration of FazShuffle. Update skips the no-move check while it is true.
    /// </summary>
    private bool FazendoShuffle;
    /// <summary>
    /// Once more than 3 seconds build up here, Update puts Statistics.BonusMultiplier back to 1 and
    /// restarts the count.
    /// </summary>
    public float BonusMultiplierTickCount;
    public float LastChestTickCount;
    public ChestCompleted ChestsAnimating;
    /// <summary>
    /// Ensures the leftover-move conversion starts at most once per board instance. Nothing here
    /// sets it back to false.
    /// </summary>
    private bool GerouPowerUpsLevelCompleted;
    public bool ShowingHelpSwapMode;
    /// <summary>
    /// When true, TemAlgoLivraParaMover accepts only tokens with NasceuViaLoading set, so the
    /// straight-line hint patterns consider only those tokens.
    /// </summary>
    public bool MostrandoHintVeioLoading;
    public bool UsingArrow;
    public Transform cachedTrasnform;
    public Vector3 desiredRotation;
    public float LastSpawnTickCount;
    public GameObject[] taskButtons;
    public Token UltimoTokenChain;

    /// <summary>
    /// Sized TotalColunas by TotalLinhas and replaced by NewBoard. Most methods here index it
    /// directly without null checks, so every cell must hold a tab.
    /// </summary>
    public BoardTab[,] Tabs { get; set; }

    public string Background
    {
        get
        {
            return _Background;
        }
        set
        {
            _Background = value;
        }
    }

    /// <summary>
    /// Every assignment plays the click sound. That includes the null that FixedUpdate assigns when
    /// the selection can no longer be focused.
    /// </summary>
    public Token TokenSelecionado
    {
        get
        {
            return _tokenSelecionado;
        }
        set
        {
            _tokenSelecionado = value;
            MasterAudio.PlaySound("sfx-token-click");
        }
    }

    /// <summary>
    /// Resets per-board data in Awake, which Unity runs before any Start. It creates a new
    /// token-name list and new statistics, caches the transform, and forces SpawnLevelItemMinSpawn
    /// to 10.
    /// </summary>
    public void Awake()
    {
        board = this;
        this.Info.AvailableTokens = new List<string>();
        this.Statistics = new BoardStatistics();
        cachedTrasnform = transform;
        SpawnLevelItemMinSpawn = 10;
    }

    /// <summary>
    /// Only editor mode loads the background here. TokenList is emptied so the board starts with no
    /// tracked tokens.
    /// </summary>
    private void Start()
    {
        if (this.EditorMode) this.LoadBackground();
        TokenList.Clear();
    }

    /// <summary>
    /// DestroyImmediate removes each child at once, so childCount drops inside this loop. Destroy
    /// is deferred to the end of the frame, so with it the count would never fall and the loop
    /// would not end. The prefab path is built from Info.Background, not from this class's
    /// Background property.
    /// </summary>
    public void LoadBackground()
    {
        while (this.CameraBackground.transform.childCount > 0)
        {
            DestroyImmediate(this.CameraBackground.transform.GetChild(0).gameObject);
        }

        var bg = (GameObject)Instantiate(Resources.Load("Prefabs/Backgrounds/bk" + this.Info.Background));
        bg.transform.parent = this.CameraBackground.transform;
        bg.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Runs the per-frame timers. While the cheat is enabled, holding h calls ShowHint on every
    /// frame.
    /// </summary>
    private void Update()
    {
        if (Main.main.IsCheatEnabled() && Input.GetKey("h"))
        {
            this.ShowHint();
        }

        // These two advance on every frame. Other code resets them to mark activity, and the
        // checks below read them as time since that activity.
        LastMovementTickCount += Time.deltaTime;
        board.ParadoTickCount += Time.deltaTime;

        BonusMultiplierTickCount += Time.deltaTime;
        if (BonusMultiplierTickCount > 3)
        {
            Statistics.BonusMultiplier = 1;
            BonusMultiplierTickCount = 0;
        }

        // Chain arrows are refreshed every frame during play, so a change to ChainList shows on
        // the next frame.
        if (board.Status == BoardStatus.bsPlaying)
        {
            VerificaArrowChain();
        }

        // The timers below run in both playing states, but hint time, stillness time and
        // TimePlaying advance only with no modal dialog open and the UI unblocked. Time spent in
        // dialogs therefore does not count.
        if (this.isPlaying())
        {
            LastSpawnTickCount += Time.deltaTime;

            if (this.Status == BoardStatus.bsPlaying && Dialogs.Modals.Count == 0 && Main.main.BlockedUITickCount <= 0)
            {
                this.HintTickCount = this.HintTickCount + Time.deltaTime;
                // If the board moved within the last 0.2 seconds, the no-move timer starts again
                // from zero.
                if (this.ParadoTickCount <= 0.2)
                {
                    this.CheckNoMoreMoves = 0;
                }
                else
                {
                    this.CheckNoMoreMoves += Time.deltaTime;
                }

                Statistics.TimePlaying += Time.deltaTime;
            }

            // Automatic hints are suppressed in ChainMode, and the counter keeps growing
            // meanwhile.
            if (this.HintTickCount > 10 && !board.ChainMode)
            {
                this.ShowHint();
                this.HintTickCount = 0;
            }

            // The no-move check needs more than 2 seconds of stillness, more than 0.5 seconds
            // since ParadoTickCount was reset, no shuffle in progress, more than 5 seconds of
            // play, an unblocked UI and at least 2 seconds since the last movement. Example after
            // FazShuffle: ParadoTickCount starts at -3, so CheckNoMoreMoves is held at 0 for about
            // 3.2 seconds and then needs 2 more, roughly 5.2 seconds in total.
            if (
                this.CheckNoMoreMoves > 2 
                && this.ParadoTickCount > 0.5f 
                && !this.FazendoShuffle 
                && this.Statistics.TimePlaying > 5
                && Main.main.BlockedUITickCount <= 0
                && this.LastMovementTickCount >= 2f
                )
            {
                // If a token is still settling, the check is abandoned and the stillness count
                // restarts, so the next attempt waits again.
                if (!EstaTudoRealmenteParado())
                {
                    this.ParadoTickCount = 0;
                    return;
                }

                // With OnlyCheck set, ShowHint only reports whether some move exists and shows no
                // arrow.
                if (!this.ShowHint(true))
                {
                    // This countdown loses one frame's time per failed check, and each check needs
                    // another 2 seconds of stillness. So several consecutive failed checks are
                    // needed before the shuffle runs.
                    WaitUntilShowNoMoreMoves -= Time.deltaTime;
                    if (WaitUntilShowNoMoreMoves <= 0)
                    {
                        // LevelInterface performs the shuffle. The label grows over 1 second and
                        // stays up. The second tween waits 3 seconds and then shrinks it over 1
                        // second, and the label is hidden when that tween ends.
                        LevelInterface.instance.FazShuffle();
                        LevelInterface.instance.labelNoValidMoves.gameObject.SetActive(true);
                        LevelInterface.instance.labelNoValidMoves.transform.localScale = new Vector3(0f, 0f, 1f);
                        LevelInterface.instance.labelNoValidMoves.transform.DOScale(Vector3.one, 1).SetEase(Ease.OutBack);
                        LevelInterface.instance.labelNoValidMoves.transform.DOScale(new Vector3(0f, 0f, 1f), 1).SetEase(Ease.InBack).SetDelay(3)
                            .OnComplete(() =>
                            {
                                LevelInterface.instance.labelNoValidMoves.gameObject.SetActive(false);
                            });
                        WaitUntilShowNoMoreMoves = 0.3f;
                    }
                }
                else
                {
                    WaitUntilShowNoMoreMoves = 0.3f;
                }

                // Zeroing here means every check, whatever its result, needs another 2 seconds of
                // stillness before the next one.
                this.CheckNoMoreMoves = 0;
            }

            // Completion waits until no chest is animating. Status leaves bsPlaying here, so
            // JustCompletedEvents runs only once.
            if (Objectives.Completed() && Status == BoardStatus.bsPlaying && !ChestsAnimating)
            {
                Status = BoardStatus.bsCompletedWaitFinish;
                JustCompletedEvents();
            }
        }

        // Winding down: power-ups from leftover moves first, then final detonations once movement
        // pauses for 0.5 seconds, then LevelCompleted after a full second of quiet.
        if (Status == BoardStatus.bsCompletedWaitFinish)
        {
            // Only challenge mode with moves left qualifies. The flag is set even when extra moves
            // were bought, so those boards skip the conversion for good.
            if (Main.main.Player.SaveData.GameMode == GameMode.gmChallenge &&
                !GerouPowerUpsLevelCompleted &&
                board.Statistics.Movements < board.Info.MovementsLimit)
            {
                GerouPowerUpsLevelCompleted = true;
                if (!Statistics.BoughtExtraMoves)
                {
                    StartCoroutine(GenerateBonusPowerUpFromRemainingMovesLevelCompleted());
                }
            }

            // This test passes on every frame where the count is at least 0.5, and each pass
            // starts ExplodePowerUpsFinais. Every kill there resets the count to -1, which keeps
            // the next check below 1.
            if (this.LastMovementTickCount >= 0.5f)
            {
                StartCoroutine(ExplodePowerUpsFinais());
            }

            // LevelCompleted moves Status out of bsCompletedWaitFinish, so this branch stops after
            // it runs.
            if (this.LastMovementTickCount >= 1)
            {
                LevelCompleted();
            }
        }
    }

    /// <summary>
    /// On each physics step during play, falls are started before matches are checked, and a
    /// selected token that can no longer be focused is dropped. Statistics.Update runs on every
    /// step, whatever the status.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.isPlaying())
        {
            LastChestTickCount += Time.fixedDeltaTime;
            this.VerificaQuedas();
            this.VerificaCombinadosCom();

            if (this.TokenSelecionado != null && !this.TokenSelecionado.PodeFocar())
            {
                this.TokenSelecionado = null;
            }
        }

        // Growth waits for half a second without movement after a valid move, so it does not
        // happen while tokens are still falling.
        if (this.LastMovementTickCount > 0.5f && NeedGrowThings)
        {
            GrowThings();
            NeedGrowThings = false;
        }

        Statistics.Update();
    }

    /// <summary>
    /// Grows one Thing token per call. The list is rebuilt from TokenList only when none of its
    /// current entries is a Thing.
    /// </summary>
    private void GrowThings()
    {
        var FoundThing = false;
        foreach (var token in GrowThingsList)
        {
            if (token.Info.TipoToken == TipoToken.Thing)
            {
                FoundThing = true;
            }
        }

        if (!FoundThing)
        {
            foreach (Token token in TokenList)
            {
                if (token.Info.TipoToken == TipoToken.Thing)
                {
                    if (!GrowThingsList.Contains(token))
                    {
                        GrowThingsList.Add(token);
                    }

                    FoundThing = true;
                }
            }
        }

        if (FoundThing)
        {
            Token token = null;
            while (GrowThingsList.Count > 0)
            {
                // Random picks remove null and non-Thing entries from the list until a Thing is
                // drawn; with none left, nothing grows.
                while (GrowThingsList.Count > 0 && (token == null || token.Info.TipoToken != TipoToken.Thing))
                {
                    var index = UnityEngine.Random.Range(0, GrowThingsList.Count);
                    token = GrowThingsList[index];
                    if (token == null || token.Info.TipoToken != TipoToken.Thing)
                    {
                        GrowThingsList.RemoveAt(index);
                    }
                }
                if (token == null || token.Info.TipoToken != TipoToken.Thing)
                {
                    return;
                }

                // The first successful GrowBlackThing ends the method, so at most one Thing grows
                // per call. A Thing that cannot grow is removed and another is drawn.
                if (!token.GrowBlackThing())
                {
                    GrowThingsList.Remove(token);
                    token = null;
                }
                else
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// FadeOut sets Status to bsNotCompleted, which overwrites the bsCompleted set just before. The
    /// board then no longer counts as playing, and Update's wind-down branch stops.
    /// </summary>
    private void LevelCompleted()
    {
        Status = BoardStatus.bsCompleted;

        LevelInterface.instance.Hide();
        FadeOut();

        MasterAudio.PlaySound("sfx-frame-show", 1f, null, 0.5f);
        MasterAudio.ChangePlaylistByName("Music", "LevelCompleted", true);
        Dialogs.ShowDialog(
            LevelInterface.instance.formLevelCompleted,
            1.5f,
            ShowDialogEffect.Move);
    }

    /// <summary>
    /// Runs only when Config.SaveLogs is on. The whole log is read into memory, the row from
    /// Statistics.ToExcel is appended, and the file is rewritten. A new file starts with an
    /// eight-column header that ends in CRLF, and WriteLine adds one more line break after the
    /// content.
    /// </summary>
    public void SaveLogIfNecessary()
    {
        if (Main.main.Config.SaveLogs)
        {
            var Path = System.IO.Path.Combine(Main.main.SaveFolder, "log.csv");
            var Conteudo = "";

            if (System.IO.File.Exists(Path))
            {
                var arq = new System.IO.StreamReader(Path);
                Conteudo = arq.ReadToEnd();
                arq.Close();
            }
            else
            {
                Conteudo = String.Format("{0},{1},{2},{3},{4},{5},{6},{7}\r\n"
                    , "Level", "Time", "Movements", "Movements Left", "Score", "Stars", "Coins", "Challenge Mode");
            }

            Conteudo += Statistics.ToExcel();

            var arq2 = new System.IO.StreamWriter(Path);
            arq2.WriteLine(Conteudo);
            arq2.Close();
        }
    }

    /// <summary>
    /// Two passes are used so that no FazCombinacao call runs until every tab has had
    /// CheckCombinadosCom. Only tokens whose CombinandoComTotal exceeds 1 then combine.
    /// </summary>
    public void VerificaCombinadosCom()
    {
        for (int i = 0; i < Info.TotalColunas - 1; i++)
        {
            for (int j = 0; j < Info.TotalLinhas - 1; j++)
            {
                if ((Tabs[i, j] != null))
                {
                    Tabs[i, j].CheckCombinadosCom();
                }
            }
        }

        for (int i = 0; i < Info.TotalColunas - 1; i++)
        {
            for (int j = 0; j < Info.TotalLinhas - 1; j++)
            {
                if ((Tabs[i, j] != null) && (Tabs[i, j].Token != null) && Tabs[i, j].Token.CombinandoComTotal > 1)
                {
                    Tabs[i, j].Token.FazCombinacao();
                }
            }
        }
    }

    /// <summary>
    /// The old array is walked with its own bounds because Info may already hold a new size. Every
    /// old tab and its token go back to the BoardItems pool. Then one tab is spawned per cell,
    /// parented to the board and given its column and row through Init. Objectives are replaced,
    /// which drops earlier progress.
    /// </summary>
    public void NewBoard()
    {
        if (this.Tabs != null)
        {
            var Arr = this.Tabs;
            int upperBoundFirstDimension = Arr.GetUpperBound(0);
            int upperBoundSecondDimension = Arr.GetUpperBound(1);
            for (var i = Arr.GetLowerBound(0); i <= upperBoundFirstDimension; i++)
            {
                for (var j = Arr.GetLowerBound(1); j <= upperBoundSecondDimension; j++)
                {
                    var tab = Arr[i,j];
                    if (tab)
                    {
                        if (tab.Token)
                        {
                            PoolManager.Pools["BoardItems"].Despawn(tab.Token.transform);
                        }

                        PoolManager.Pools["BoardItems"].Despawn(tab.transform);
                    }
                }
            }
        }

        this.Tabs = new BoardTab[Info.TotalColunas, Info.TotalLinhas];
        for (var i = 0; i <= Info.TotalColunas - 1; i++)
        {
            for (var j = 0; j <= Info.TotalLinhas - 1; j++)
            {
                var tab = PoolManager.Pools["BoardItems"].Spawn("Tab").GetComponent<BoardTab>();
                tab.transform.parent = this.transform;
                tab.Init(this, i, j);
                Tabs[i, j] = tab;
            }
        }

        this.Objectives = new BoardObjectives();
    }

    /// <summary>
    /// Spawns a token in each visible, empty tab that is not flagged Emptyatstart, passing false to
    /// SpawnToken.
    /// </summary>
    private void FillWithTokens()
    {
        for (int i = 0; i < Info.TotalColunas - 1; i++)
        {
            for (int j = 0; j < Info.TotalLinhas - 1; j++)
            {
                if (Tabs[i, j].Visible && !Tabs[i, j].TemAlgo() && !Tabs[i, j].Emptyatstart)
                {
                    Tabs[i, j].SpawnToken(false, TipoToken.Token);
                }
            }
        }
    }

    /// <summary>
    /// Returns null both off the grid and for tabs where TemAlgo is false. This lets neighbour
    /// probes near the edges skip their own bounds checks. IgnoraNasceuDoLoading is passed to
    /// TemAlgo unchanged.
    /// </summary>
    public Token BoardTokenInColunaLinha(int col, int row, bool IgnoraNasceuDoLoading = false)
    {
        if ((col >= 0) && (row >= 0) && (col <= Info.TotalColunas - 1) && (row <= Info.TotalLinhas - 1) && Tabs[col, row].TemAlgo(IgnoraNasceuDoLoading))
        {
            return Tabs[col, row].Token;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// False off the grid, on tabs where TemAlgo is false, and when the token's type differs from
    /// _tipo.
    /// </summary>
    public bool CheckTipoTokenInColunaLinha(int col, int row, TipoToken _tipo)
    {
        return (col >= 0)
               && (row >= 0)
               && (col <= Info.TotalColunas - 1)
               && (row <= Info.TotalLinhas - 1)
               && Tabs[col, row].TemAlgo()
               && Tabs[col, row].Token.Info.TipoToken == _tipo;
    }

    /// <summary>
    /// Unlike BoardTokenInColunaLinha, this returns the tab even when it is empty or invisible. It
    /// returns null only off the grid.
    /// </summary>
    public BoardTab BoardTabinColunaLinha(int col, int row)
    {
        if ((col >= 0) && (row >= 0) && (col <= Info.TotalColunas - 1) && (row <= Info.TotalLinhas - 1))
        {
            return Tabs[col, row];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Breaks up lines of three that exist at the start of play. Cells are scanned from
    /// bottom-right to top-left. The outer loop repeats while any pass changed something, up to 100
    /// passes.
    /// </summary>
    public void TrocaRepetidos()
    {
        int Col, Row;
        
        bool EsteFoiTrocado;
        int maxLoop = 100;
        var TrocaNoWhile = true;
        while (TrocaNoWhile && maxLoop > 0)
        {
            maxLoop--;
            TrocaNoWhile = false;
            var con = 0;
            for (Col = Info.TotalColunas - 1; Col >= 0; Col--)
            {
                for (Row = Info.TotalLinhas - 1; Row >= 0; Row--)
                {
                    con = 0;
                    // Only tabs that are visible, not Emptyatstart and hold a token are changed,
                    // and tokens created by loading are left as they are.
                    if (Tabs[Col, Row].Visible && !Tabs[Col, Row].Emptyatstart && Tabs[Col, Row].TemToken() && !Tabs[Col, Row].Token.NasceuViaLoading)
                    {
                        // Each direction tests this token against the next two cells that way. Any
                        // hit calls TrocaTipo, and the same cell is rechecked until it passes all
                        // four tests. Example: equal IDs at (3,2), (4,2) and (5,2) trigger the
                        // rightward test when Col is 3.
                        do
                        {
                            EsteFoiTrocado = false;
                            con++;
                            // More than 50 changes on one cell ends the whole method, not just the
                            // work on this cell.
                            if (con > 50)
                            {
                                Debug.Log("Mais de 1000 troca de tokens! Erro!");
                                return;
                            }

                            Token t2C = BoardTokenInColunaLinha(Col + 1, Row);
                            Token t3C = BoardTokenInColunaLinha(Col + 2, Row);
                            if (TemTokenECombina(Tabs[Col, Row].Token, t2C, t3C))
                            {
                                Tabs[Col, Row].Token.TrocaTipo();
                                TrocaNoWhile = true;
                                EsteFoiTrocado = true;
                            }

                            Token t2R = BoardTokenInColunaLinha(Col, Row + 1);
                            Token t3R = BoardTokenInColunaLinha(Col, Row + 2);
                            if (TemTokenECombina(Tabs[Col, Row].Token, t2R, t3R))
                            {
                                Tabs[Col, Row].Token.TrocaTipo();
                                TrocaNoWhile = true;
                                EsteFoiTrocado = true;
                            }

                            Token t2Vi = BoardTokenInColunaLinha(Col, Row - 1);
                            Token t3Vi = BoardTokenInColunaLinha(Col, Row - 2);
                            if (TemTokenECombina(Tabs[Col, Row].Token, t2Vi, t3Vi))
                            {
                                Tabs[Col, Row].Token.TrocaTipo();
                                TrocaNoWhile = true;
                                EsteFoiTrocado = true;
                            }

                            Token t2E = BoardTokenInColunaLinha(Col - 1, Row);
                            Token t3E = BoardTokenInColunaLinha(Col - 2, Row);
                            if (TemTokenECombina(Tabs[Col, Row].Token, t2E, t3E))
                            {
                                Tabs[Col, Row].Token.TrocaTipo();
                                TrocaNoWhile = true;
                                EsteFoiTrocado = true;
                            }
                        } while (EsteFoiTrocado);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every listed token must exist, token1 and each token must be of plain Token type, and each
    /// must share token1's TokenID. With an empty list the result stays true.
    /// </summary>
    private bool TemTokenECombina(Token token1, params Token[] tokenslist)
    {
        var res = true;
        foreach (Token token in tokenslist)
        {
            res = res &&
                  (
                      token != null &&
                      token1.Info.TipoToken == TipoToken.Token &&
                      token.Info.TipoToken == TipoToken.Token &&
                      token1.TokenID == token.TokenID
                  );
        }

        return res;
    }

    /// <summary>
    /// Off-grid positions count as empty, so a gap at the grid edge is treated like a gap next to
    /// another gap.
    /// </summary>
    private bool EmptyTab(int Acol, int Arow)
    {
        if ((Acol > Info.TotalColunas - 1) || (Arow > Info.TotalLinhas - 1) || (Acol < 0) || (Arow < 0))
        {
            return true;
        }
        else
        {
            return !Tabs[Acol, Arow].Visible;
        }
    }

    /// <summary>
    /// Off-grid positions return false. Otherwise the code is matched against Border1, Border2 or
    /// the name of the tab's own sprite.
    /// </summary>
    private bool TemEstaBorda(string ABorda, int Acol, int Arow)
    {
        if ((Acol > Info.TotalColunas - 1) || (Arow > Info.TotalLinhas - 1) || (Acol < 0) || (Arow < 0))
        {
            return false;
        }
        else
        {
            return (Tabs[Acol, Arow].Border1 == ABorda) || (Tabs[Acol, Arow].TabSprite.sprite.name == ABorda) || (Tabs[Acol, Arow].Border2 == ABorda);
        }
    }

    /// <summary>
    /// Three passes, in order: reset every tab and choose its tile sprite, give invisible tabs
    /// border codes from their neighbours, then set corner flags from the neighbours' codes. The
    /// third pass reads what the second one wrote, so the passes cannot be reordered.
    /// </summary>
    public void CreateBorders()
    {
        string Tile = "tile1";
        // Tile toggles on every cell in row-major order and is not reset per row. The first tile
        // of each row therefore depends on the column count: with 9 columns, row 0 starts on tile2
        // and row 1 on tile1.
        for (var Row = 0; Row <= Info.TotalLinhas - 1; Row++)
        {
            for (var Col = 0; Col <= Info.TotalColunas - 1; Col++)
            {
                if (Tile == "tile1")
                    Tile = "tile2";
                else
                    Tile = "tile1";
                Tabs[Col, Row].Border1 = "";
                Tabs[Col, Row].Border2 = "";

                Tabs[Col, Row].Quina1 = false;
                Tabs[Col, Row].Quina2 = false;
                Tabs[Col, Row].Quina3 = false;
                Tabs[Col, Row].Quina4 = false;

                Tabs[Col, Row].border1Sprite.gameObject.SetActive(false);
                Tabs[Col, Row].border2Sprite.gameObject.SetActive(false);

                // In editor mode invisible tabs show the tab_grid sprite, so they can still be
                // seen and edited.
                Tabs[Col, Row].TabSprite.sprite = this.EditorMode && !Tabs[Col, Row].Visible ? this.getTokenSprite("tab_grid") : this.getTokenSprite(Tile);
                // border2Sprite takes 360 minus the tab's z angle. Example: a tab at 90 degrees
                // gives the sprite 270.
                Tabs[Col, Row].border2Sprite.transform.localEulerAngles = new Vector3(this.Tabs[Col, Row].transform.localEulerAngles.x, this.Tabs[Col, Row].transform.localEulerAngles.y, 360 - this.Tabs[Col, Row].transform.localEulerAngles.z);
            }
        }

        for (int Col = 0; Col <= Info.TotalColunas - 1; Col++)
        {
            for (var Row = 0; Row <= Info.TotalLinhas - 1; Row++)
            {
                // Border codes go only on invisible tabs. Later rules overwrite earlier ones, so
                // the last match sets Border1. Example: left, below and above filled with right
                // empty matches the b12 rule and then the b16 rule, so the tab ends with b16.
                if (Tabs[Col, Row] && EmptyTab(Col, Row))
                {
                    if (!EmptyTab(Col - 1, Row) && !EmptyTab(Col, Row + 1) && EmptyTab(Col + 1, Row)) Tabs[Col, Row].Border1 = "b12";
                    if (EmptyTab(Col - 1, Row) && !EmptyTab(Col, Row + 1) && !EmptyTab(Col + 1, Row)) Tabs[Col, Row].Border1 = "b13";
                    if (!EmptyTab(Col, Row - 1) && !EmptyTab(Col + 1, Row) && EmptyTab(Col, Row + 1)) Tabs[Col, Row].Border1 = "b10";
                    if (!EmptyTab(Col, Row - 1) && !EmptyTab(Col - 1, Row) && EmptyTab(Col, Row + 1)) Tabs[Col, Row].Border1 = "b11";
                    if (!EmptyTab(Col - 1, Row) && !EmptyTab(Col, Row + 1) && !EmptyTab(Col, Row - 1) && EmptyTab(Col + 1, Row)) Tabs[Col, Row].Border1 = "b16";
                    if (!EmptyTab(Col + 1, Row) && !EmptyTab(Col, Row + 1) && !EmptyTab(Col, Row - 1) && EmptyTab(Col - 1, Row)) Tabs[Col, Row].Border1 = "b17";
                    if (!EmptyTab(Col - 1, Row) && !EmptyTab(Col, Row + 1) && !EmptyTab(Col + 1, Row) && EmptyTab(Col, Row - 1)) Tabs[Col, Row].Border1 = "b14";
                    if (!EmptyTab(Col - 1, Row) && !EmptyTab(Col, Row - 1) && !EmptyTab(Col + 1, Row) && EmptyTab(Col, Row + 1)) Tabs[Col, Row].Border1 = "b15";
                    if (!EmptyTab(Col - 1, Row) && !EmptyTab(Col + 1, Row) && !EmptyTab(Col, Row - 1) && !EmptyTab(Col, Row + 1)) Tabs[Col, Row].Border1 = "b9";

                    // Gaps on both sides of one axis use b1 to b4 instead, and Border2 adds the
                    // opposite edge when that side is filled too. Example: left and right empty
                    // with above and below filled gives Border1 b1 and Border2 b2.
                    if (EmptyTab(Col - 1, Row) && EmptyTab(Col + 1, Row) && !EmptyTab(Col, Row - 1))
                    {
                        Tabs[Col, Row].Border1 = "b1";
                        if (!EmptyTab(Col, Row + 1))
                        {
                            Tabs[Col, Row].Border2 = "b2";
                        }
                    }
                    else if (EmptyTab(Col - 1, Row) && EmptyTab(Col + 1, Row) && !EmptyTab(Col, Row + 1))
                    {
                        Tabs[Col, Row].Border1 = "b2";
                        if (!EmptyTab(Col, Row - 1))
                        {
                            Tabs[Col, Row].Border2 = "b1";
                        }
                    }
                    else if (EmptyTab(Col, Row - 1) && EmptyTab(Col, Row + 1) && !EmptyTab(Col - 1, Row))
                    {
                        Tabs[Col, Row].Border1 = "b4";
                        if (!EmptyTab(Col + 1, Row))
                        {
                            Tabs[Col, Row].Border2 = "b3";
                        }
                    }
                    else if (EmptyTab(Col, Row - 1) && EmptyTab(Col, Row + 1) && !EmptyTab(Col + 1, Row))
                    {
                        Tabs[Col, Row].Border1 = "b3";
                        if (!EmptyTab(Col - 1, Row))
                        {
                            Tabs[Col, Row].Border2 = "b4";
                        }
                    }
                }
            }
        }

        // Each corner flag on an invisible tab needs a matching code on one vertical neighbour and
        // one on one horizontal neighbour. Example: Quina1 needs b3, b13, b14 or b17 on the tab
        // below and b2, b13 or b17 on the tab to the right.
        for (int Col = 0; Col <= Info.TotalColunas - 1; Col++)
        {
            for (var Row = 0; Row <= Info.TotalLinhas - 1; Row++)
            {
                if (Tabs[Col, Row].Visible == false)
                {
                    if (TemEstaBorda("b3", Col, Row + 1) || TemEstaBorda("b13", Col, Row + 1) || TemEstaBorda("b14", Col, Row + 1) || TemEstaBorda("b17", Col, Row + 1))
                    {
                        if (TemEstaBorda("b2", Col + 1, Row) || TemEstaBorda("b13", Col + 1, Row) || TemEstaBorda("b17", Col + 1, Row))
                        {
                            Tabs[Col, Row].Quina1 = true;
                        }
                    }

                    if (TemEstaBorda("b4", Col, Row + 1) || TemEstaBorda("b12", Col, Row + 1) || TemEstaBorda("b14", Col, Row + 1) || TemEstaBorda("b17", Col, Row + 1))
                    {
                        if (TemEstaBorda("b2", Col - 1, Row) || TemEstaBorda("b12", Col - 1, Row) || TemEstaBorda("b16", Col - 1, Row))
                        {
                            Tabs[Col, Row].Quina4 = true;
                        }
                    }

                    if (TemEstaBorda("b1", Col - 1, Row) || TemEstaBorda("b11", Col - 1, Row) || TemEstaBorda("b16", Col - 1, Row))
                    {
                        if (TemEstaBorda("b4", Col, Row - 1) || TemEstaBorda("b11", Col, Row - 1) || TemEstaBorda("b15", Col, Row - 1))
                        {
                            Tabs[Col, Row].Quina3 = true;
                        }
                    }

                    if (TemEstaBorda("b1", Col + 1, Row) || TemEstaBorda("b10", Col + 1, Row) || TemEstaBorda("b17", Col + 1, Row))
                    {
                        if (TemEstaBorda("b3", Col, Row - 1) || TemEstaBorda("b10", Col, Row - 1) || TemEstaBorda("b15", Col, Row - 1))
                        {
                            Tabs[Col, Row].Quina2 = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The loops cover columns 1 to TotalColunas-2 and rows 1 to TotalLinhas-2, so tabs on the
    /// outer ring keep whatever Spawn value they already had.
    /// </summary>
    private void CreateSpawn()
    {
        bool jaNoSpawn;
        for (var col = 1; col < Info.TotalColunas - 1; col++)
        {
            for (var row = 1; row < Info.TotalLinhas - 1; row++)
            {
                Tabs[col,row].Spawn = false;
            }
        }
        
        for (var col = 1; col < Info.TotalColunas - 1; col++)
        {
            jaNoSpawn = false;
            for (var row = 1; row < Info.TotalLinhas - 1; row++)
            {
                // The first visible tab from the top ends the search even when NoSpawn stops it
                // from becoming a spawn, so that column gets no spawn tab.
                if (!jaNoSpawn)
                {
                    if (Tabs[col, row].Visible)
                    {
                        if (!Tabs[col, row].NoSpawn)
                        {
                            Tabs[col, row].Spawn = true;
                        }

                        jaNoSpawn = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// All four conditions must hold. Any exception is caught and logged with the coordinates, and
    /// the result stays false.
    /// </summary>
    private bool TemObjetoPodeCair(int AColuna, int ALinha)
    {
        bool result = false;
        try
        {
            if ((AColuna <= Info.TotalColunas - 1) && (ALinha <= Info.TotalLinhas - 1) && Tabs[AColuna, ALinha] != null)
            {
                BoardTab tab = Tabs[AColuna, ALinha];
                result = tab.Visible;
                result = result && tab.TemAlgo();
                result = result && tab.Token.PodeCair();
                result = result && tab.Token.Info.PodeCair;
            }
        }
        catch
        {
            Debug.Log(AColuna + " - " + ALinha);
        }

        return result;
    }

    /// <summary>
    /// Phase one moves tokens straight down and phase two slides them diagonally. Each phase
    /// repeats full scans, rows from the top and columns from the right, until a scan moves
    /// nothing. Straight falls are therefore all issued before any diagonal slide is considered.
    /// </summary>
    private void VerificaQuedas()
    {
        int a, b;
        var mudou = true;
        while (mudou)
        {
            mudou = false;
            a = 0;
            while (a <= Info.TotalLinhas - 3)
            {
                b = Info.TotalColunas - 1;
                while (b > 0)
                {
                    // A chest may skip one to four invisible tabs directly below it and land on
                    // the first tab past them that PodeCairAqui accepts. Example: with a+1 and a+2
                    // invisible and a+3 accepting, it drops to a+3. Every other falling token
                    // moves only into the tab at a+1.
                    if (TemObjetoPodeCair(b, a))
                    {
                        //2 nivel de baixo -> chest -> n tem sprite nos dois -> tem sprite na segunda abaixo -> soa o chest
                        if (Tabs[b, a].Token.Info.TipoToken == TipoToken.Chest
                            && BoardTabinColunaLinha(b, a + 1) != null && !BoardTabinColunaLinha(b, a + 1).Visible
                            && BoardTabinColunaLinha(b, a + 2) != null && !BoardTabinColunaLinha(b, a + 2).Visible
                            && BoardTabinColunaLinha(b, a + 3) != null && !BoardTabinColunaLinha(b, a + 3).Visible
                            && BoardTabinColunaLinha(b, a + 4) != null && !BoardTabinColunaLinha(b, a + 4).Visible
                            && BoardTabinColunaLinha(b, a + 5) != null && Tabs[b, a + 5].PodeCairAqui())
                        {
                            DerrubaObjeto(Tabs[b, a].Token, b, a + 5);
                            mudou = true;
                            // break leaves the column scan, and mudou makes the outer loop rescan
                            // from the top.
                            break;
                        }
                        else if (Tabs[b, a].Token.Info.TipoToken == TipoToken.Chest
                                 && BoardTabinColunaLinha(b, a + 1) != null && !BoardTabinColunaLinha(b, a + 1).Visible
                                 && BoardTabinColunaLinha(b, a + 2) != null && !BoardTabinColunaLinha(b, a + 2).Visible
                                 && BoardTabinColunaLinha(b, a + 3) != null && !BoardTabinColunaLinha(b, a + 3).Visible
                                 && BoardTabinColunaLinha(b, a + 4) != null && Tabs[b, a + 4].PodeCairAqui())
                        {
                            DerrubaObjeto(Tabs[b, a].Token, b, a + 4);
                            mudou = true;
                            break;
                        }
                        else if (Tabs[b, a].Token.Info.TipoToken == TipoToken.Chest
                                 && BoardTabinColunaLinha(b, a + 1) != null && !BoardTabinColunaLinha(b, a + 1).Visible
                                 && BoardTabinColunaLinha(b, a + 2) != null && !BoardTabinColunaLinha(b, a + 2).Visible
                                 && BoardTabinColunaLinha(b, a + 3) != null && Tabs[b, a + 3].PodeCairAqui())
                        {
                            DerrubaObjeto(Tabs[b, a].Token, b, a + 3);
                            mudou = true;
                            break;
                        }
                        else if (Tabs[b, a].Token.Info.TipoToken == TipoToken.Chest
                                 && BoardTabinColunaLinha(b, a + 1) != null && !BoardTabinColunaLinha(b, a + 1).Visible
                                 && BoardTabinColunaLinha(b, a + 2) != null && Tabs[b, a + 2].PodeCairAqui())
                        {
                            DerrubaObjeto(Tabs[b, a].Token, b, a + 2);
                            mudou = true;
                            break;
                        }
                        else
                        {
                            for (var c = a + 1; c <= a + 1; c++)
                            {
                                if (Tabs[b, c].PodeCairAqui())
                                {
                                    DerrubaObjeto(Tabs[b, a].Token, b, a + 1);
                                    mudou = true;
                                    break;
                                }
                                else if (Tabs[b, c].Visible && !Tabs[b, c].TemObjectoPodePular())
                                {
                                    break;
                                }
                            }
                        }
                    }

                    b--;
                }

                a++;
            }
        }

        // Diagonal phase. It runs only after straight falls have stopped producing moves.
        mudou = true;
        while (mudou)
        {
            mudou = false;
            a = 0;
            while (a <= Info.TotalLinhas - 3)
            {
                b = Info.TotalColunas - 1;
                while (b > 0)
                {
                    // A token slides only when TemAlgoPodeCairDeCima is false for its tab, meaning
                    // no movable token or spawn above would come down into the empty tab over it.
                    // Down-left is tried first, and a slide there skips the down-right check.
                    if (TemObjetoPodeCair(b, a) && !TemAlgoPodeCairDeCima(b, a))
                    {
                        if (Tabs[b - 1, a + 1].PodeCairAqui() && Tabs[b - 1, a + 1].PodeReceberEscorrendoLaterais())
                        {
                            if (!Tabs[b, a].Token || Tabs[b, a].Token.NaPosicaoAnexado())
                            {
                                DerrubaObjeto(Tabs[b, a].Token, b - 1, a + 1);
                                mudou = true;
                                break;
                            }
                        }

                        if (Tabs[b + 1, a + 1].PodeCairAqui() && Tabs[b + 1, a + 1].PodeReceberEscorrendoLaterais())
                        {
                            if (!Tabs[b, a].Token || Tabs[b, a].Token.NaPosicaoAnexado())
                            {
                                DerrubaObjeto(Tabs[b, a].Token, b + 1, a + 1);
                                mudou = true;
                                break;
                            }
                        }
                    }

                    b--;
                }

                a++;
            }
        }
    }

    /// <summary>
    /// True when the tab just above is visible and empty and the column above it leads to a movable
    /// token, a spawn tab or row 0. A missing or invisible tab, or a token that cannot fall, is
    /// trapped or is blocked, makes it false. Example: linha 1 with row 0 visible and empty returns
    /// true without looping.
    /// </summary>
    private bool TemAlgoPodeCairDeCima(int coluna, int linha)
    {
        BoardTab tab = null;
        tab = BoardTabinColunaLinha(coluna, linha - 1);
        if (!tab || !tab.Visible || tab.Token != null)
        {
            return false;
        }

        for (int row = linha - 1; row >= 1; row--)
        {
            tab = BoardTabinColunaLinha(coluna, row);
            if (!tab)
            {
                return false;
            }

            if (!tab.Visible)
            {
                return false;
            }

            if (tab.Token)
            {
                if (!tab.Token.Info.PodeCair || tab.Token.PresoPattern != "" || tab.Token.Blocked)
                {
                    return false;
                }
            }

            if (tab.Token)
            {
                return true;
            }

            if (tab.Spawn)
            {
                return true;
            }
        }

        return true;
    }

    /// <summary>
    /// Null tokens are ignored, so callers can pass a tab's Token directly.
    /// </summary>
    private void DerrubaObjeto(Token AToken, int Col, int Row)
    {
        if ((AToken != null))
        {
            AToken.Derruba(Col, Row);
        }
    }

    private bool TemObjetoPodeEscorrerLaterais(int AColuna, int ALinha)
    {
        return TemObjetoPodeCair(AColuna, ALinha);
    }

    /// <summary>
    /// True once currentRotation.z matches desiredRotation.z within Mathf.Approximately tolerance.
    /// </summary>
    public bool PodeRotacionar()
    {
        return Mathf.Approximately(desiredRotation.z, currentRotation.z);
    }

    public bool isPlaying()
    {
        return this.Status == BoardStatus.bsPlaying || this.Status == BoardStatus.bsCompletedWaitFinish;
    }

    /// <summary>
    /// Collects every token that can fall, shuffles the list and drops a leading share that keeps
    /// its place. The rest are swapped in random pairs. The timers are pushed negative so the
    /// no-move check waits after a shuffle.
    /// </summary>
    public void FazShuffle(float PorcentagemTokensToRemove)
    {
        FazendoShuffle = true;

        List<Token> TokensPChacoalhar = new List<Token>();
        Statistics.Shuffle++;
        CheckNoMoreMoves = -5;
        ParadoTickCount = -3;

        for (var col = Info.TotalColunas - 1; col >= 0; col--)
        {
            for (var row = Info.TotalLinhas - 1; row >= 0; row--)
            {
                if (Tabs[col, row].TemAlgo() && Tabs[col, row].Token.PodeCair())
                {
                    TokensPChacoalhar.Add(Tabs[col, row].Token);
                }
            }
        }

        GameUtils.Shuffle(TokensPChacoalhar);
        // Example: 10 tokens with 0.25 removes the first 2, because the count is truncated from
        // 2.5, and those 2 are not swapped. The other 8 form 4 pairs.
        TokensPChacoalhar.RemoveRange(0, (int)(TokensPChacoalhar.Count * PorcentagemTokensToRemove));
        // Pairs are drawn until at most one token remains. Drawing the same token twice just
        // retries, and an odd token left at the end keeps its place.
        while (TokensPChacoalhar.Count > 1)
        {
            var TokenAux1 = TokensPChacoalhar[UnityEngine.Random.Range(0, TokensPChacoalhar.Count)];
            var TokenAux2 = TokensPChacoalhar[UnityEngine.Random.Range(0, TokensPChacoalhar.Count)];
            if (TokenAux1 != TokenAux2)
            {
                TokensPChacoalhar.Remove(TokenAux1);
                TokensPChacoalhar.Remove(TokenAux2);
                TokenAux1.FazShuffleCom(TokenAux2);
            }
        }

        FazendoShuffle = false;
    }

    /// <summary>
    /// Tries fixed move patterns for each focusable token and stops at the first that works. Each
    /// pattern names a neighbour tk could swap with and asks CombinaCom whether tk matches the two
    /// tokens that would sit beside it after the swap. Left has four patterns, and right, up and
    /// down have three each.
    /// </summary>
    public bool ShowHint(bool OnlyCheck = false)
    {
        foreach (var tk in board.TokenList)
        {
            if (tk == null)
            {
                continue;
            }

            if (!tk.PodeFocar())
            {
                continue;
            }

            // Straight-line pattern: the token at column+1 must be free to move, and the two
            // beyond it, at column+2 and column+3, must match tk. Example: tk at (2,4) with
            // matches at (4,4) and (5,4) points right.
            if (
                TemAlgoLivraParaMover(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha))
                && tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 2, tk.AnexadoEm.Linha), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 3, tk.AnexadoEm.Linha)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 2)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 1)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha - 2)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tk.transform.position);
                }

                return true;
            }
            else if (
                TemAlgoLivraParaMover(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha))
                && tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 2, tk.AnexadoEm.Linha), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 3, tk.AnexadoEm.Linha)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 2)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha - 2)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 1)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha - 1) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha - 1).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 2, tk.AnexadoEm.Linha - 1)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha - 1) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha - 1).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha - 1)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha - 1) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha - 1).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 2, tk.AnexadoEm.Linha - 1)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 2, tk.AnexadoEm.Linha + 1)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 1)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 2, tk.AnexadoEm.Linha + 1)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tk.transform.position);
                }

                return true;
            }
            else if (BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1) && BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1).PodeFocar() &&
                     tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 2), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 3)))
            {
                if (!OnlyCheck)
                {
                    LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tk.transform.position);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The token must exist, have Info.PodeCair set and an empty PresoPattern. While
    /// MostrandoHintVeioLoading is set, it must also have NasceuViaLoading.
    /// </summary>
    private bool TemAlgoLivraParaMover(Token token)
    {
        return token
               && token.Info.PodeCair
               && token.PresoPattern == ""
               && (!MostrandoHintVeioLoading || token.NasceuViaLoading);
    }

    /// <summary>
    /// Only tabs that are visible or carry a border or corner fade in. Each waits a delay equal to
    /// its distance from (1,7) divided by 10. Example: the tab at (4,3) is 5 away, so it starts
    /// after 0.5.
    /// </summary>
    public void FadeIn()
    {
        MasterAudio.PlaySound("sfx-board-show");
        BoardCamera.enabled = true;
        var Arr = this.Tabs;
        int upperBoundFirstDimension = Arr.GetUpperBound(0);
        int upperBoundSecondDimension = Arr.GetUpperBound(1);
        for (var i = Arr.GetLowerBound(0); i <= upperBoundFirstDimension; i++)
        {
            for (var j = Arr.GetLowerBound(1); j <= upperBoundSecondDimension; j++)
            {
                var tab = Arr[i,j];
                if (tab.Visible ||
                    tab.Border1 != "" ||
                    tab.Border2 != "" ||
                    tab.Quina1 ||
                    tab.Quina2 ||
                    tab.Quina3 ||
                    tab.Quina4)
                {
                    tab.FadeIn((Vector2.Distance(
                         new Vector2(tab.Coluna, tab.Linha),
                         new Vector2(1, 7)
                        ) / 10f));
                }
            }
        }
    }

    /// <summary>
    /// Setting bsNotCompleted first makes isPlaying false, so falls and matches stop before the
    /// tabs fade. The delay uses the distance from (TotalColunas, 7) divided by 10, so tabs nearest
    /// that point start first.
    /// </summary>
    public void FadeOut()
    {
        Status = BoardStatus.bsNotCompleted;

        var Arr = this.Tabs;
        var upperBoundFirstDimension = Arr.GetUpperBound(0);
        var upperBoundSecondDimension = Arr.GetUpperBound(1);
        for (var i = Arr.GetLowerBound(0); i <= upperBoundFirstDimension; i++)
        {
            for (var j = Arr.GetLowerBound(1); j <= upperBoundSecondDimension; j++)
            {
                var tab = Arr[i, j];
                if (tab.Visible ||
                    tab.Border1 != "" ||
                    tab.Border2 != "" ||
                    tab.Quina1 ||
                    tab.Quina2 ||
                    tab.Quina3 ||
                    tab.Quina4)
                {
                    tab.FadeOut(
                        (Vector2.Distance(
                            new Vector2(tab.Coluna, tab.Linha),
                            new Vector2(Info.TotalColunas, 7)
                            ) / 10f));
                }
            }
        }
    }

    /// <summary>
    /// TrocaRepetidos runs twice so the board is rechecked after the first run's type changes,
    /// including when the first run returned early after 50 changes on one cell.
    /// </summary>
    public void StartGame()
    {
        Status = BoardStatus.bsPlaying;
        MasterAudio.PlaySound("sfx_menu_in");

        this.TrocaRepetidos();
        this.TrocaRepetidos();

        LevelInterface.instance.Show();
    }

    /// <summary>
    /// Marks the spawn tabs and then fills the grid. Tabs must already exist from NewBoard.
    /// </summary>
    public void StartBoard()
    {
        Statistics.Update();
        this.CreateSpawn();

        this.FillWithTokens();
    }

    /// <summary>
    /// Ends the level at once and gives one of each level item for the current level that is still
    /// short of its quantity.
    /// </summary>
    public void Skip()
    {
        Status = BoardStatus.bsCompletedWaitFinish;
        JustCompletedEvents();
        foreach (var levelItem in Main.main.Player.SaveData.LevelItems)
        {
            if (levelItem.Level == Main.main.Player.SaveData.Level && levelItem.QtdeFound < levelItem.Qtde)
            {
                levelItem.QtdeFound++;
                Main.main.Player.LevelItemFound(levelItem.ItemName);
            }
        }
    }

    public Token RandomToken()
    {
        return Token.RandomToken();
    }

    /// <summary>
    /// Always true in relaxed mode. Otherwise it is true while Movements is below MovementsLimit.
    /// </summary>
    public bool HaveMovementsAvailable()
    {
        return Main.main.Player.SaveData.GameMode == GameMode.gmRelaxed || (board.Info.MovementsLimit - board.Statistics.Movements > 0);
    }

    /// <summary>
    /// Counts the move and asks FixedUpdate for one growth step once the board is quiet.
    /// </summary>
    public void FezMovimentoValido()
    {
        NeedGrowThings = true;
        Statistics.Movements++;
    }

    /// <summary>
    /// The result is false as soon as one token has Info.PodeCair set, an empty PresoPattern, is
    /// not a chest, and returns false from PodeCair(). Chests and trapped tokens never block the
    /// result.
    /// </summary>
    public bool EstaTudoRealmenteParado()
    {
        var isStop = true;
        for (var i = board.TokenList.Count - 1; i >= 0; i--)
        {
            Token tk = board.TokenList[i];
            if (tk.Info.PodeCair &&
                tk.PresoPattern == "" &&
                tk.Info.TipoToken != TipoToken.Chest &&
                !tk.PodeCair()
            )
            {
                isStop = false;
                break;
            }
        }

        return isStop;
    }

    public Sprite getLevelItemSprite(string itemName)
    {
        return Resources.Load<Sprite>("Level Item/" + itemName);
    }

    /// <summary>
    /// Records the moves left and the moves used when the level completes. Example: limit 25 with
    /// 18 used stores 7 left and 18 used.
    /// </summary>
    private void JustCompletedEvents()
    {
        global::BoardCamera.instance.AcabaZoom();
        Statistics.MovementsLeftOnLevelCompleted = Info.MovementsLimit - Statistics.Movements;
        Statistics.MovementsOnLevelCompleted = Statistics.Movements;
    }

    /// <summary>
    /// Turns each remaining move into a power-up flying from the moves display to a random plain
    /// token. The first score effect is 500 per move left: 3 moves left gives 1500. Zeroing
    /// LastMovementTickCount at every step holds back LevelCompleted while this runs.
    /// </summary>
    public IEnumerator GenerateBonusPowerUpFromRemainingMovesLevelCompleted()
    {
        LastMovementTickCount = 0;
        if (!Statistics.BoughtExtraMoves)
        {
            ScoreEffect.Spawn((board.Info.MovementsLimit - board.Statistics.Movements) * 500, LevelInterface.instance.MovesInterface.transform.position, 1f, 1f);
        }

        while (board.Statistics.Movements < board.Info.MovementsLimit)
        {
            LastMovementTickCount = 0;
            BonusPowerUp bonusPowerUp = PoolManager.Pools["BoardItems"]
                .Spawn("BonusPowerUp", LevelInterface.instance.MovesInterface.transform.position, Quaternion.identity).GetComponent<BonusPowerUp>();
            Token t = RandomToken();
            // Up to ten more random picks are made while the token is missing, blocked, appearing,
            // falling or not a plain Token.
            for (var maxLoop = 0; (!t || t.Blocked || t.Aparecendo || t.Caindo || t.Info.TipoToken != TipoToken.Token) && maxLoop < 10; maxLoop++)
            {
                t = RandomToken();
            }

            if (t)
            {
                t.SetBlocked("Bonus PowerUp");
                // Range gives 0 to 4, and both 0 and 1 choose OnboardPowerUp01. That power-up has
                // 2 chances in 5 and the other three have 1 each.
                int sorteio = UnityEngine.Random.Range(0, 5);
                TipoToken tipo = TipoToken.OnboardPowerUp01;
                switch (sorteio)
                {
                    case 0:
                    case 1:
                        tipo = TipoToken.OnboardPowerUp01;
                        bonusPowerUp.GetComponent<SpriteRenderer>().sprite = getTokenSprite("onboard_powerup_01");
                        break;
                    case 2:
                        tipo = TipoToken.OnboardPowerUp02a;
                        bonusPowerUp.GetComponent<SpriteRenderer>().sprite = getTokenSprite("onboard_powerup_02a");
                        break;
                    case 3:
                        tipo = TipoToken.OnboardPowerUp02b;
                        bonusPowerUp.GetComponent<SpriteRenderer>().sprite = getTokenSprite("onboard_powerup_02b");
                        break;
                    case 4:
                        tipo = TipoToken.OnboardPowerUp03;
                        bonusPowerUp.GetComponent<SpriteRenderer>().sprite = getTokenSprite("onboard_powerup_03");
                        break;
                }

                bonusPowerUp.Animate(t, tipo);
            }
            else
            {
                PoolManager.Pools["BoardItems"].Despawn(bonusPowerUp.transform);
            }

            // Each step uses up one move whether or not a token was found, so the loop ends when
            // Movements reaches the limit.
            board.Statistics.Movements++;
            board.LastMovementTickCount = 0;

            // The 0.15 second pause happens only when a power-up was launched.
            if (t)
            {
                yield return new WaitForSeconds(0.15f);
            }
        }

        board.LastMovementTickCount = 0;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Kills each unblocked power-up token that is not already dying, 0.05 seconds apart. The type
    /// test relies on every power-up value being at or after OnboardPowerUp01 in TipoToken. Each
    /// kill sets LastMovementTickCount to -1, so LevelCompleted, which needs 1, waits at least 2
    /// seconds after the last kill.
    /// </summary>
    private IEnumerator ExplodePowerUpsFinais()
    {
        var Arr = this.Tabs;
        int upperBoundFirstDimension = Arr.GetUpperBound(0);
        int upperBoundSecondDimension = Arr.GetUpperBound(1);
        for (var i = Arr.GetLowerBound(0); i <= upperBoundFirstDimension; i++)
        {
            for (var j = Arr.GetLowerBound(1); j <= upperBoundSecondDimension; j++)
            {
                var tab = Arr[i, j];
                if (tab.Token && tab.Token.Info.TipoToken >= TipoToken.OnboardPowerUp01 && !tab.Token.Blocked && !tab.Token.Morrendo)
                {
                    tab.Token.Mata(1, true);
                    LastMovementTickCount = -1;
                    yield return new WaitForSeconds(0.05f);
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Hides the trap sprite on trapped tokens. For types from Chest through Seaweed, it hides the
    /// real sprite and shows FakeToken with the sprite of a random available token.
    /// </summary>
    public void HideObstacles()
    {
        foreach (var token in TokenList)
        {
            if (token.PresoPattern != "")
            {
                token.PresoSprite.gameObject.SetActive(false);
            }

            if (token.Info.TipoToken >= TipoToken.Chest && token.Info.TipoToken <= TipoToken.Seaweed)
            {
                token.tokenSprite.enabled = false;
                token.FakeToken.gameObject.SetActive(true);
                token.FakeToken.sprite = getTokenSprite(Info.AvailableTokens[UnityEngine.Random.Range(0, board.Info.AvailableTokens.Count)]);
            }
        }
    }

    /// <summary>
    /// Undoes HideObstacles with a one-second fade on the trap sprite. Each revealed token also
    /// gets a sound and a fire_burn effect that goes back to the pool after 3 seconds.
    /// </summary>
    public void ShowObstacles()
    {
        foreach (var token in TokenList)
        {
            if (token.PresoPattern != "")
            {
                token.PresoSprite.gameObject.SetActive(true);
                token.PresoSprite.color = new Color(1, 1, 1, 0);
                token.PresoSprite.DOFade(1, 1);
                MasterAudio.PlaySound("sfx_fireburn");
                PoolManager.Pools["BoardItems"].Despawn(
                    PoolManager.Pools["BoardItems"].Spawn("fire_burn", token.transform.position, Quaternion.identity),
                    3);
            }

            if (token.Info.TipoToken >= TipoToken.Chest && token.Info.TipoToken <= TipoToken.Seaweed)
            {
                token.tokenSprite.enabled = true;
                token.FakeToken.gameObject.SetActive(false);
                MasterAudio.PlaySound("sfx_fireburn");
                PoolManager.Pools["BoardItems"].Despawn(
                    PoolManager.Pools["BoardItems"].Spawn("fire_burn", token.transform.position, Quaternion.identity),
                    3);
            }
        }
    }

    /// <summary>
    /// For each pair of consecutive chain tokens, the arrow on the earlier token is shown and
    /// turned toward the later one. Straight steps use a 35-unit offset and diagonal steps use 30
    /// on each axis. Example: a next token one row up, with a lower row number, gives offset (0,35)
    /// and 90 degrees. The last token's arrow is not changed here.
    /// </summary>
    private void VerificaArrowChain()
    {
        for (int i = 1; i < board.ChainList.Count; i++)
        {
            var arrow = board.ChainList[i-1].TokenArrow;
            arrow.gameObject.SetActive(true);
            if(board.ChainList[i].AnexadoEm.Coluna == board.ChainList[i - 1].AnexadoEm.Coluna + 1 && board.ChainList[i].AnexadoEm.Linha == board.ChainList[i - 1].AnexadoEm.Linha)
            {  
                arrow.gameObject.transform.localPosition = new Vector3(35, 0, -1);
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            if (board.ChainList[i].AnexadoEm.Coluna == board.ChainList[i - 1].AnexadoEm.Coluna - 1 && board.ChainList[i].AnexadoEm.Linha == board.ChainList[i - 1].AnexadoEm.Linha)
            {
                arrow.gameObject.transform.localPosition = new Vector3(-35, 0, -1);
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
            }

            if (board.ChainList[i].AnexadoEm.Coluna == board.ChainList[i - 1].AnexadoEm.Coluna && board.ChainList[i].AnexadoEm.Linha == board.ChainList[i - 1].AnexadoEm.Linha - 1)
            {
                arrow.gameObject.transform.localPosition = new Vector3(0, 35, -1);
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 90);
            }

            if (board.ChainList[i].AnexadoEm.Coluna == board.ChainList[i - 1].AnexadoEm.Coluna - 1 && board.ChainList[i].AnexadoEm.Linha == board.ChainList[i - 1].AnexadoEm.Linha - 1)
            {
                arrow.gameObject.transform.localPosition = new Vector3(-30, 30, -1);
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 135);
            }
            if (board.ChainList[i].AnexadoEm.Coluna == board.ChainList[i - 1].AnexadoEm.Coluna + 1 && board.ChainList[i].AnexadoEm.Linha == board.ChainList[i - 1].AnexadoEm.Linha - 1)
            {
                arrow.gameObject.transform.localPosition = new Vector3(30, 30, -1);
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 45);
            }

            if (board.ChainList[i].AnexadoEm.Coluna == board.ChainList[i - 1].AnexadoEm.Coluna && board.ChainList[i].AnexadoEm.Linha == board.ChainList[i - 1].AnexadoEm.Linha + 1)
            {
                arrow.gameObject.transform.localPosition = new Vector3(0, -35, -1);
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 270);
            }

            if (board.ChainList[i].AnexadoEm.Coluna == board.ChainList[i - 1].AnexadoEm.Coluna - 1 && board.ChainList[i].AnexadoEm.Linha == board.ChainList[i - 1].AnexadoEm.Linha + 1)
            {
                arrow.gameObject.transform.localPosition = new Vector3(-30, -30, -1);
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 225);
            }
            if (board.ChainList[i].AnexadoEm.Coluna == board.ChainList[i - 1].AnexadoEm.Coluna + 1 && board.ChainList[i].AnexadoEm.Linha == board.ChainList[i - 1].AnexadoEm.Linha + 1)
            {
                arrow.gameObject.transform.localPosition = new Vector3(30, -30, -1);
                arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 315);
            }

        }

    }

    /// <summary>
    /// Clears the static reference so no code reaches a disabled board through it.
    /// </summary>
    public void OnDisable()
    {
        board = null;
    }

    /// <summary>
    /// Returns the first sprite in TokenSprites with this name, or null when none matches.
    /// </summary>
    public Sprite getTokenSprite(string sprite)
    {
        return TokenSprites.FirstOrDefault(tokenSprite => tokenSprite.name == sprite);
    }
}
