/*
 * Each BoardTab is one grid cell that holds at most one Token and draws a base tile, up to four
 * border overlays and two marker sprites. Init, either plain or from a BoardTabSave, places and
 * configures the cell, and OnSpawned resets a pooled cell's visuals. FixedUpdate refills an empty
 * spawn cell every physics step and sometimes picks a chest instead of a normal token. Matching
 * and falling code uses the query methods to learn whether a token can land or slide in. It calls
 * QuebraSeTiverAlgo and the KillSpecial methods when a match or blast reaches the cell. TabFocused
 * is shared by all cells and tracks the one under the mouse.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using PathologicalGames;
using System;
using TMPro;
using UnityEngine;

public class BoardTab : MonoBehaviour
{
    /// <summary>
    /// Shared by every cell: it holds the single cell under the mouse. OnMouseEnter and OnMouseOver
    /// set it, and OnMouseExit clears it only when this cell still owns it.
    /// </summary>
    public static BoardTab TabFocused;

    [Header("Editor")]
    public TextMeshPro labelEmptyEditor;

    public TextMeshPro labelNoSpawnEditor;

    public SpriteRenderer SpriteTokenSpecial;

    public SpriteRenderer SpriteTokenSpecial2;

    public SpriteRenderer TabSprite;

    public SpriteRenderer border1Sprite;

    public SpriteRenderer border2Sprite;

    public SpriteRenderer border3Sprite;

    public SpriteRenderer border4Sprite;

    public SpriteRenderer spriteFocused;

    public SpriteRenderer IceEffect;

    [Header("Config")]
    public bool NoSpawn;

    public bool Wood;

    private string _border1;

    private string _border2;

    private bool _quina1;

    private bool _quina2;

    private bool _quina3;

    private bool _quina4;

    private bool _visible;

    [Header("Runtime")] public Board Board;

    [SerializeField] private Token _token;

    /// <summary>
    /// Set once in Awake to this object's transform.
    /// </summary>
    public Transform cachedTrasnform;

    /// <summary>
    /// Seconds during which PodeCairAqui refuses falling tokens. FixedUpdate counts it down, and
    /// the last ice break sets it to match its fade, for example 2 s after a fire hit.
    /// </summary>
    public float FallBlockedTickCount;

    /// <summary>
    /// Set true when QuebraSeTiverAlgo breaks a box, stone or thing, so further hits in the same
    /// physics step return false. FixedUpdate clears it at the start of every step, so each cell
    /// gets at most one such break per step.
    /// </summary>
    private bool NaoPodeChecarQuebraAgora;

    /// <summary>
    /// Random delay before this spawn cell may drop a chest.
    /// </summary>
    public float SpawnLevelitemTickCount;

    /// <summary>
    /// Neighbours are found through the board by coordinates. Left and Right change Coluna by one,
    /// Top is Linha - 1 and Down is Linha + 1, which matches Init placing higher Linha values lower
    /// on screen.
    /// </summary>
    public BoardTab Left
    {
        get
        {
            return Board.board.BoardTabinColunaLinha(Coluna - 1, Linha);
        }
    }

    public BoardTab Right
    {
        get
        {
            return Board.board.BoardTabinColunaLinha(Coluna + 1, Linha);
        }
    }

    public BoardTab Top
    {
        get
        {
            return Board.board.BoardTabinColunaLinha(Coluna, Linha - 1);
        }
    }

    public BoardTab Down
    {
        get
        {
            return Board.board.BoardTabinColunaLinha(Coluna, Linha + 1);
        }
    }

    public Token Token
    {
        get
        {
            return _token;
        }
        set
        {
            _token = value;
        }
    }

    public bool Spawn { get; set; }

    public bool Visible
    {
        get
        {
            return _visible;
        }
        set
        {
            // Cells on the outer ring fail CanBeEdited, so they stay invisible whatever is
            // assigned. In editor mode the renderer stays on and the sprite shows tile1 for
            // playable cells and tab_grid for the rest. In play the renderer itself is switched on
            // or off.
            _visible = CanBeEdited() && value;
            if (Board.board.EditorMode)
            {
                TabSprite.sprite = Board.board.getTokenSprite(_visible ? "tile1" : "tab_grid");
                GetComponent<Renderer>().enabled = true;
                return;
            }
            GetComponent<Renderer>().enabled = _visible;
        }
    }

    public bool Quina1
    {
        get
        {
            return _quina1;
        }
        set
        {
            _quina1 = value;
            // Setting a Quina flag to true adds its corner overlay through AddBorder. Setting it
            // back to false only clears the flag and leaves any overlay already shown.
            if (_quina1)
                AddBorder("b5");
        }
    }

    public bool Quina2
    {
        get
        {
            return _quina2;
        }
        set
        {
            _quina2 = value;
            if (_quina2)
                AddBorder("b6");
        }
    }

    public bool Quina3
    {
        get
        {
            return _quina3;
        }
        set
        {
            _quina3 = value;
            if (_quina3)
                AddBorder("b7");
        }
    }

    public bool Quina4
    {
        get
        {
            return _quina4;
        }
        set
        {
            _quina4 = value;
            if (_quina4)
                AddBorder("b8");
        }
    }

    public string Border1
    {
        get
        {
            return _border1;
        }
        set
        {
            _border1 = value;

            // A non-empty Border1 replaces the base tile sprite and forces the renderer on, and
            // PodeCairAqui treats any non-empty value as a cell tokens cannot fall into. An empty
            // value restores tab_grid for hidden cells in the editor, otherwise tile1.
            if (_border1 != "")
            {
                TabSprite.sprite = Board.board.getTokenSprite(_border1);
                GetComponent<Renderer>().enabled = true;
                return;
            }
            if (Board.board.EditorMode && !Visible)
            {
                TabSprite.sprite = Board.board.getTokenSprite("tab_grid");
                return;
            }
            TabSprite.sprite = Board.board.getTokenSprite("tile1");
        }
    }

    public string Border2
    {
        get
        {
            return _border2;
        }
        set
        {
            _border2 = value;
            // Border2 drives border1Sprite, the slot AddBorder fills first, so a set Border2
            // pushes later AddBorder calls on to the next slots.
            if (_border2 != "")
            {
                border1Sprite.sprite = Board.board.getTokenSprite(_border2);
                border1Sprite.gameObject.SetActive(true);
                return;
            }
            border1Sprite.gameObject.SetActive(false);
        }
    }

    public bool Emptyatstart { get; set; }

    public int TokenSpecial { get; set; }

    public int TokenSpecial2 { get; set; }

    public int Coluna { get; set; }

    public int Linha { get; set; }

    /// <summary>
    /// Puts the sprite in the first inactive overlay slot, checking border1 through border4 in
    /// order. Example: with slots 1 and 2 active, "b7" lands in border3Sprite. An empty name
    /// changes nothing, and once all four slots are active further borders are dropped.
    /// </summary>
    public void AddBorder(string _border)
    {
        if (!border1Sprite.gameObject.activeSelf)
        {
            if (_border != "")
            {
                border1Sprite.sprite = Board.board.getTokenSprite(_border);
                border1Sprite.gameObject.SetActive(true);
            }
            return;
        }
        if (!border2Sprite.gameObject.activeSelf && _border != "")
        {
            border2Sprite.sprite = Board.board.getTokenSprite(_border);
            border2Sprite.gameObject.SetActive(true);
            return;
        }
        if (!border3Sprite.gameObject.activeSelf && _border != "")
        {
            border3Sprite.sprite = Board.board.getTokenSprite(_border);
            border3Sprite.gameObject.SetActive(true);
            return;
        }
        if (!border4Sprite.gameObject.activeSelf && _border != "")
        {
            border4Sprite.sprite = Board.board.getTokenSprite(_border);
            border4Sprite.gameObject.SetActive(true);
        }
    }

    private void Awake()
    {
        cachedTrasnform = transform;
    }

    // Use this for initialization
    private void Start()
    {
    }

    private void FixedUpdate()
    {
        NaoPodeChecarQuebraAgora = false;
        if (FallBlockedTickCount > 0f)
            FallBlockedTickCount -= Time.fixedDeltaTime;

        if (Spawn)
        {
            // The chest timer runs only on spawn cells. Once it drops below zero it is rerolled to
            // a random 0 to 0.3 s, so each spawn cell gets a slightly different moment when a
            // chest may appear.
            if (SpawnLevelitemTickCount < 0f)
                SpawnLevelitemTickCount = UnityEngine.Random.Range(0f, 0.3f);

            SpawnLevelitemTickCount -= Time.deltaTime;
        }

        // An empty spawn cell is refilled every step while spawning is active. A chest is chosen
        // only when all of these hold: the board is below its chest cap, more than 2 s have passed
        // since the last chest, chests on board plus collected are still short of the objective,
        // no chest is animating, and both this cell's timer and SpawnLevelItemMinSpawn have
        // reached zero. Otherwise a normal token spawns. Both early returns skip the colour sync
        // below for that step.
        if (Board.SpawnActive && Spawn && Token == null)
        {
            if (Board.board.Info.MaxChests > Board.board.ChestList.Count && Board.board.LastChestTickCount > 2f && Board.board.ChestList.Count + Board.board.Objectives.Chest.QtdeCompleted < Board.board.Objectives.Chest.Qtde && !Board.board.ChestsAnimating)
            {
                if (SpawnLevelitemTickCount <= 0f && Board.board.SpawnLevelItemMinSpawn <= 0)
                {
                    SpawnToken(true, TipoToken.Chest);
                    Board.board.LastChestTickCount = 0f;
                    return;
                }
                SpawnToken(true, TipoToken.Token);
                return;
            }
            SpawnToken(true, TipoToken.Token);
        }

        // Overlays copy the base tile colour every step, so the alpha set by FadeIn, FadeOut and
        // Init also applies to markers, borders and the focus sprite.
        SpriteTokenSpecial.color = TabSprite.color;
        SpriteTokenSpecial2.color = TabSprite.color;
        border1Sprite.color = TabSprite.color;
        border2Sprite.color = TabSprite.color;
        border3Sprite.color = TabSprite.color;
        border4Sprite.color = TabSprite.color;
        spriteFocused.color = TabSprite.color;

        if (Board.EditorMode)
        {
            labelNoSpawnEditor.gameObject.SetActive(NoSpawn);
            labelEmptyEditor.gameObject.SetActive(Emptyatstart);
        }
    }

    /// <summary>
    /// Takes a pooled token, lets its Init attach it to this cell, and returns whatever Token holds
    /// afterwards. During play each call lowers SpawnLevelItemMinSpawn, the counter FixedUpdate
    /// waits on before it allows a chest.
    /// </summary>
    public Token SpawnToken(bool FadeIn, TipoToken _tipo, int _tokenID = -1)
    {
        if (Board.board.isPlaying())
        {
            Board.board.SpawnLevelItemMinSpawn--;
        }

        Board.board.LastSpawnTickCount = 0f;
        PoolManager.Pools["BoardItems"].Spawn("Token").gameObject.GetComponent<Token>().Init(this, FadeIn, _tipo, _tokenID);
        return Token;
    }

    /// <summary>
    /// Resets every setting to its default, so a reused cell never keeps a previous level's borders
    /// or markers.
    /// </summary>
    public void Init(Board _board, int _coluna, int _linha)
    {
        Board = _board;
        Coluna = _coluna;
        Linha = _linha;
        Border1 = "";
        Border2 = "";
        border2Sprite.gameObject.SetActive(false);
        border3Sprite.gameObject.SetActive(false);
        border4Sprite.gameObject.SetActive(false);
        Emptyatstart = false;
        TokenSpecial = 0;
        TokenSpecial2 = 0;
        Visible = false;
        NoSpawn = false;
        // Linha counts downward on screen, since y = TabHeight * (13 - Linha). Example: with
        // TabWidth and TabHeight 1, Coluna 2 and Linha 3 give local position (2, 10, 1).
        transform.localPosition = new Vector3(Board.Info.TabWidth * Coluna, Board.Info.TabHeight * (13 - Linha), 1f);
        name = "Tab" + Coluna + "_" + Linha;
        if (!Board.board.EditorMode)
        {
            // Outside the editor, cells start fully transparent and appear only once FadeIn raises
            // their alpha.
            TabSprite.color = new Color(1f, 1f, 1f, 0f);
        }
        Configure();
    }

    public void Init(Board _board, BoardTabSave _save)
    {
        // The base Init runs first and clears everything, then the saved values are applied on
        // top. Visible is set true here, so loaded cells are playable unless they sit on the outer
        // ring.
        Init(_board, _save.Coluna, _save.Linha);
        Emptyatstart = _save.EmptyAtStart;
        TokenSpecial = _save.TokenSpecial;
        TokenSpecial2 = _save.TokenSpecial2;
        Visible = true;
        NoSpawn = _save.NoSpawn;
        Configure();
        if (_save.TipoToken == TipoToken.Box)
        {
            SpawnToken(false, TipoToken.Box);
        }
        if (_save.TipoToken == TipoToken.Stone)
        {
            SpawnToken(false, TipoToken.Stone);
        }
        if (_save.TipoToken == TipoToken.Lava)
        {
            SpawnToken(false, TipoToken.Lava);
        }
        if (_save.TipoToken == TipoToken.Thing)
        {
            SpawnToken(false, TipoToken.Thing);
        }
        if (_save.TipoToken == TipoToken.Chest)
        {
            SpawnToken(false, TipoToken.Chest);
        }
        if (_save.TipoToken == TipoToken.Ice)
        {
            SpawnToken(false, TipoToken.Ice);
        }
        if (_save.TipoToken == TipoToken.OnboardPowerUp01)
        {
            SpawnToken(false, TipoToken.OnboardPowerUp01);
        }
        if (_save.TipoToken == TipoToken.OnboardPowerUp02a)
        {
            SpawnToken(false, TipoToken.OnboardPowerUp02a);
        }
        if (_save.TipoToken == TipoToken.OnboardPowerUp02b)
        {
            SpawnToken(false, TipoToken.OnboardPowerUp02b);
        }
        if (_save.TipoToken == TipoToken.OnboardPowerUp03)
        {
            SpawnToken(false, TipoToken.OnboardPowerUp03);
        }
        // A saved PresoPattern takes precedence over a plain saved token: a token is spawned and
        // given the pattern. The saved IDToken is used only in the else branch, where the token is
        // flagged NasceuViaLoading so that TemAlgo(true) can ignore it.
        if (_save.PresoPattern != "")
        {
            SpawnToken(false, TipoToken.Token);
            Token.PresoPattern = _save.PresoPattern;
        }
        else
        if (_save.TipoToken == TipoToken.Token)
        {
            SpawnToken(false, TipoToken.Token, _save.IDToken).NasceuViaLoading = true;
        }
    }

    /// <summary>
    /// A marker is shown only for a positive value. Any positive TokenSpecial uses gold_tile.
    /// TokenSpecial2 of 1 or 2 selects metal1 or metal2, and any other positive value keeps
    /// whatever sprite the overlay already had.
    /// </summary>
    public void Configure()
    {
        SpriteTokenSpecial.gameObject.SetActive(TokenSpecial > 0);
        SpriteTokenSpecial2.gameObject.SetActive(TokenSpecial2 > 0);

        if (TokenSpecial > 0)
            SpriteTokenSpecial.sprite = Board.board.getTokenSprite("gold_tile");
        if (TokenSpecial2 == 1)
            SpriteTokenSpecial2.sprite = Board.board.getTokenSprite("metal1");
        if (TokenSpecial2 == 2)
            SpriteTokenSpecial2.sprite = Board.board.getTokenSprite("metal2");
    }

    public void GlowAndTreme()
    {
        if (Token)
            Token.Treme(1f);
    }

    /// <summary>
    /// True only when a token is present and its PodeCair() reports that it cannot fall.
    /// </summary>
    public bool TemTokenNaoPodeCair()
    {
        bool result = false;
        if (Token != null && !Token.PodeCair())
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Decides whether this cell may be filled diagonally from a neighbouring column. It walks its
    /// own column upward from its own row, and the first deciding cell wins. A hidden cell, a token
    /// that cannot fall or a token with a fall lock means nothing will arrive from above, so the
    /// answer is true. A falling token or a spawn cell means a vertical refill is coming, so the
    /// answer is false. The lock check must stay before the PodeCair check, or a locked token that
    /// could otherwise fall would answer false. Reaching the top with nothing deciding returns
    /// false.
    /// </summary>
    public bool PodeReceberEscorrendoLaterais()
    {
        if (!Visible)
        {
            return false;
        }
        if (Linha > Board.Info.TotalLinhas - 1)
        {
            return false;
        }

        for (int _linha = Linha; _linha >= 0; _linha--)
        {
            if (!Board.Tabs[Coluna, _linha].Visible)
                return true;

            if (Board.Tabs[Coluna, _linha].TemAlgo() && !Board.Tabs[Coluna, _linha].Token.Info.PodeCair)
                return true;

            if (Board.Tabs[Coluna, _linha].TemAlgo() && Board.Tabs[Coluna, _linha].Token.TemAlgumaTravaParaCair())
                return true;

            if (Board.Tabs[Coluna, _linha].TemAlgo() && Board.Tabs[Coluna, _linha].Token.Info.PodeCair)
                return false;

            if (Board.Tabs[Coluna, _linha].Spawn)
                return false;
        }
        return false;
    }

    /// <summary>
    /// FallBlockedTickCount keeps the cell closed after the last ice layer breaks, until its fade
    /// ends.
    /// </summary>
    public bool PodeCairAqui()
    {
        return Visible && Token == null && Border1 == "" && !TemTokenNaoPodeCair() && FallBlockedTickCount <= 0f;
    }

    /// <summary>
    /// With IgnoraNasceuDoLoading true, tokens placed while loading a save count as empty.
    /// </summary>
    public bool TemAlgo(bool IgnoraNasceuDoLoading = false)
    {
        return Token != null && (!IgnoraNasceuDoLoading || !Token.NasceuViaLoading);
    }

    public bool TemToken()
    {
        return Token != null && Token.Info.TipoToken == TipoToken.Token;
    }

    public void CheckCombinadosCom()
    {
        if (Token != null && Token.PodeCombinar())
        {
            Token.CheckCombinandoCom();
        }
    }

    public bool IsBlocked()
    {
        return !Visible;
    }

    public Vector3 PositionCameraInterface()
    {
        return transform.position;
    }

    /// <summary>
    /// Only the cells strictly above are checked, and any spawn cell or hidden cell among them
    /// returns false. For Linha 0 the loop never runs, so the answer is true.
    /// </summary>
    public bool PodeCairObjetoVerticalmente()
    {
        for (int i = Linha - 1; i >= 0; i--)
        {
            if (Board.Tabs[Coluna, i].Spawn)
                return false;

            if (!Board.Tabs[Coluna, i].Visible)
                return false;
        }
        return true;
    }

    public bool TemObjectoPodePular()
    {
        return TemAlgo() && !Token.Info.PodeCair;
    }

    public void RotacionaDireita()
    {
        TabSprite.transform.eulerAngles = new Vector3(0f, 0f, TabSprite.transform.eulerAngles.z - 90f);
    }

    /// <summary>
    /// Returns true when the hit did something. Boxes, things and the second stone hit remove the
    /// item. The first stone hit only swaps stone_01 for stone_02, so the sprite name acts as the
    /// hit counter. These three cases set NaoPodeChecarQuebraAgora. Lava reacts only to water or
    /// power-up hits and ice only to fire or power-up hits; anything else returns false.
    /// </summary>
    public bool QuebraSeTiverAlgo(Token _quemEstaQuebrando, bool Agua = false, bool Fogo = false, bool PowerUp = false)
    {
        if (NaoPodeChecarQuebraAgora)
            return false;

        if (Token && Token.Info.TipoToken == TipoToken.Box)
        {
            ScoreEffect.Spawn(100, transform.position, 1f, 1f);
            PoolManager.Pools["BoardItems"].Spawn("prefab_crystalbreak", PositionCameraInterface(), Quaternion.identity);
            MasterAudio.PlaySound("sfx_crystal_break");
            Token.Despawn(false);
            NaoPodeChecarQuebraAgora = true;
            return true;
        }
        if (Token && Token.Info.TipoToken == TipoToken.Stone)
        {
            MasterAudio.PlaySound("sfx_breaking_stone");

            if (Token.tokenSprite.sprite.name == "stone_01")
            {
                PoolManager.Pools["BoardItems"].Spawn("prefab_stonebreak_small", PositionCameraInterface(), Quaternion.identity);
                Token.tokenSprite.sprite = Board.board.getTokenSprite("stone_02");
            }                
            else
            {
                ScoreEffect.Spawn(200, transform.position, 1f, 1f);
                PoolManager.Pools["BoardItems"].Spawn("prefab_stonebreak", PositionCameraInterface(), Quaternion.identity);
                Token.Despawn(false);
            }

            NaoPodeChecarQuebraAgora = true;
            return true;
        }
        if (Token && Token.Info.TipoToken == TipoToken.Thing)
        {
            MasterAudio.PlaySound("sfx_thing_kill");
            PoolManager.Pools["BoardItems"].Despawn(PoolManager.Pools["BoardItems"].Spawn("thing_kill", transform.position, Quaternion.identity), 4f);
            Token.Despawn(false);
            NaoPodeChecarQuebraAgora = true;
            ScoreEffect.Spawn(200, transform.position, 1f, 1f);
            return true;
        }
        if (Token && Token.Info.TipoToken == TipoToken.Lava && (Agua | PowerUp) && !Token.Morrendo)
        {
            // Morrendo is set before the water ball is launched, so further hits return false
            // instead of launching more balls. The ball starts at the breaking token's position.
            Token.Morrendo = true;
            PoolManager.Pools["BoardItems"].Spawn("water_ball", _quemEstaQuebrando.transform.position, Quaternion.identity).GetComponent<WaterBall>().Play(this, PowerUp);
            return true;
        }
        if (Token && Token.Info.TipoToken == TipoToken.Ice && (Fogo | PowerUp))
        {
            PoolManager.Pools["BoardItems"].Despawn(PoolManager.Pools["BoardItems"].Spawn("ice_smoke", transform.position, Quaternion.identity), 4f);

            // Ice takes two hits, tracked by sprite name. On ice_01 the token drops to ice_02 and
            // a fading overlay shows the old layer; on ice_02 the token is removed. The fade lasts
            // 2 s for fire hits and 0.5 s for power-up hits.
            if (Token.tokenSprite.sprite.name == "ice_01")
            {
                Token.tokenSprite.sprite = Board.board.getTokenSprite("ice_02");
                IceEffect.gameObject.SetActive(true);
                IceEffect.color = Color.white;
                IceEffect.sprite = Board.board.getTokenSprite("ice_01");
                DOTween.ToAlpha(() => IceEffect.color, x => IceEffect.color = x, 0f, Fogo ? 2f : 0.5f).OnComplete(() => { IceEffect.gameObject.SetActive(false); });
            }
            else
            {
                IceEffect.gameObject.SetActive(true);
                IceEffect.color = Color.white;
                IceEffect.sprite = Board.board.getTokenSprite("ice_02");
                // Blocking falls for exactly the fade time keeps new tokens out while the ice
                // overlay is still visible. The ice objective and the 200 score are credited only
                // when the fade completes.
                FallBlockedTickCount = Fogo ? 2f : 0.5f;
                Token.Despawn(false);
                DOTween.ToAlpha(() => IceEffect.color, x => IceEffect.color = x, 0f, Fogo ? 2f : 0.5f).OnComplete(() =>
                { IceEffect.gameObject.SetActive(false); Board.board.Objectives.Ice.QtdeCompleted++; ScoreEffect.Spawn(200, transform.position, 1f, 1f); });
            }


            MasterAudio.PlaySound("sfx_ice");
            return true;
        }

        return false;
    }

    /// <summary>
    /// TokenSpecial2 takes priority: while it is set, a hit only wears it down and the gold tile
    /// under it is untouched. Gold is collected only when TokenSpecial is exactly 1.
    /// </summary>
    public void KillSpecialTokenIfPossible(Token _token)
    {
        if (TokenSpecial2 > 0)
        {
            KillSpecialToken2();
            return;
        }
        if (TokenSpecial == 1)
        {
            KillGoldTile();
            return;
        }
    }

    public void KillGoldTile()
    {
        LevelObjectives.instance.GetSpecialObjective(Board.board.Objectives.SpecialToken1);
        CoinBonus.Spawn(50, transform.position);
        MasterAudio.PlaySound("sfx_gold");
        TokenSpecial = 0;
        Configure();

        Board.board.Objectives.SpecialToken1.QtdeCompleted++;
        // Records the collected gold under a key built from level, Coluna and Linha. For example,
        // level 4, Coluna 3 and Linha 7 give "4_3_7".
        Main.main.Player.SaveData.GoldCollected.Add(Main.main.Player.SaveData.Level + "_" + Coluna + "_" + Linha);
    }

    /// <summary>
    /// Two-stage marker: value 1 becomes 2, which Configure draws as metal2 instead of metal1, and
    /// any other value is cleared to 0.
    /// </summary>
    public void KillSpecialToken2()
    {
        if (TokenSpecial2 == 1)
        {
            TokenSpecial2 = 2;
            Configure();
            return;
        }
        TokenSpecial2 = 0;
        Configure();
    }

    public void FadeIn(float _delay)
    {
        // Alpha is forced to 0 first, so the 0.3 s fade always starts from invisible even if the
        // cell was already showing.
        TabSprite.color = new Color(TabSprite.color.r, TabSprite.color.g, TabSprite.color.b, 0f);
        DOTween.ToAlpha(() => TabSprite.color, x => TabSprite.color = x, 1f, 0.3f).SetDelay(_delay);
    }

    public void FadeOut(float _delay)
    {
        // The focus highlight hides at once, while the tile fade waits for the delay.
        DOTween.ToAlpha(() => TabSprite.color, x => TabSprite.color = x, 0f, 0.3f).SetDelay(_delay);
        spriteFocused.gameObject.SetActive(false);
    }

    public bool CanBeEdited()
    {
        // Excludes the first and last Coluna and Linha. Example: with TotalColunas 9 and
        // TotalLinhas 11, only Coluna 1 to 7 and Linha 1 to 9 can be edited or made visible.
        return (Coluna != 0) && (Coluna != Board.board.Info.TotalColunas - 1) && (Linha != 0) && (Linha != Board.board.Info.TotalLinhas - 1);
    }

    /// <summary>
    /// Pool callback. A reused cell would keep the last level's state, so this resets the collider
    /// (enabled only in editor mode), the focus highlight, the ice overlay, the base sprite and all
    /// four border slots.
    /// </summary>
    public void OnSpawned()
    {
        GetComponent<Collider>().enabled = Board.board.EditorMode;
        spriteFocused.gameObject.SetActive(false);
        IceEffect.gameObject.SetActive(false);
        TabSprite.sprite = Board.board.getTokenSprite(Board.board.EditorMode ? "tab_grid" : "tile1");
        border1Sprite.GetComponent<Renderer>().enabled = true;
        border2Sprite.GetComponent<Renderer>().enabled = true;
        border3Sprite.GetComponent<Renderer>().enabled = true;
        border4Sprite.GetComponent<Renderer>().enabled = true;
        border1Sprite.gameObject.SetActive(false);
        border2Sprite.gameObject.SetActive(false);
        border3Sprite.gameObject.SetActive(false);
        border4Sprite.gameObject.SetActive(false);
    }

    public string TileSprite()
    {
        return "tile1";
    }

    /// <summary>
    /// The cell takes focus only while playing or in the editor; it then becomes the shared
    /// TabFocused and shows its highlight.
    /// </summary>
    public void OnMouseEnter()
    {
        if (!Board.board.EditorMode && Board.board.Status != BoardStatus.bsPlaying)
        {
            return;
        }

        if (Board.board.Status == BoardStatus.bsPlaying || Board.EditorMode)
        {
            TabFocused = this;
            spriteFocused.gameObject.SetActive(true);
        }
    }

    public void OnMouseOver()
    {
        if (!Board.board.EditorMode && Board.board.Status != BoardStatus.bsPlaying)
        {
            return;
        }

        if (Board.board.Status == BoardStatus.bsPlaying || Board.EditorMode)
        {
            // While the pointer stays over this cell, it takes focus back on any frame where
            // another cell has taken TabFocused.
            if (TabFocused != this)
            {
                TabFocused = this;
                spriteFocused.gameObject.SetActive(true);
            }
        }
    }

    public void OnMouseExit()
    {
        // The shared focus is cleared only if this cell still owns it, so a neighbour that already
        // took focus keeps it.
        if (TabFocused == this)
        {
            TabFocused = null;
        }
        spriteFocused.gameObject.SetActive(false);
    }

    public void OnDespawned()
    {
        // A despawned cell takes its token back to the pool with it.
        if (Token)
            Token.Despawn(false);
    }

    public Vector3 CameraInterfacePosition()
    {
        // Maps the cell from the board camera to screen space and then into the interface camera's
        // world space, so effects drawn by the interface camera line up over the cell.
        return LevelInterface.instance.CameraInterface.ScreenToWorldPoint(Board.board.BoardCamera.WorldToScreenPoint(transform.position));
    }
}
