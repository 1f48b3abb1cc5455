/*
 * Runs one board piece through its whole life. It is reset and registered when taken from the pool
 * (OnSpawned, Init), and each frame it slides toward the BoardTab it is attached to. It reacts to
 * mouse input by swapping or by building a chain, and it finds matches with CheckCombinandoCom. It
 * is removed through FazCombinacao, KillMatch or Mata, then an alpha fade in Update, then
 * BeforeDespawn, Despawn and OnDespawned. AnexadoEm is the two-way link to the board cell that
 * every movement and neighbour lookup reads. Flags and timers (Blocked, Morrendo, Aparecendo,
 * EmMovimento, AnimandoTweenTickCount) decide whether the piece may be focused, matched, dropped
 * or killed, and SpawnAoMorrer decides what replaces it in the same cell once it is gone.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using Thinksquirrel.CShake;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Instances come from the "BoardItems" pool. Board.board.TokenList holds every live one: OnSpawned
/// adds it, and OnDespawned (or PodeCair, for an inactive object) removes it.
/// </summary>
public class Token : MonoBehaviour
{
    [Header("Editor")]
    public SpriteRenderer PresoSprite;
    /// <summary>
    /// Overwritten in Awake with the ScaleUpDown on the same GameObject, so the inspector value is
    /// replaced at startup.
    /// </summary>
    public ScaleUpDown ScaleUpDown;
    /// <summary>
    /// Mouth sprite that KillWithBlackThing flies from the attacking Thing onto this piece; hidden
    /// again in OnSpawned.
    /// </summary>
    public GameObject ThingEat;
    public SpriteRenderer FakeToken;
    /// <summary>
    /// Only shown for Chest pieces, whose main SpriteRenderer Init disables; FixedUpdate pushes its
    /// local z to minus the column index.
    /// </summary>
    public SpriteRenderer ChestSprite;
    /// <summary>
    /// Update shows it when this piece is highlighted in the chain but is not the chain's last
    /// element.
    /// </summary>
    public SpriteRenderer TokenArrow;
    /// <summary>
    /// Chain highlight; in chain mode FixedUpdate turns it on for members of ChainList, and while
    /// it is on Update grows the piece as if it were focused.
    /// </summary>
    public GameObject FocoChain;
    /// <summary>
    /// FocoPoder and FocoPoderTop are the two highlight styles FixedUpdate picks between for pieces
    /// a pending power-up or the arrow would affect.
    /// </summary>
    public GameObject FocoPoder;
    public GameObject FocoPoderTop;
    /// <summary>
    /// Shown by FixedUpdate on the hovered piece when a power-up or arrow is pending and this piece
    /// is not in its affected list.
    /// </summary>
    public GameObject NotValid;
    public SpriteRenderer arrowSprite;
    public SpriteRenderer arrowSpriteAnim;
    /// <summary>
    /// Reassigned in Awake to this GameObject's own SpriteRenderer; its sprite name is what
    /// TokenID, SpawnAoMorrer and KillMatch's effect spawn read.
    /// </summary>
    public SpriteRenderer tokenSprite;
    /// <summary>
    /// Sprite name last chosen by TrocaTipo, in the "tokenNN" form when built from an ID.
    /// </summary>
    public string tokenname;
    [Header("Runtime")]
    public bool AnimandoTween;
    /// <summary>
    /// Seconds left in the longest scripted tween on this piece. SetAnimandoTween only raises it
    /// and Update counts it down. While it is positive the piece does not slide toward its tab and
    /// cannot be focused or dropped.
    /// </summary>
    public float AnimandoTweenTickCount;
    /// <summary>
    /// True while fading in; Update raises Alpha until it passes 1, then clears this. Pieces still
    /// appearing cannot be killed by Mata.
    /// </summary>
    public bool Aparecendo = true;
    /// <summary>
    /// Excludes the piece from focus, matching and falling. FixedUpdate releases it after 2 seconds
    /// of fixed time, whatever set it.
    /// </summary>
    public bool Blocked = false;
    /// <summary>
    /// While positive, PodeCombinar and PodeCair return false; FixedUpdate counts it down.
    /// </summary>
    float BlockedMatchTickCount;
    /// <summary>
    /// Set by Derruba; when the slide lands on the tab while this is true, Update arms the landing
    /// bounce.
    /// </summary>
    public bool Caindo;
    [SerializeField]
    List<Token> CombinandoCom;
    /// <summary>
    /// Partners along the two axes. The "Coluna" list holds pieces at other column indices in the
    /// same row, and the "Linha" list holds pieces at other rows in the same column.
    /// </summary>
    List<Token> CombinandoComColuna;
    List<Token> CombinandoComLinha;
    /// <summary>
    /// Counts only axes that reached two or more partners, so any non-zero value means a run of at
    /// least three including this piece.
    /// </summary>
    public int CombinandoComTotal
    {
        get
        {
            return CombinandoCom.Count;
        }
    }

    /// <summary>
    /// Frame countdown that keeps the piece unfocusable. Attaching sets it to 5, OnSpawned to 2 and
    /// each sliding frame to 1; Update subtracts one per frame while the board is playing.
    /// </summary>
    public int EmMovimento = 0;
    /// <summary>
    /// Multiplies the fade-out speed in Update while Morrendo is set; passed in through Mata.
    /// </summary>
    public float FadeOutMultiplier = 1f;
    /// <summary>
    /// Partner during a shuffle; while set, Update does not slide the piece, so it cannot fight the
    /// shuffle tween.
    /// </summary>
    Token FazendoShuffleCom;
    /// <summary>
    /// Partner of a player swap, set on both pieces by TrocaPosicoes and read and cleared by
    /// AcabouSwap.
    /// </summary>
    Token FazendoSwapCom;
    public TokenInfo Info;
    bool JaQuebrouCoisasEmbaixo = false;
    /// <summary>
    /// Once true, Update fades Alpha down and despawns at zero; ExplodePowerUp and PodeFocar treat
    /// the piece as gone.
    /// </summary>
    public bool Morrendo = false;
    /// <summary>
    /// Grows while EmMovimento is positive and shrinks after, capped at 0.5; it sets the height of
    /// the landing bounce.
    /// </summary>
    float MovimentoTime;
    /// <summary>
    /// Frames left before Update decides on a landing bounce; 0 means none is pending.
    /// </summary>
    int NeedCheckPrecisaQuicar;
    /// <summary>
    /// Reset to 0 on hover and to -1 when the piece starts dying.
    /// </summary>
    public float ShinePos = -1f;
    string BlockedReason = "";
    /// <summary>
    /// Extra z rotation added to the board counter-rotation in FixedUpdate; set through
    /// TweenRotation.
    /// </summary>
    float Rotation;
    /// <summary>
    /// What OnDespawned puts in the same tab. It can be a power-up type name or "Thing", and any
    /// other non-empty text is taken as a token sprite name. Empty means nothing.
    /// </summary>
    public string SpawnAoMorrer = "";
    /// <summary>
    /// Seconds the piece has stood still. Sliding resets it to 0 and a swap sets it to -1, so the
    /// lowest value marks the piece that moved last; FazCombinacao uses this to pick where a new
    /// power-up appears.
    /// </summary>
    public float TempoParado;
    /// <summary>
    /// Match key. For plain tokens it is the number parsed from the sprite name, and every other
    /// type gets -1.
    /// </summary>
    public int TokenID;

    private string _presoPattern = "";
    /// <summary>
    /// A non-empty value marks the piece as locked under an overlay. It cannot fall or be focused,
    /// and a hit only removes the "chain" lock (see CheckPreso). Setting it shows or hides
    /// PresoSprite to match.
    /// </summary>
    public string PresoPattern
    {
        get
        {
            return _presoPattern;
        }
        set
        {
            _presoPattern = value;

            PresoSprite.gameObject.SetActive(_presoPattern != "");
            if (_presoPattern != "")
            {
                PresoSprite.sprite = Board.board.getTokenSprite(_presoPattern);
            }
        }

    }
    [SerializeField]
    private BoardTab _anexasdoem;
    /// <summary>
    /// Tab held before the last assignment to AnexadoEm. Despawn clears AnexadoEm before the pool
    /// calls OnDespawned, so this is where OnDespawned finds the cell to refill.
    /// </summary>
    [SerializeField]
    private BoardTab _lastanexasdoem;
    /// <summary>
    /// Two-way link to the board cell. Assigning clears the old tab's Token, unless it is the same
    /// tab, and points the new tab's Token at this piece.
    /// </summary>
    public BoardTab AnexadoEm
    {
        get
        {
            return _anexasdoem;
        }

        set
        {
            // Recorded on every assignment, including assignments to null.
            _lastanexasdoem = _anexasdoem;

            //desanexa o anterior
            if (_anexasdoem != null && _anexasdoem != value)
            {
                _anexasdoem.Token = null;
            }


            _anexasdoem = value;

            //anexa no atual
            if (_anexasdoem != null)
            {
                _anexasdoem.Token = this;
                // A freshly attached piece stays unfocusable for five frames and resets the
                // board's movement timer.
                this.EmMovimento = 5;
                Board.board.LastMovementTickCount = 0;
            }
        }
    }

    Transform _transform;
    TokenSelecionadoEffect _TokenSelecionadoEffect;

    /// <summary>
    /// Lists are created here, once per instance, so they survive pool reuse; OnDespawned only
    /// clears them.
    /// </summary>
    private void Awake()
    {
        this.ScaleUpDown = gameObject.GetComponent<ScaleUpDown>();
        _TokenSelecionadoEffect = gameObject.GetComponent<TokenSelecionadoEffect>();
        this.tokenSprite = gameObject.GetComponent<SpriteRenderer>();
        CombinandoCom = new List<Token>();
        CombinandoComLinha = new List<Token>();
        CombinandoComColuna = new List<Token>();
        _transform = transform;
    }
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Makes side-breaking (QuebraAnexadoLaterais) run at most once per life from BeforeDespawn;
    /// OnSpawned resets it.
    /// </summary>
    private bool JaChecouLaterais = false;

    /// <summary>
    /// Fixed-time seconds spent blocked, read by FixedUpdate's 2-second release.
    /// </summary>
    public float BlockedTickCount = 0;

    /// <summary>
    /// Detonates a power-up piece, choosing the pattern from Info.TipoToken. PowerUp01 hits eight
    /// diagonal cells at distances 1 and 2 (an X). PowerUp03 hits up to three cells in each
    /// straight direction (a plus of 12). PowerUp02a and 02b only launch two projectiles,
    /// left/right or up/down, and return at once. Returns right away for a piece already dying or
    /// blocked, so a second trigger does nothing.
    /// </summary>
    private void ExplodePowerUp()
    {
        if (Morrendo == true) return;
        if (Blocked == true) return;

        List<BoardTab> TokenToBreakList = new List<BoardTab>();

        if (Info.TipoToken == TipoToken.OnboardPowerUp01)
        {
            // Each target is filtered in the loop below, which skips tabs that come back empty,
            // hidden, blocked, unkillable or null.
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna - 2, AnexadoEm.Linha - 2));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna + 2, AnexadoEm.Linha - 2));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna - 1, AnexadoEm.Linha - 1));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna + 1, AnexadoEm.Linha - 1));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna - 1, AnexadoEm.Linha + 1));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna + 1, AnexadoEm.Linha + 1));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna - 2, AnexadoEm.Linha + 2));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna + 2, AnexadoEm.Linha + 2));
        }
        else if (Info.TipoToken == TipoToken.OnboardPowerUp03)
        {
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna - 1, AnexadoEm.Linha));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna - 2, AnexadoEm.Linha));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna - 3, AnexadoEm.Linha));

            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna + 1, AnexadoEm.Linha));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna + 2, AnexadoEm.Linha));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna + 3, AnexadoEm.Linha));

            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha - 1));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha - 2));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha - 3));

            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha + 1));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha + 2));
            TokenToBreakList.Add(Board.board.BoardTabinColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha + 3));
        }
        else if (Info.TipoToken == TipoToken.OnboardPowerUp02a)
        {
            // The projectiles do the clearing themselves; this piece is only marked Morrendo so
            // that Update fades it out.
            ExplodePowerUp2 Arrow1 = PoolManager.Pools["BoardItems"].Spawn("ExplodePowerUp2", transform.position, Quaternion.identity).GetComponent<ExplodePowerUp2>();
            Arrow1.Play(ExplodePowerUp2Direction.Left, Ease.InSine);
            ExplodePowerUp2 Arrow2 = PoolManager.Pools["BoardItems"].Spawn("ExplodePowerUp2", transform.position, Quaternion.identity).GetComponent<ExplodePowerUp2>();
            Arrow2.Play(ExplodePowerUp2Direction.Right, Ease.InSine);

            MasterAudio.PlaySound("sfx_firework");

            Morrendo = true;
            return;
        }
        else if (Info.TipoToken == TipoToken.OnboardPowerUp02b)
        {
            MasterAudio.PlaySound("sfx_firework");
            ExplodePowerUp2 Arrow1 = PoolManager.Pools["BoardItems"].Spawn("ExplodePowerUp2", transform.position, Quaternion.identity).GetComponent<ExplodePowerUp2>();
            Arrow1.Play(ExplodePowerUp2Direction.Up, Ease.InSine);
            ExplodePowerUp2 Arrow2 = PoolManager.Pools["BoardItems"].Spawn("ExplodePowerUp2", transform.position, Quaternion.identity).GetComponent<ExplodePowerUp2>();
            Arrow2.Play(ExplodePowerUp2Direction.Down, Ease.InSine);

            Morrendo = true;
            return;
        }

        // Separate delay counters per arm of the plus, so cells further out along an arm start
        // their particle later. The right arm steps by 0.02 and the others by 0.01: right-arm
        // cells get 0, 0.02 and 0.04, left-arm cells 0, 0.01 and 0.02.
        float Delay = 0f;
        float DelayRight = 0f;
        float DelayLeft = 0f;
        float DelayUp = 0f;
        float DelayDown = 0f;
        int RandomIndex = Random.Range(1, 2000);


        foreach (BoardTab Tab in TokenToBreakList)
        {
            // Only visible, unblocked, killable pieces are targeted; chests fail PodeSerMorto.
            if (Tab && Tab.Visible == true && Tab.Token != null && Tab.Token.Blocked == false && Tab.Token.PodeSerMorto())
            {
                // Locked pieces are not blocked here, so their lock can still take the hit later.
                if (Tab.Token.PresoPattern == "")
                {
                    Tab.Token.SetBlocked("ExploderPowerUp");
                }

                if (Info.TipoToken == TipoToken.OnboardPowerUp01)
                {
                    ExplodePowerUp01Trail.Spawn(this, Tab.Token);

                    if (Tab.Token.Info.TipoToken == TipoToken.Token && Tab.Token.PresoPattern == "")
                    {
                        // Plain unlocked targets shake at speed 5, which Treme turns into a
                        // 0.2-second shake.
                        Tab.Token.Treme(5f);
                    }
                }
                else if (Info.TipoToken == TipoToken.OnboardPowerUp03)
                {
                    // The cell's position relative to this piece picks which arm's delay counter
                    // it uses.
                    if (AnexadoEm.Coluna < Tab.Coluna)
                    {
                        Delay = DelayRight;
                        DelayRight += 0.02f;
                    }
                    else if (AnexadoEm.Coluna > Tab.Coluna)
                    {
                        Delay = DelayLeft;
                        DelayLeft += 0.01f;
                    }
                    else if (AnexadoEm.Linha > Tab.Linha)
                    {
                        Delay = DelayUp;
                        DelayUp += 0.01f;
                    }
                    else if (AnexadoEm.Linha < Tab.Linha)
                    {
                        Delay = DelayDown;
                        DelayDown += 0.01f;
                    }

                    BombParticle bp = PoolManager.Pools["BoardItems"].Spawn("BombParticle", transform.position, Quaternion.identity).GetComponent<BombParticle>();
                    // The BombParticle receives the target and its delay; the target is blocked
                    // right after so it cannot be matched or moved while the particle travels.
                    bp.Play(Tab.Token, Delay);

                    Tab.Token.SetBlocked("ExplodePowerUp - PowerUp");

                    Delay += 0.01f;
                }

            }
        }
        if (Info.TipoToken == TipoToken.OnboardPowerUp01)
        {
            MasterAudio.PlaySound("sfx_powerup1", delaySoundTime: 0.2f);
            // The inner sprite vanishes at once, while the root transform runs its own shrink
            // below.
            tokenSprite.transform.localScale = Vector3.zero;
            PoolManager.Pools["BoardItems"].Spawn("BottleOpen", transform.position, Quaternion.identity);
            // Alpha fades to 0 between 0.5 s and 1.0 s, which is when the 1-second shrink ends.
            DOTween.To(() => { return Alpha; }, x =>
            {
                Alpha = x;
            }, 0f, 0.5f).SetDelay(0.5f);



            // Morrendo stays false until the shrink finishes. At that point Morrendo is set before
            // calling Mata, so Mata's call back into ExplodePowerUp returns at once, and Update's
            // fade (Alpha already near 0) despawns the piece.
            Blocked = true;
            SetAnimandoTween(1);
            transform.DOScale(new Vector3(0f, 0f, 1f), 1f).OnComplete(() =>
            {
                if (Morrendo == false)
                {
                    Morrendo = true;
                    Mata(1f);
                }
            }).SetEase(Ease.InBounce);
            return;
        }
        else if (Info.TipoToken == TipoToken.OnboardPowerUp03)
        {
            // Morrendo is set at once, so Update's fade runs alongside the 1.4-second shrink and
            // the camera shake.
            Morrendo = true;
            PoolManager.Pools["BoardItems"].Spawn("ExplodeBomb", transform.position, Quaternion.identity);
            SetAnimandoTween(1.4f);
            transform.DOScale(new Vector3(0f, 0f, 1f), 1.4f).OnComplete(() =>
            {
                Mata(1f);
            });
            MasterAudio.PlaySound("sfx_bomb_emplode");

            CameraShake.ShakeAll();
        }

        Morrendo = true;
    }
    /// <summary>
    /// Only ever extends the pending tween time. With 0.5 left, asking for 0.2 keeps 0.5.
    /// </summary>
    private void SetAnimandoTween(float valuetoset)
    {
        if (AnimandoTweenTickCount < valuetoset)
        {
            AnimandoTweenTickCount = valuetoset;
        }
    }

    /// <summary>
    /// The block is temporary: FixedUpdate clears both it and the reason after 2 seconds.
    /// </summary>
    public void SetBlocked(string Reason)
    {
        Blocked = true;
        BlockedReason = Reason;
    }

    /// <summary>
    /// Pool callback that resets every per-life field so a reused instance starts clean, then
    /// registers it in TokenList. EmMovimento = 2 keeps the new piece unfocusable for its first
    /// frames.
    /// </summary>
    public void OnSpawned()
    {
        tokenSprite.transform.localScale = Vector3.one;
        FakeToken.gameObject.SetActive(false);
        TokenArrow.gameObject.SetActive(false);
        BlockedReason = "";
        this.NasceuViaLoading = false;
        BlockedTickCount = 0f;
        ChestSprite.gameObject.SetActive(false);
        ChestSprite.transform.DOKill();   // a chest's endless sway and pulse from an earlier life
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<Animator>().enabled = false;
        AnimandoTween = false;
        ThingEat.gameObject.SetActive(false);
        tokenSprite.gameObject.SetActive(true);
        JaChecouLaterais = false;
        transform.eulerAngles = Vector3.zero;
        FadeOutMultiplier = 1f;
        transform.localScale = Vector3.one;
        tokenSprite.transform.localScale = Vector3.one;
        arrowSpriteAnim.gameObject.SetActive(false);
        EmMovimento = 2;
        TempoParado = 0f;
        tokenSprite.sortingOrder = 5;
        Aparecendo = true;
        Morrendo = false;
        Blocked = false;
        Info.PodeCair = true;
        tokenSprite.transform.localScale = Vector3.one;
        JaQuebrouCoisasEmbaixo = false;
        SpawnAoMorrer = "";
        Rotation = 0f;
        // Goes through the property, so PresoSprite is hidden as well.
        PresoPattern = "";
        GetComponent<Renderer>().enabled = true;
        Board.board.TokenList.Add(this);
    }
    /// <summary>
    /// Read by CombinaCom while the board is in its loading-hint mode; OnSpawned clears it.
    /// </summary>
    public bool NasceuViaLoading = false;
    /// <summary>
    /// Doubled-reward badge, toggled in FixedUpdate.
    /// </summary>
    public GameObject DoubleToken;
    /// <summary>
    /// Pool callback on removal. It first spawns the SpawnAoMorrer replacement into the cell the
    /// piece last occupied, then unlinks the piece and clears its match lists. It also credits
    /// statistics, power-up savings and objectives by type and unregisters the piece from the board
    /// lists.
    /// </summary>
    public void OnDespawned()
    {
        if (HintArrow.instance != null)
        {
            HintArrow.instance.Hide();
        }

        // Despawn sets AnexadoEm to null before the pool calls this method, which leaves the cell
        // in _lastanexasdoem. The current link is only used when nothing was recorded.
        BoardTab Tab = _lastanexasdoem;
        if (!Tab)
        {
            Tab = AnexadoEm;
        }

        if (SpawnAoMorrer == "OnboardPowerUp01")
        {
            Board.board.Tabs[Tab.Coluna, Tab.Linha].SpawnToken(true, TipoToken.OnboardPowerUp01);
        }
        else if (SpawnAoMorrer == "OnboardPowerUp02a")
        {
            Board.board.Tabs[Tab.Coluna, Tab.Linha].SpawnToken(true, TipoToken.OnboardPowerUp02a);
        }
        else if (SpawnAoMorrer == "OnboardPowerUp02b")
        {
            Board.board.Tabs[Tab.Coluna, Tab.Linha].SpawnToken(true, TipoToken.OnboardPowerUp02b);
        }
        else if (SpawnAoMorrer == "OnboardPowerUp03")
        {
            Board.board.Tabs[Tab.Coluna, Tab.Linha].SpawnToken(true, TipoToken.OnboardPowerUp03);
        }
        else if (SpawnAoMorrer == "Thing")
        {
            Board.board.Tabs[Tab.Coluna, Tab.Linha].SpawnToken(true, TipoToken.Thing);
        }
        else if (SpawnAoMorrer != "")
        {
            // Any other name is treated as a plain token's sprite: the new piece is retyped to it
            // and pops in from zero scale over 0.5 s.
            Token SpawnedNewToken = Board.board.Tabs[Tab.Coluna, Tab.Linha].SpawnToken(true, TipoToken.Token);
            SpawnedNewToken.TrocaTipo(SpawnAoMorrer);
            SpawnedNewToken.transform.localScale = Vector3.zero;
            SpawnedNewToken.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce);
        }

        if (AnexadoEm)
        {
            // If the cell still points here, the property clears both sides. If another piece
            // already took the cell, only this side's reference is dropped, so the newcomer stays
            // attached.
            if (AnexadoEm.Token == this)
            {
                AnexadoEm = null;

            }
            else
            {

                this._anexasdoem = null;
            }
        }



        CombinandoCom.Clear();
        CombinandoComColuna.Clear();
        CombinandoComLinha.Clear();

        // Each destroyed plain token adds 1 to every unlocked power-up's saved count, or 2 when
        // the board has ExtraTokenReward.
        if (Info.TipoToken == TipoToken.Token)
        {
            Board.board.Statistics.Tokens++;

            foreach (PowerUpSave pus in Main.main.Player.SaveData.PowerUp)
            {
                if (pus.Unlocked == true)
                {
                    pus.Tokens += (Board.board.ExtraTokenReward == true ? 2 : 1);
                }
            }
        }
        if (Info.TipoToken == TipoToken.Stone) Board.board.Objectives.Stone.QtdeCompleted += 1;
        // Box pieces count toward the Crystal objective.
        if (Info.TipoToken == TipoToken.Box) Board.board.Objectives.Crystal.QtdeCompleted += 1;
        if (Info.TipoToken == TipoToken.Thing) Board.board.Objectives.Thing.QtdeCompleted += 1;

        Board.board.TokenList.Remove(this);
        Board.board.GrowThingsList.Remove(this);

        if (Info.TipoToken == TipoToken.Chest)
        {
            Board.board.ChestList.Remove(this);
        }
    }

    /// <summary>
    /// Picks a random plain token that is free to fall, or null if there is none. The loop runs
    /// backwards because PodeCair removes inactive pieces from TokenList while it is being walked.
    /// </summary>
    public static Token RandomToken()
    {
        List<Token> TokensPossiveisAEditar = new List<Token>();
        for (int i = Board.board.TokenList.Count - 1; i >= 0; i--)
        {
            Token token = Board.board.TokenList[i];
            if (token)
            {
                if (token.PodeCair() == true && token.Info.TipoToken == TipoToken.Token)
                {
                    TokensPossiveisAEditar.Add(token);
                }
            }
        }
        if (TokensPossiveisAEditar.Count <= 0) return null;
        return TokensPossiveisAEditar[Random.Range(0, TokensPossiveisAEditar.Count)];
    }
    /// <summary>
    /// Picks a random non-plain piece that has finished appearing and is not dying, blocked or
    /// tweening. The second list, plain pieces that are locked or stand on a special cell, is tried
    /// only when the first is empty; null when both are empty.
    /// </summary>
    public static Token RandomTokenPreso()
    {
        List<Token> TokensPossiveisAEditar = new List<Token>();
        List<Token> TokensPossiveisAEditarFallback = new List<Token>();
        foreach (Token T in Board.board.TokenList)
        {
            if (T)
            {
                if (T.Info.TipoToken != TipoToken.Token)
                {
                    if (T.Aparecendo == false && T.Morrendo == false && T.Blocked == false && T.BlockedMatchTickCount <= 0 && T.AnimandoTweenTickCount <= 0)
                    {
                        TokensPossiveisAEditar.Add(T);
                    }
                }
                else if (T && T.Info.TipoToken == TipoToken.Token)
                {
                    if (T.PresoPattern != "" || T.AnexadoEm.TokenSpecial > 0)
                    {
                        TokensPossiveisAEditarFallback.Add(T);

                    }
                }
            }

        }

        if (TokensPossiveisAEditar.Count > 0)
        {
            return TokensPossiveisAEditar[Random.Range(0, TokensPossiveisAEditar.Count)];
        }
        else if (TokensPossiveisAEditarFallback.Count > 0)
        {
            return TokensPossiveisAEditarFallback[Random.Range(0, TokensPossiveisAEditarFallback.Count)];

        }

        return null;
    }

    /// <summary>
    /// Fires the crossbow power-up. The UI is blocked for 2 s and arrow mode is ended, then the
    /// board's two arrow sprites slide away and hide. After 1.5 s two arrows start 40 units left of
    /// column 0 and fly right along the focused piece's row and the row above it. The row is read
    /// from LevelPowerUpBar.instance.TokenEmFoco before the board's own focus is cleared.
    /// </summary>
    IEnumerator UseCrossBow()
    {
        Main.main.SetBlockedUITickCount(2f);
        HeroBar.instance.UseArrow();

        Board.board.UsingArrow = false;

        HeroBar.instance.UseCompleted();

        BoardTab TabEmFoco = Board.board.Tabs[0, LevelPowerUpBar.instance.TokenEmFoco.AnexadoEm.Linha];
        BoardTab TabEmFocoCima = Board.board.Tabs[0, LevelPowerUpBar.instance.TokenEmFoco.AnexadoEm.Linha - 1];

        Board.board.TokenEmFoco = null;
        Board.board.TokenMouseOver = null;

        // Each board arrow slides 80 left after 0.5 s, then another 40 after 1 s, and is hidden
        // when done.
        Board.board.Arrow1.transform.DOLocalMoveX(-80f, 0.5f).SetRelative().SetDelay(0.5f);
        Board.board.Arrow2.transform.DOLocalMoveX(-80f, 0.5f).SetRelative().SetDelay(0.5f);
        Board.board.Arrow1.transform.DOLocalMoveX(-40f, 0.5f).SetRelative().SetDelay(1f).OnComplete(() =>
        {
            Board.board.Arrow1.gameObject.SetActive(false);
        });
        Board.board.Arrow2.transform.DOLocalMoveX(-40f, 0.5f).SetRelative().SetDelay(1f).OnComplete(() =>
        {
            Board.board.Arrow2.gameObject.SetActive(false);
        });
        yield return new WaitForSeconds(1.5f);

        ExplodePowerUp2 Arrow1 = PoolManager.Pools["BoardItems"].Spawn("Arrow", GameUtils.Translate(TabEmFoco.transform.position, -40, 0, 0), Quaternion.identity).GetComponent<ExplodePowerUp2>();
        Arrow1.Play(ExplodePowerUp2Direction.Right, Ease.Linear);
        MasterAudio.PlaySound("sfx_arrow");

        ExplodePowerUp2 Arrow2 = PoolManager.Pools["BoardItems"].Spawn("Arrow", GameUtils.Translate(TabEmFocoCima.transform.position, -40, 0, 0), Quaternion.identity).GetComponent<ExplodePowerUp2>();
        Arrow2.Play(ExplodePowerUp2Direction.Right, Ease.Linear);
        MasterAudio.PlaySound("sfx_arrow");
        yield return null;
    }

    /// <summary>
    /// Click handling, in order: it ignores clicks over UI, outside play, while the UI is blocked,
    /// with no moves available or with multi-touch. Next it fires the crossbow if arrow mode is on,
    /// and detonates a power-up that is clicked a second time. Finally it either starts or ends a
    /// chain, or selects and swaps pieces.
    /// </summary>
    private void OnMouseDown()
    {
        //desabilita se estiver em cima de algo de UI
        if (EventSystem.current.IsPointerOverGameObject()) return;

        if (Board.board.Status != BoardStatus.bsPlaying) return;
        if (Main.main.BlockedUITickCount > 0) return;
        if (Board.board.HaveMovementsAvailable() == false) return;
        if (Input.touchCount > 1) return;


        if (Board.board.UsingArrow == true && Board.board.TokenMouseOver)
        {
            StartCoroutine(UseCrossBow());
            return;
        }

        //se ja tem um selecionado e clicou neste de novo
        if (Board.board.TokenSelecionado == this && this.Info.TipoToken >= TipoToken.OnboardPowerUp01)
        {
            ExplodePowerUp();
        }

        if (PodeFocar() == false)
        {
            return;
        }

        //se pode focar
        if (Board.board.ChainMode)
        {
            if (!(Board.board.TokenSelecionado && Board.board.TokenSelecionado.Info.TipoToken >= TipoToken.OnboardPowerUp01))
            {
                if (this.Info.TipoToken >= TipoToken.OnboardPowerUp01)
                {
                    Board.board.ChainList.Clear();
                    Board.board.TokenSelecionado = this;
                    return;
                }
                else
                {
                    Board.board.TokenSelecionado = null;
                    Board.board.TokenEmFoco = null;
                    if (CheckChainModeCombo()) return;

                    Board.board.ChainList.Clear();
                    Board.board.ChainList.Add(this);
                    return;
                }
            }
        }

        // Swap mode: the first click selects. A second click on an adjacent piece swaps the two
        // and clears the selection; on a non-adjacent piece it moves the selection there.
        if (Board.board.TokenSelecionado == null)
        {
            Board.board.TokenSelecionado = this;
        }
        else
        {
            if (EstaDoLadinho(Board.board.TokenSelecionado))
            {
                TrocaPosicoes(Board.board.TokenSelecionado);
                Board.board.TokenSelecionado = null;
            }
            else
            {
                Board.board.TokenSelecionado = this;
            }
        }
    }

    /// <summary>
    /// Finishes a chain when the pointer is pressed or released on its first or last piece and the
    /// chain has at least three pieces. Returns true only when the chain was cashed in.
    /// </summary>
    private bool CheckChainModeCombo()
    {
        if (Board.board.ChainMode && Board.board.ChainList.Count >= 1)
        {
            if (this == Board.board.ChainList[Board.board.ChainList.Count - 1] || this == Board.board.ChainList[0])
            {
                if (Board.board.ChainList.Count > 2)
                {
                    // UltimoTokenChain is set before FazCombinacao, because that method uses it
                    // for where the score appears and where a chain power-up spawns; it is cleared
                    // again right after.
                    Board.board.UltimoTokenChain = Board.board.ChainList[Board.board.ChainList.Count - 1];
                    CombinandoCom.Clear();
                    // The chain is copied into CombinandoCom before ClearFocusedChainTokens
                    // empties ChainList.
                    CombinandoCom.AddRange(Board.board.ChainList);
                    ClearFocusedChainTokens();
                    Board.board.FezMovimentoValido();
                    FazCombinacao();
                    CombinandoCom.Clear();

                    Board.board.UltimoTokenChain = null;
                    Board.board.LastMovementTickCount = 0;
                    Board.board.ParadoTickCount = 0;
                    // Reset after a chain match, as after a swap, so the board's idle and no-moves
                    // timers restart.
                    Board.board.CheckNoMoreMoves = 0;

                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Hover handling. In chain mode it shortens or extends the chain. In swap mode it finishes a
    /// drag-swap when the left button is held over a neighbour of the selected piece, and moves the
    /// focus marker. The play-status check is skipped in editor mode.
    /// </summary>
    void OnMouseEnter()
    {

        if (!Board.board.EditorMode)
        {
            if (Board.board.Status != BoardStatus.bsPlaying) return;

        }

        Board.board.TokenMouseOver = this;

        if (PodeFocar(false) == true)
        {
            if (Board.board.ChainMode)
            {
                // Moving back onto an earlier chain member drops everything after it. With chain
                // [A,B,C,D], entering B (index 1) removes 2 items from index 2, leaving [A,B]. The
                // scan starts at Count-2 so re-entering the last member changes nothing.
                for (int i = Board.board.ChainList.Count - 2; i >= 0; i--)
                {
                    if (Board.board.ChainList[i] == this)
                    {
                        Board.board.ChainList.RemoveRange(i + 1, Board.board.ChainList.Count - i - 1);
                        return;
                    }
                }

                if (Board.board.ChainList.Count >= 1)
                {
                    // A piece joins only if it matches the chain's first piece (same plain ID) and
                    // touches the current last piece in any of the eight directions. CombinaCom
                    // can also set up the help overlay as a side effect.
                    if (CombinaCom(new Token[] { Board.board.ChainList[0] }))
                    {
                        Token UltimoDaChain = Board.board.ChainList[Board.board.ChainList.Count - 1];
                        if (UltimoDaChain != this)
                        {
                            if (UltimoDaChain.AnexadoEm.Coluna == AnexadoEm.Coluna && UltimoDaChain.AnexadoEm.Linha == AnexadoEm.Linha + 1 ||
                            UltimoDaChain.AnexadoEm.Coluna == AnexadoEm.Coluna && UltimoDaChain.AnexadoEm.Linha == AnexadoEm.Linha - 1 ||
                            UltimoDaChain.AnexadoEm.Coluna - 1 == AnexadoEm.Coluna && UltimoDaChain.AnexadoEm.Linha == AnexadoEm.Linha + 1 ||
                            UltimoDaChain.AnexadoEm.Coluna - 1 == AnexadoEm.Coluna && UltimoDaChain.AnexadoEm.Linha == AnexadoEm.Linha ||
                            UltimoDaChain.AnexadoEm.Coluna - 1 == AnexadoEm.Coluna && UltimoDaChain.AnexadoEm.Linha == AnexadoEm.Linha - 1 ||
                            UltimoDaChain.AnexadoEm.Coluna + 1 == AnexadoEm.Coluna && UltimoDaChain.AnexadoEm.Linha == AnexadoEm.Linha + 1 ||
                            UltimoDaChain.AnexadoEm.Coluna + 1 == AnexadoEm.Coluna && UltimoDaChain.AnexadoEm.Linha == AnexadoEm.Linha ||
                            UltimoDaChain.AnexadoEm.Coluna + 1 == AnexadoEm.Coluna && UltimoDaChain.AnexadoEm.Linha == AnexadoEm.Linha - 1)
                            {
                                Board.board.ChainList.Add(this);
                            }
                        }
                    }

                }
            }
            else
            {
                if (PodeFocar() == true)
                {//quando passa o mouse por cima

                    ShinePos = 0;

                    //verifica se tá trocando posição onde veio do botao esquerdo do mouse pressionado
                    if (Input.GetMouseButton(0) && Board.board.TokenSelecionado != null && Board.board.TokenSelecionado != this)
                    {
                        if (EstaDoLadinho(Board.board.TokenSelecionado) == true)
                        {
                            TrocaPosicoes(Board.board.TokenSelecionado);
                            Board.board.TokenSelecionado = null;
                        }
                        else
                        {
                            return;
                        }
                    }



                    Board.board.TokenEmFoco = this;
                    Board.board.Foco.transform.position = this.transform.position;
                    Board.board.Foco.GetComponent<Renderer>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Releasing on an end of the chain cashes it in, the same as clicking there.
    /// </summary>
    private void OnMouseUp()
    {
        if (Board.board.Status != BoardStatus.bsPlaying) return;
        CheckChainModeCombo();
    }

    void OnMouseExit()
    {
        Board.board.TokenMouseOver = null;

        Board.board.TokenEmFoco = null;
        Board.board.Foco.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Adds this piece and every 4-neighbour sharing its TokenID to TokensSelecionados, flood-fill
    /// style. The Contains test both stops revisits and ends the recursion.
    /// </summary>
    public void SelecionaVizinhos()
    {
        if (!Board.board.TokensSelecionados.Contains(this))
        {
            Board.board.TokensSelecionados.Add(this);
            Token TokenNoLado;

            TokenNoLado = Board.board.BoardTokenInColunaLinha(AnexadoEm.Coluna - 1, AnexadoEm.Linha);
            if (TokenNoLado)
            {
                if (TokenNoLado.TokenID == this.TokenID)
                {
                    TokenNoLado.SelecionaVizinhos();
                }
            }

            TokenNoLado = Board.board.BoardTokenInColunaLinha(AnexadoEm.Coluna + 1, AnexadoEm.Linha);
            if (TokenNoLado)
            {
                if (TokenNoLado.TokenID == this.TokenID)
                {
                    TokenNoLado.SelecionaVizinhos();
                }
            }

            TokenNoLado = Board.board.BoardTokenInColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha - 1);
            if (TokenNoLado)
            {
                if (TokenNoLado.TokenID == this.TokenID)
                {
                    TokenNoLado.SelecionaVizinhos();
                }
            }

            TokenNoLado = Board.board.BoardTokenInColunaLinha(AnexadoEm.Coluna, AnexadoEm.Linha + 1);
            if (TokenNoLado)
            {
                if (TokenNoLado.TokenID == this.TokenID)
                {
                    TokenNoLado.SelecionaVizinhos();
                }
            }
        }
    }
    /// <summary>
    /// Swaps this piece's cell with trocaCom's and tweens both over 0.2 s. Both get TempoParado =
    /// -1, which marks them as the most recently moved pieces. Only the forward swap schedules
    /// AcabouSwap; a swap back (Voltando) does not, so a rejected move cannot bounce forever.
    /// </summary>
    void TrocaPosicoes(Token trocaCom, bool Voltando = false)
    {
        if (Board.board.HaveMovementsAvailable() == false) return;

        trocaCom.TempoParado = -1;
        this.TempoParado = -1;

        this.FazendoSwapCom = trocaCom;
        trocaCom.FazendoSwapCom = this;

        BoardTab TabDoOutro = trocaCom.AnexadoEm;
        BoardTab MinhaTab = this.AnexadoEm;
        // Both links are cleared before reassigning. Otherwise giving trocaCom its new cell would
        // clear the cell this piece had just taken, because the setter nulls the old tab's Token.
        trocaCom.AnexadoEm = null;
        this.AnexadoEm = null;
        this.AnexadoEm = TabDoOutro;
        trocaCom.AnexadoEm = MinhaTab;

        SetAnimandoTween(0.2f);
        trocaCom.SetAnimandoTween(0.2f);

        if (Voltando == false)
        {
            transform.DOMove(trocaCom.transform.position, 0.2f).SetEase(Ease.OutSine).OnComplete(AcabouSwap);
        }
        else
        {
            transform.DOMove(trocaCom.transform.position, 0.2f).SetEase(Ease.OutSine);
        }

        trocaCom.transform.DOMove(this.transform.position, 0.2f).SetEase(Ease.OutSine);

        MasterAudio.PlaySound("sfx-token-swap");
        MasterAudio.PlaySound("sfx-token-move");
    }
    /// <summary>
    /// Runs when a player swap lands. It recomputes matches for both pieces. With
    /// CanMoveWithoutMatch, a swap that makes a match or involves a power-up (enum value 9 or
    /// above) adds to the hero's LastMoveUnlocked. Otherwise a swap with no match detonates any
    /// power-up involved, or swaps back with the wrong-move sound. All other cases detonate
    /// involved power-ups, clear the computed lists and report a valid move; this method itself
    /// does not call FazCombinacao.
    /// </summary>
    void AcabouSwap()
    {
        Board.board.ParadoTickCount = 0;
        Board.board.CheckNoMoreMoves = 0f;

        this.TempoParado = 0;
        FazendoSwapCom.TempoParado = 0;

        this.CheckCombinandoCom();
        this.FazendoSwapCom.CheckCombinandoCom();

        if (Board.board.CanMoveWithoutMatch)
        {
            if (this.CombinandoComTotal >= 2 || this.Info.TipoToken >= TipoToken.OnboardPowerUp01 || FazendoSwapCom.Info.TipoToken >= TipoToken.OnboardPowerUp01 || FazendoSwapCom.CombinandoComTotal >= 2)
            {
                HeroBar.instance.ActiveHero.LastMoveUnlocked += 1;
            }
        }

        if (Board.board.CanMoveWithoutMatch == false && this.CombinandoComTotal == 0 && FazendoSwapCom.CombinandoComTotal == 0)
        {
            if (this.Info.TipoToken >= TipoToken.OnboardPowerUp01)
            {
                //explode powerup
                ExplodePowerUp();
                if (FazendoSwapCom.Info.TipoToken >= TipoToken.OnboardPowerUp01)
                {
                    FazendoSwapCom.ExplodePowerUp();
                }
            }
            else if (FazendoSwapCom.Info.TipoToken >= TipoToken.OnboardPowerUp01)
            {
                FazendoSwapCom.ExplodePowerUp();
            }
            else
            {
                TrocaPosicoes(FazendoSwapCom, true);
                MasterAudio.PlaySound("sfx-wrong-move");
            }

            // The partner link is cleared on both pieces before returning; the swap back started
            // above does not use it.
            FazendoSwapCom.FazendoSwapCom = null;
            FazendoSwapCom = null;
            return;
        }
        else
        {
            if (this.Info.TipoToken >= TipoToken.OnboardPowerUp01)
            {
                ExplodePowerUp();
            }
            if (FazendoSwapCom.Info.TipoToken >= TipoToken.OnboardPowerUp01)
            {
                FazendoSwapCom.ExplodePowerUp();
            }

            FazendoSwapCom.CombinandoCom.Clear();
            this.CombinandoCom.Clear();
            FazendoSwapCom.FazendoSwapCom = null;
            FazendoSwapCom = null;
            Board.board.FezMovimentoValido();
        }
    }


    /// <summary>
    /// Decides whether a swap between this piece and the selected one is allowed. It returns false
    /// for null or unattached pieces and true for any pair when CanMoveAnyToken is set. Otherwise
    /// it accepts the 8 surrounding cells when CanMoveDiagonal is set, or else only the 4
    /// orthogonal ones.
    /// </summary>
    private bool EstaDoLadinho(Token tokenSelecionado)
    {
        if (tokenSelecionado == null || !tokenSelecionado.AnexadoEm) return false;

        if (Board.board.CanMoveAnyToken == true)
            return true;

        if (Board.board.CanMoveDiagonal == true)
        {
            if (tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha - 1 ||
                tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna - 1 && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha ||
                tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha + 1 ||
                tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna + 1 && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha || 
                 tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna + 1 && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha + 1 ||
                 tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna + 1 && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha - 1 ||
                 tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna - 1 && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha + 1 ||
                 tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna - 1 && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha - 1)
                return true;
            else
                return false;
        }
        else
        {
            if (tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha - 1 ||
                tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna - 1 && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha ||
                tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha + 1 ||
                tokenSelecionado.AnexadoEm.Coluna == AnexadoEm.Coluna + 1 && tokenSelecionado.AnexadoEm.Linha == AnexadoEm.Linha)
                return true;
            else
                return false;
        }
    }

    /// <summary>
    /// A match partner must pass the light focus check, be outside its match cooldown and be a
    /// plain token.
    /// </summary>
    public bool PodeCombinar()
    {
        return PodeFocar(false) && BlockedMatchTickCount <= 0 && this.Info.TipoToken == TipoToken.Token;
    }
    /// <summary>
    /// Light check: attached, not moving, dying, blocked, appearing or tweening. The full check
    /// (the default) also requires no lock and Info.PodeCair, which is what player input uses.
    /// </summary>
    public bool PodeFocar(bool _ChecagemCompleta = true)
    {
        bool Result = (EmMovimento == 0 && Morrendo == false) && AnexadoEm != null &&
            Blocked == false && Aparecendo == false && AnimandoTween == false && AnimandoTweenTickCount <= 0;

        if (_ChecagemCompleta == true)
        {
            Result = Result == true &&
                  PresoPattern == "" && Info.PodeCair == true;
        }


        return Result;
    }

    public bool NoFocoDoPoder()
    {
        return false;
    }


    /// <summary>
    /// Multiplied with the cell's sprite alpha in Update; the fade-in and fade-out both work by
    /// changing it.
    /// </summary>
    public float Alpha = 1f;
    /// <summary>
    /// Per-physics-step upkeep. It releases blocks after 2 s, counts down the match cooldown and
    /// gives back PodeCair after 1 s standing still. It also updates the selection and power-up
    /// highlights, keeps the piece counter-rotated against the board, collects chests that reached
    /// the bottom and shows the doubled-reward badge.
    /// </summary>
    public void FixedUpdate()
    {

        if (this.Blocked == true || this.BlockedReason != "")
        {
            // Example: at a 0.02 s fixed step a block is released after about 100 steps, whatever
            // set it.
            this.BlockedTickCount += Time.fixedDeltaTime;
            if (this.BlockedTickCount > 2f)
            {
                this.Blocked = false;
                this.BlockedReason = "";
                this.BlockedTickCount = 0;
            }
        }

        if (Board.board.EditorMode == true)
        {
            GetComponent<Collider>().enabled = false;
        }

        if (BlockedMatchTickCount > 0)
        {
            BlockedMatchTickCount = BlockedMatchTickCount - Time.fixedDeltaTime;
        }


        //ControlaPoderes
        if (Info.TipoToken == TipoToken.Token || Info.TipoToken >= TipoToken.Seaweed)
        {
            // Applies to plain tokens and types with enum value 8 or above: after a full second
            // standing still they may fall again and are unblocked.
            if (Info.PodeCair == false)
            {
                if (TempoParado >= 1f)
                {
                    Info.PodeCair = true;
                    Blocked = false;
                }
            }
        }

        _TokenSelecionadoEffect.enabled = ((AnexadoEm != null) && (Board.board.TokenSelecionado == this || Board.board.TokensSelecionados.Contains(this)));

        // Local rotation is the negated board rotation plus Rotation, so board tilts do not rotate
        // the piece's sprite on screen.
        this._transform.localEulerAngles = -new Vector3(Board.board.cachedTrasnform.localEulerAngles.x, Board.board.cachedTrasnform.localEulerAngles.y ,Board.board.cachedTrasnform.localEulerAngles.z + Rotation);

        if (LevelPowerUpBar.instance)
        {
            if (LevelPowerUpBar.instance.ActivePowerUp == null && Board.board.UsingArrow == false)
            {
                FocoChain.gameObject.SetActive(false);
                FocoPoder.gameObject.SetActive(false);
                FocoPoderTop.gameObject.SetActive(false);
                NotValid.gameObject.SetActive(false);
            }
            else
            {
                // When only the arrow is active, ActivePowerUp can be null. The UsingArrow test
                // comes first in both expressions, so it short-circuits before ActivePowerUp is
                // read.
                FocoPoder.gameObject.SetActive(((Board.board.UsingArrow == true || LevelPowerUpBar.instance.ActivePowerUp.PowerUp == LevelPowerUps.Switch || LevelPowerUpBar.instance.ActivePowerUp.PowerUp == LevelPowerUps.Staff) && LevelPowerUpBar.instance.TokensAfetados.Contains(this)));
                FocoPoderTop.gameObject.SetActive((Board.board.UsingArrow == false && LevelPowerUpBar.instance.ActivePowerUp.PowerUp != LevelPowerUps.Switch && LevelPowerUpBar.instance.ActivePowerUp.PowerUp != LevelPowerUps.Staff && LevelPowerUpBar.instance.TokensAfetados.Contains(this)));
                NotValid.gameObject.SetActive((Board.board.TokenMouseOver == this && !LevelPowerUpBar.instance.TokensAfetados.Contains(this)));
            }
        }


        if (Board.board.ChainMode)
        {
            FocoChain.gameObject.SetActive(Board.board.ChainList.Contains(this));
        }

        if (this.Info.TipoToken == TipoToken.Chest)
        {
            // A chest is collected once nothing visible lies below it in its column and it is
            // neither moving nor swapping; Despawn(true) is needed because plain Despawn ignores
            // chests.
            if (ChegouNoFinalDaTela() && EmMovimento == 0 && !FazendoSwapCom)
            {
                ChestCompleted.SpawnChest(this.transform.position);
                Despawn(true);
            }
        }

        if (this.Info.TipoToken == TipoToken.Chest && this.AnexadoEm != null)
        {
            this.ChestSprite.transform.localPosition = new Vector3(0, 0, -AnexadoEm.Coluna);
        }


        this.DoubleToken.gameObject.SetActive(Board.board.ExtraTokenReward && EstaNoObjetivo() == true && Board.board.Status == BoardStatus.bsPlaying);
    }

    /// <summary>
    /// True when every tab below this one in its column is hidden, which is also the case on the
    /// bottom row because the loop then does not run.
    /// </summary>
    private bool ChegouNoFinalDaTela()
    {
        if (!AnexadoEm)
        {
            return false;
        }

        bool HaVaziosEmbaixo = true;

        for (int i = AnexadoEm.Linha + 1; i <= Board.board.Info.TotalLinhas - 1; i++)
        {
            if (Board.board.Tabs[AnexadoEm.Coluna, i].Visible == true)
            {
                HaVaziosEmbaixo = false;
            }
        }

        return HaVaziosEmbaixo;
    }

    /// <summary>
    /// Per-frame work, in order: tween countdown, chain arrow, colour and hover pulse, and movement
    /// timers. Past the isPlaying gate come the landing bounce, the EmMovimento countdown, fade-out
    /// and despawn, fade-in, and sliding toward the attached cell.
    /// </summary>
    void Update()
    {
        if (AnimandoTweenTickCount > 0)
        {
            AnimandoTweenTickCount -= Time.deltaTime;
        }



        TokenArrow.gameObject.SetActive(FocoChain.gameObject.activeSelf == true && Board.board.ChainList.Count > 1 && this != Board.board.ChainList[Board.board.ChainList.Count - 1]);

        if (AnexadoEm != null)
        {
            // Lock, chest and fake overlays copy the main colour, so they fade together with the
            // piece.
            tokenSprite.color = new Color(tokenSprite.color.r, tokenSprite.color.g, tokenSprite.color.b, AnexadoEm.TabSprite.color.a * Alpha);
            PresoSprite.color = tokenSprite.color;
            ChestSprite.color = tokenSprite.color;
            FakeToken.color = tokenSprite.color;
            if (Morrendo == false && Blocked == false && Aparecendo == false && AnimandoTween == false)
            {

                if (Board.board.TokenEmFoco == this || FocoChain.gameObject.activeSelf)
                {
                    // Hover or chain membership grows the piece at 0.5 per second up to 1.1 (about
                    // 0.2 s); otherwise it shrinks back to 1 at the same rate.
                    transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime / 2, transform.localScale.y + Time.deltaTime / 2, transform.localScale.z);
                    if (transform.localScale.x > 1.1f)
                    {
                        this.transform.localScale = Vector3.one * 1.1f;
                    }
                }
                else
                {
                    transform.localScale = new Vector3(transform.localScale.x - Time.deltaTime / 2, transform.localScale.y - Time.deltaTime / 2, transform.localScale.z);
                    if (transform.localScale.x < 1f)
                    {
                        this.transform.localScale = Vector3.one;
                    }
                }
            }
        }

        //balança quando tá em movimento no eixo y
        this.TempoParado = this.TempoParado + Time.deltaTime;
        if (EmMovimento > 0)
        {
            MovimentoTime += Time.deltaTime;
        }
        else if (MovimentoTime > 0)
        {
            MovimentoTime -= Time.deltaTime;
        }
        else
        {
            MovimentoTime = 0;
        }
        if (MovimentoTime > 0.5f)
        {
            MovimentoTime = 0.5f;
        }


        // Stops here while the board is not playing, so pieces freeze in place and dying pieces do
        // not finish fading.
        if (Board.board.isPlaying() == false) return;

        //Mexe o token pra cima e pra baixo quando cai rapido, quando acaba de cair bate na linha e sobe
        if (NeedCheckPrecisaQuicar > 0)
        {
            NeedCheckPrecisaQuicar--;
            if (NeedCheckPrecisaQuicar == 0)
            {
                // Only landings after a long enough fall bounce. With MovimentoTime at its 0.5 cap
                // the piece hops 10 units up in 0.08 s and back in 0.05 s, and the 0.13 s tween
                // hold stops the slide code from fighting the hop.
                if (MovimentoTime > 0.2f)
                {
                    SetAnimandoTween(0.13f);
                    transform.DOLocalMoveY(5 + 10 * MovimentoTime, 0.08f).SetRelative().SetEase(Ease.OutSine);
                    transform.DOLocalMoveY(-5 - (10 * MovimentoTime), 0.05f).SetRelative().SetEase(Ease.OutSine).SetDelay(0.08f).SetEase(Ease.OutBounce);
                }
            }
        }

        if (EmMovimento > 0)
        {
            EmMovimento--;
        }
        if (Morrendo == true)
        {
            // Fade speed is the board's FadeOutSpeed times FadeOutMultiplier; at zero alpha the
            // piece runs its death effects and goes back to the pool.
            Alpha = Alpha - (Time.deltaTime * Board.board.Configuration.FadeOutSpeed) * FadeOutMultiplier;
            if (Alpha <= 0f)
            {
                this.BeforeDespawn();
                this.Despawn();
            }
        }
        if (Aparecendo == true)
        {
            Alpha = Alpha + (Time.deltaTime * Board.board.AparecendoSpeed);
            if (Alpha > 1f)
            {
                Alpha = 1f;
                Aparecendo = false;
            }
        }

        // Sliding is skipped while blocked, shuffling or running a scripted tween, so tweens own
        // the transform during those times.
        if (_anexasdoem != null && Blocked == false && !FazendoShuffleCom && AnimandoTweenTickCount <= 0)
        {
            if ((_transform.position.y != AnexadoEm.cachedTrasnform.position.y))
            {
                // Above the cell it falls at QuedaSpeed and snaps exactly onto the cell when it
                // overshoots; the exact snap is what lets the position comparisons here and in
                // NaPosicaoAnexado become equal.
                if (_transform.position.y > AnexadoEm.cachedTrasnform.position.y)
                {
                    this._transform.Translate(0, -Time.deltaTime * Board.board.Configuration.QuedaSpeed, 0);
                    Board.board.ParadoTickCount = 0;
                    if (_transform.position.y < AnexadoEm.cachedTrasnform.position.y)//Aparar!
                    {
                        this._transform.position = new Vector3(_transform.position.x, AnexadoEm.cachedTrasnform.position.y, _transform.position.z);

                        if (Caindo == true)
                        {
                            // The bounce check waits 4 frames after landing.
                            NeedCheckPrecisaQuicar = 4;
                        }
                        Caindo = false;
                        MasterAudio.PlaySound("sfx-token-move");
                    }
                }
                else
                {
                    Board.board.ParadoTickCount = 0;
                    // Below the cell it rises at a fixed 300 units per second but no higher than
                    // 30 above the cell. From there the falling branch brings it down, so rising
                    // pieces settle from above.
                    this._transform.Translate(0, Time.deltaTime * 300, 0);
                    if (_transform.position.y > AnexadoEm.cachedTrasnform.position.y + 30)
                    {
                        this._transform.position = new Vector3(_transform.position.x, AnexadoEm.cachedTrasnform.position.y + 30, _transform.position.z);
                    }
                }
                // Any vertical slide keeps the piece marked as moving and not standing still,
                // which keeps it unfocusable.
                this.TempoParado = 0;
                EmMovimento = 1;
            }



            //balança na horizontal
            if (_transform.position.x != AnexadoEm.cachedTrasnform.position.x)
            {
                if (_transform.position.x < AnexadoEm.cachedTrasnform.position.x)
                {
                    this._transform.Translate(Time.deltaTime * Board.board.Configuration.QuedaSpeed, 0, 0);
                    Board.board.ParadoTickCount = 0;
                    if (_transform.position.x > AnexadoEm.cachedTrasnform.position.x)//Aparar!
                    {
                        this._transform.position = new Vector3(AnexadoEm.cachedTrasnform.position.x, _transform.position.y, _transform.position.z);
                    }
                }
                else
                {
                    Board.board.ParadoTickCount = 0;
                    this._transform.Translate(-Time.deltaTime * Board.board.Configuration.QuedaSpeed, 0, 0);//Aparar!
                    if (_transform.position.x < AnexadoEm.cachedTrasnform.position.x)
                    {
                        this._transform.position = new Vector3(AnexadoEm.cachedTrasnform.position.x, _transform.position.y, _transform.position.z);
                    }
                }
                EmMovimento = 1;
                Board.board.LastMovementTickCount = 0;
                this.TempoParado = 0;
            }
        }
    }

    /// <summary>
    /// Death effects before the piece returns to the pool. For a plain token it lets the cell's
    /// special content react and credits matching objectives. It then breaks adjacent things once
    /// per life if QuebraLaterais allows. It also blocks the piece and resets the board's hint
    /// timer.
    /// </summary>
    public void BeforeDespawn(bool CriaPowerUp = true, bool QuebraLaterais = true, bool CheckQuebraCoisasEmBaixo = true)
    {

        this.Blocked = true;
        this.ShinePos = -1f;
        Board.board.HintTickCount = 0f;


        if (this.Info.TipoToken == TipoToken.Token && AnexadoEm && CheckQuebraCoisasEmBaixo == true)
        {
            if (AnexadoEm.TokenSpecial > 0 || AnexadoEm.TokenSpecial2 > 0)
            {
                AnexadoEm.KillSpecialTokenIfPossible(this);
            }

            CheckObjectiveParticle();

            // Recorded so the cell effects are known to have run.
            JaQuebrouCoisasEmbaixo = true;

        }

        if (Info.TipoToken == TipoToken.Token && QuebraLaterais == true)
        {
            //Quebra dos lados
            if (JaChecouLaterais == false)
                QuebraAnexadoLaterais();
        }


    }

    /// <summary>
    /// Only adds to objective counters; it spawns no particle.
    /// </summary>
    private void CheckObjectiveParticle()
    {
        SpawnParticleIfCan(Board.board.Objectives.Token1);
        SpawnParticleIfCan(Board.board.Objectives.Token2);
        SpawnParticleIfCan(Board.board.Objectives.Token3);
        SpawnParticleIfCan(Board.board.Objectives.Token4);
        SpawnParticleIfCan(Board.board.Objectives.Token5);
    }

    /// <summary>
    /// Credits one unit to an active, unfinished objective whose sprite ID equals this piece's
    /// sprite name.
    /// </summary>
    public void SpawnParticleIfCan(BoardObjective _objective)
    {
        if (_objective.ExistsAndNotCompleted() == true)
        {

            if (Info.TokenSprite == _objective.spriteID)
            {
                _objective.QtdeCompleted += 1;
            }
        }
    }

    /// <summary>
    /// Returns the piece to the pool. Chests need MataChest. The IsSpawned test makes a second call
    /// harmless. Clearing AnexadoEm first frees the cell and leaves it in _lastanexasdoem for
    /// OnDespawned.
    /// </summary>
    public void Despawn(bool MataChest = false)
    {

        if (Info.TipoToken == TipoToken.Chest && MataChest == false) return;

        if (PoolManager.Pools["BoardItems"].IsSpawned(transform))
        {
            AnexadoEm = null;
            PoolManager.Pools["BoardItems"].Despawn(transform);
        }
    }

    /// <summary>
    /// Sets up a spawned piece as _tipo on _startat. It is placed 10 units in front of the cell and
    /// given its sprite; _tokenID -1 keeps the sprite name Info.Configure chose, and an empty name
    /// picks a random available one. It starts transparent, fading in unless FadeIn is false or it
    /// is a Thing, and then gets the type's spawn animation.
    /// </summary>
    public void Init(BoardTab _startat, bool FadeIn, TipoToken _tipo, int _tokenID = -1)
    {
        Info.Configure(_tipo);
        this.gameObject.transform.localScale = Vector3.one;

        AnexadoEm = _startat;
        this.transform.position = new Vector3(AnexadoEm.transform.position.x, AnexadoEm.transform.position.y, AnexadoEm.transform.position.z - 10f);

        TrocaTipo(Info.TokenSprite, _tokenID);

        Alpha = 0f;
        this.gameObject.transform.parent = Board.board.transform;

        if (FadeIn == true && _tipo != TipoToken.Thing)
        {
            Aparecendo = true;
        }
        else
        {
            Aparecendo = false;
            Alpha = 1f;
        }

        // Bombs grow from zero over 0.5 s with the slide held for the same time.
        if (_tipo == TipoToken.Bomb)
        {
            gameObject.transform.localScale = Vector3.zero;
            SetAnimandoTween(0.5f);
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutBack);
        }
        if (_tipo == TipoToken.Thing)
        {
            // Things join the board's growth list, which OnDespawned leaves again.
            Board.board.GrowThingsList.Add(this);
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetTrigger("thing_01_basic");
        }
        if (_tipo == TipoToken.Lava)
        {
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetTrigger("lava_obs_01_full");
        }

        // Power-ups (enum value 9 and above) pop their sprite in over 0.5 s, staying unfocusable
        // through AnimandoTween until it ends.
        if (_tipo >= TipoToken.OnboardPowerUp01)
        {
            AnimandoTween = true;
            this.tokenSprite.transform.localScale = new Vector3(0f, 0f, 1f);
            SetAnimandoTween(0.5f);
            this.tokenSprite.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                AnimandoTween = false;
            });
        }
        // Chests hide the normal sprite, register on the board and loop forever between -8 and +8
        // degrees over 3 s and between 0.7 and 0.65 scale over 4 s.
        if (_tipo == TipoToken.Chest)
        {
            GetComponent<SpriteRenderer>().enabled = false;
            ChestSprite.gameObject.SetActive(true);
            Board.board.ChestList.Add(this);
            ChestSprite.transform.localEulerAngles = new Vector3(0f, 0f, -8f);
            ChestSprite.transform.DOLocalRotate(new Vector3(0f, 0f, +8f), 3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            ChestSprite.transform.localScale = Vector3.one * 0.7f;
            ChestSprite.transform.DOScale(new Vector3(0.65f, 0.65f, 0.65f), 4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
    }

    /// <summary>
    /// True if any lock keeps this piece from falling: blocked, Info.PodeCair off or a lock
    /// pattern.
    /// </summary>
    public bool TemAlgumaTravaParaCair()
    {
        return Blocked == true || Info.PodeCair == false || PresoPattern != "";
    }
    /// <summary>
    /// Whether the piece may be moved down now. An inactive GameObject removes itself from
    /// TokenList and reports true, which is why callers that walk TokenList go backwards.
    /// </summary>
    public bool PodeCair()
    {

        if (!gameObject.activeSelf)
        {
            Board.board.TokenList.Remove(this);
            return true;
        }

        return Aparecendo == false && Morrendo == false && Blocked == false && Info.PodeCair == true &&
                PresoPattern == "" && AnimandoTweenTickCount <= 0 && BlockedMatchTickCount <= 0;
    }
    /// <summary>
    /// Leaves both the cell and this piece unlinked; the cell is cleared directly before the
    /// property clears it again.
    /// </summary>
    public void Desanexa()
    {
        this.AnexadoEm.Token = null;
        this.AnexadoEm = null;
    }
    /// <summary>
    /// Clears a match around this piece. The kill list is this piece plus every token in the
    /// CombinandoCom lists of its partners. A large enough run with no power-up and no locked piece
    /// merges into a new power-up; smaller or mixed runs die in place through KillMatch. Either way
    /// score, the bonus multiplier and extra objective credits are applied.
    /// </summary>
    public void FazCombinacao()
    {
        ClearFocusedChainTokens();

        List<Token> tokensAMatar = new List<Token>();
        tokensAMatar.Add(this);

        // TokenDoScore ends as the unlocked member that stood still the shortest time (ties go to
        // later entries); the score popup appears on its cell.
        Token TokenDoScore = this;

        foreach (Token parceiro in CombinandoCom)
        {
            if (parceiro.TempoParado <= TokenDoScore.TempoParado && parceiro.PresoPattern == "")
            {
                TokenDoScore = parceiro;
            }
            foreach (Token t in parceiro.CombinandoCom)
            {
                if (t.TempoParado <= TokenDoScore.TempoParado && t.PresoPattern == "")
                {
                    TokenDoScore = t;
                }

                if (!tokensAMatar.Contains(t))
                {
                    tokensAMatar.Add(t);
                }
                if (t.Info.TipoToken == TipoToken.Token)
                {
                    string NomeDoToken = t.tokenSprite.sprite.name;
                }
            }
        }

        Board.board.Statistics.Matchs++;

        this.CombinandoCom.Clear();

        if (Board.board.ChainMode == true && Board.board.UltimoTokenChain)
        {
            TokenDoScore = Board.board.UltimoTokenChain;
        }
        // Merge threshold is 4 pieces, or 5 in chain mode.
        if (tokensAMatar.Count >= (Board.board.ChainMode == true ? 5 : 4) && TemPowerUp(tokensAMatar) == false && TemPreso(tokensAMatar) == false)
        {
            //CriaBomba!
            Token TokenDoPowerUp = this.TokenAcabouMover(tokensAMatar);
            if (Board.board.ChainMode == true && Board.board.UltimoTokenChain)
            {
                TokenDoPowerUp = Board.board.UltimoTokenChain;
            }

            //Matando os outros e trocando posições :D Dando um drag and drop pro token que combinaram!
            foreach (Token t in tokensAMatar)
            {
                t.CombinandoCom.Clear();
                t.CombinandoComLinha.Clear();
                t.CombinandoComColuna.Clear();
                // Side-breaking is off in this call and done explicitly below; cell effects and
                // objective credit still run.
                t.BeforeDespawn(false, false);

                // Every member, the chosen one included, is pulled to the chosen piece over 0.4 s
                // after 0.2 s and shrinks away. Only the chosen piece has SpawnAoMorrer set, so
                // the new power-up appears in its last cell when it despawns.
                t.transform.DOMove(TokenDoPowerUp.transform.position, 0.4f).SetDelay(0.2f).SetEase(Ease.InQuad);
                t.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).SetEase(Ease.InOutSine);

                //depois da delay de 0.3 destroi o token
                t.transform.DOScale(new Vector3(0f, 0f, 0f), 0.3f).SetDelay(0.3f).SetEase(Ease.InOutBack).OnComplete(() => t.Despawn());

                t.QuebraAnexadoLaterais();
            }

            if (Board.board.ChainMode == true)
            {
                TokenDoPowerUp.SpawnAoMorrer = "OnboardPowerUp01";
            }
            else
            {
                //Cruz
                bool SpawnaCruz = false;
                // Any pair differing in both row and column means the run bends (an L or T shape),
                // which gives PowerUp03. The break only leaves the inner loop.
                for (int i = 0; i < tokensAMatar.Count; i++)
                {
                    Token t = tokensAMatar[i];
                    for (int j = 0; j < tokensAMatar.Count; j++)
                    {
                        Token t2 = tokensAMatar[j];
                        if (t2.AnexadoEm.Linha != t.AnexadoEm.Linha && t2.AnexadoEm.Coluna != t.AnexadoEm.Coluna)
                        {
                            SpawnaCruz = true;
                            break;
                        }
                    }
                }
                if (SpawnaCruz == true)
                {
                    TokenDoPowerUp.SpawnAoMorrer = "OnboardPowerUp03";
                }
                else
                {
                    // Straight runs: exactly 4 gives PowerUp01. Five or more give 02a when the
                    // first two members share a row and 02b otherwise.
                    if (tokensAMatar.Count == 4)
                    {
                        TokenDoPowerUp.SpawnAoMorrer = "OnboardPowerUp01";
                    }
                    else if (tokensAMatar.Count >= 5)
                    {
                        //se precisar trocar as linhas.. porque o primeiro token é o ultimo que mexeu e eu tenho q spawnar aonde o ultimo mexeu ta..

                        if (tokensAMatar[0].AnexadoEm.Linha == tokensAMatar[1].AnexadoEm.Linha)
                        {
                            TokenDoPowerUp.SpawnAoMorrer = "OnboardPowerUp02a";
                        }
                        else
                        {
                            TokenDoPowerUp.SpawnAoMorrer = "OnboardPowerUp02b";
                        }
                    }
                    else
                    {
                        TokenDoPowerUp.SpawnAoMorrer = (tokenSprite.sprite).name;
                    }
                }
            }

            Board.board.Statistics.Bomb += 1;

            MasterAudio.PlaySound("sfx-token-match");
            MasterAudio.PlaySound("sfx_generate_powerup");

            // Score is 30 + 30 × ((n - 3) + n when ExtraTokenReward, else 0). A 4-piece merge
            // scores 60; a 5-piece one with the extra reward scores 30 + 30 × (2 + 5) = 240.
            ScoreEffect.Spawn(30 + 30 * ((tokensAMatar.Count - 3) + ((Board.board.ExtraTokenReward == true ? tokensAMatar.Count : 0))), TokenDoScore.AnexadoEm.transform.position, Board.board.Statistics.BonusMultiplier);
            Board.board.Statistics.AddBonusMultiplier();


            if (Board.board.ExtraTokenReward == true)
            {
                if (EstaNoObjetivo() == true)
                {
                    // With the extra reward on a goal colour, every member is credited once more
                    // on top of the credit each gets in BeforeDespawn.
                    ExtraTokenBonus.Spawn(tokensAMatar.Count, this.transform.position, (tokenSprite.sprite).name);
                    foreach (Token t in tokensAMatar)
                    {
                        t.CheckObjectiveParticle();
                    }
                }
            }

            if (Board.board.ChainMode)
            {
                ClearFocusedChainTokens();
            }
        }
        else
        {
            //Toca score effect mesmo quando não spawna bomba
            ScoreEffect.Spawn(30 + 30 * ((tokensAMatar.Count - 3) + ((Board.board.ExtraTokenReward == true ? tokensAMatar.Count : 0))), TokenDoScore.AnexadoEm.transform.position, Board.board.Statistics.BonusMultiplier);
            Board.board.Statistics.AddBonusMultiplier();

            if (Board.board.ExtraTokenReward == true)
            {
                if (EstaNoObjetivo() == true)
                {
                    // This piece is left out of the loop and credited once after the kills below.
                    ExtraTokenBonus.Spawn(tokensAMatar.Count, this.transform.position, (tokenSprite.sprite).name);

                    foreach (Token t in tokensAMatar)
                    {
                        if (t != this)
                        {
                            t.CheckObjectiveParticle();
                        }
                    }
                }
            }

            //Ou vai matar aqui mesmo..
            foreach (Token t in tokensAMatar)
            {
                // KillMatch returns early for unattached, locked (which only loses its lock) or
                // already blocked pieces.
                t.KillMatch();
                t.CombinandoCom.Clear();
                t.CombinandoComLinha.Clear();
                t.CombinandoComColuna.Clear();
            }

            MasterAudio.PlaySound("sfx-token-match");
            if (Board.board.ExtraTokenReward == true)
            {
                if (tokensAMatar.Count > 0)
                {
                    tokensAMatar[0].CheckObjectiveParticle();
                }
            }
        }
    }

    /// <summary>
    /// True if the sprite matches any of the five token objectives that still need pieces.
    /// </summary>
    private bool EstaNoObjetivo()
    {
        if (Info.TokenSprite == Board.board.Objectives.Token1.spriteID && Board.board.Objectives.Token1.ExistsAndNotCompleted() == true)
        {
            return true;
        }
        if (Info.TokenSprite == Board.board.Objectives.Token2.spriteID && Board.board.Objectives.Token2.ExistsAndNotCompleted() == true)
        {
            return true;
        }
        if (Info.TokenSprite == Board.board.Objectives.Token3.spriteID && Board.board.Objectives.Token3.ExistsAndNotCompleted() == true)
        {
            return true;
        }
        if (Info.TokenSprite == Board.board.Objectives.Token4.spriteID && Board.board.Objectives.Token4.ExistsAndNotCompleted() == true)
        {
            return true;
        }
        if (Info.TokenSprite == Board.board.Objectives.Token5.spriteID && Board.board.Objectives.Token5.ExistsAndNotCompleted() == true)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Turns off every chain member's highlights and empties the chain.
    /// </summary>
    private void ClearFocusedChainTokens()
    {
        foreach (Token T in Board.board.ChainList)
        {
            T.FocoPoder.gameObject.SetActive(false);
            T.FocoPoderTop.SetActive(false);
            T.FocoChain.SetActive(false);
        }
        Board.board.ChainList.Clear();
    }

    /// <summary>
    /// True if any member has enum type 9 or above; such runs never merge into a new power-up.
    /// </summary>
    private bool TemPowerUp(List<Token> tokensAMatar)
    {
        foreach (Token t in tokensAMatar)
        {
            if (t.Info.TipoToken >= TipoToken.OnboardPowerUp01)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Passes this piece to each of the four neighbouring cells' QuebraSeTiverAlgo, with two flags
    /// set by comparing the sprite name to "token02" and "token01". The once-per-life flag is set
    /// first.
    /// </summary>
    private void QuebraAnexadoLaterais()
    {
        JaChecouLaterais = true;
        //Quebra dos lados
        if (AnexadoEm)
        {
            if (AnexadoEm.Left)
            {
                AnexadoEm.Left.QuebraSeTiverAlgo(this, (Info.TokenSprite == "token02"), (Info.TokenSprite == "token01"));
            }

            if (AnexadoEm.Right)
            {
                AnexadoEm.Right.QuebraSeTiverAlgo(this, (Info.TokenSprite == "token02"), (Info.TokenSprite == "token01"));
            }

            if (AnexadoEm.Top)
            {
                AnexadoEm.Top.QuebraSeTiverAlgo(this, (Info.TokenSprite == "token02"), (Info.TokenSprite == "token01"));
            }

            if (AnexadoEm.Down)
            {
                AnexadoEm.Down.QuebraSeTiverAlgo(this, (Info.TokenSprite == "token02"), (Info.TokenSprite == "token01"));
            }
        }
    }

    private bool TemBomba(List<Token> tokensAMatar)
    {
        foreach (Token t in tokensAMatar)
        {
            if (t.Info.TipoToken == TipoToken.Bomb)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True if any member carries a lock pattern; such runs never merge into a new power-up.
    /// </summary>
    private bool TemPreso(List<Token> tokensAMatar)
    {
        foreach (Token t in tokensAMatar)
        {
            if (t.PresoPattern != "")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Setter meant for tween callbacks; the value is applied in FixedUpdate.
    /// </summary>
    public void TweenRotation(float Value)
    {
        Rotation = Value;
    }

    /// <summary>
    /// Returns the member with the smallest TempoParado. With values [0.5, -1, 0.3] it returns the
    /// swapped piece at -1; ties go to the later entry.
    /// </summary>
    private Token TokenAcabouMover(List<Token> tokensAMatar)
    {
        Token UltimoQueMexeu;
        UltimoQueMexeu = tokensAMatar[0];
        foreach (Token t in tokensAMatar)
        {
            if (t.TempoParado <= UltimoQueMexeu.TempoParado)
            {
                UltimoQueMexeu = t;
            }
        }

        return UltimoQueMexeu;
    }

    /// <summary>
    /// Kills a matched piece in place. It does nothing if the piece is unattached or already
    /// blocked, or if a lock takes the hit. Otherwise the sprite fades out over 0.1 s after 0.2 s,
    /// Mata starts the silent death, neighbours are broken and a pool item named after the sprite
    /// is spawned at the cell.
    /// </summary>
    public void KillMatch()
    {
        if (!AnexadoEm)
        {
            return;
        }

        if (CheckPreso() == true)
        {
            return;
        }

        if (this.Blocked == true)
        {
            return;
        }



        this.Blocked = true;
        this.ScaleUpDown.Active = false;

        DOTween.ToAlpha(() => { return tokenSprite.color; }, x =>
        {
            tokenSprite.color = x;
        }, 0f, 0.1f).SetDelay(0.2f);

        Mata(1f, false);

        this.QuebraAnexadoLaterais();

        PoolManager.Pools["BoardItems"].Spawn(tokenSprite.sprite.name, this.AnexadoEm.transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Returns true when a lock absorbed the hit, meaning the piece survives. Only the "chain"
    /// pattern is removed, with a sound, effect, objective credit and 200 points; any other pattern
    /// stays and keeps absorbing hits.
    /// </summary>
    public bool CheckPreso()
    {
        if (!AnexadoEm)
        {
            return false;
        }

        if (PresoPattern != "")
        {
            if (PresoPattern == "chain")
            {
                MasterAudio.PlaySound("sfx-breaking-chain-tile");
                PoolManager.Pools["BoardItems"].Spawn("prefab_chainbreak", AnexadoEm.PositionCameraInterface(), Quaternion.identity);
                PresoPattern = "";


                Board.board.Objectives.Chain.QtdeCompleted += 1;
                ScoreEffect.Spawn(200f, transform.position, 1f);
            }

            JaQuebrouCoisasEmbaixo = true;
            return true;
        }



        return false;
    }

    /// <summary>
    /// Starts the fade-out death and returns true only then. Chests and pieces that are appearing,
    /// or moving during a tween, return false. A locked piece loses its lock and returns false.
    /// Power-ups detonate through ExplodePowerUp instead and return false.
    /// </summary>
    public bool Mata(float _fadeOutMultiplier = 1f, bool PlaySound = true)
    {
        if (this.PodeSerMorto() == false)
        {
            return false;
        }
        FadeOutMultiplier = _fadeOutMultiplier;

        if (CheckPreso() == true)
        {
            return false;
        }

        if (Aparecendo == true || (EmMovimento > 0 && AnimandoTween == true))
        {
            return false;
        }

        if (PlaySound == true && Morrendo == false)
        {
            if (Info.TipoToken == TipoToken.Token)
            {
                ScoreEffect.Spawn(30f, this.transform.position, 1f);
            }
        }




        if (Info.TipoToken >= TipoToken.OnboardPowerUp01)
        {
            ExplodePowerUp();
            return false;
        }
        else
        {
            Morrendo = true;
            SetBlocked("Mata");
            if (PlaySound == true)
            {
                MasterAudio.PlaySound("sfx-token-match");
            }
            return true;
        }
    }

    /// <summary>
    /// Sets the sprite and match key. With no name and no ID it picks a random available token. An
    /// ID builds a two-digit name (7 becomes "token07", 12 becomes "token12"), and otherwise the
    /// given name is used. A plain token's name must be "token" followed by digits, because TokenID
    /// is parsed back from it with int.Parse.
    /// </summary>
    public void TrocaTipo(string _tokenname = "", int _tokenID = -1)
    {
        if (_tokenname == "" && _tokenID == -1)
            tokenname = Board.board.Info.AvailableTokens[Random.Range(0, Board.board.Info.AvailableTokens.Count)];
        else if (_tokenID != -1)
            tokenname = "token" + (_tokenID < 10 ? "0" + _tokenID : _tokenID.ToString());
        else
            tokenname = _tokenname;

        Info.TokenSprite = tokenname;

        if (Info.TipoToken != TipoToken.Chest)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = Board.board.getTokenSprite(tokenname);
        }


        if (Info.TipoToken == TipoToken.Token)
        {
            TokenID = int.Parse(tokenname.Replace("token", ""));
        }
        else
        {
            TokenID = -1;
        }
    }

    /// <summary>
    /// Attaches and snaps straight onto the cell, so Update has nothing to slide.
    /// </summary>
    public void MovePara(int coluna, int linha)
    {
        this.AnexadoEm = Board.board.Tabs[coluna, linha];
        Board.board.Tabs[coluna, linha].Token = this;
        this.transform.position = new Vector3(AnexadoEm.transform.position.x, AnexadoEm.transform.position.y, AnexadoEm.transform.position.z);
    }

    /// <summary>
    /// Attaches without moving, so Update slides the piece down. Any pending bounce is cancelled,
    /// and Caindo arms a new one for the landing.
    /// </summary>
    public void Derruba(int Col, int Row)
    {
        this.AnexadoEm = Board.board.Tabs[Col, Row];
        Board.board.Tabs[Col, Row].Token = this;
        NeedCheckPrecisaQuicar = 0;
        Caindo = true;
    }

    /// <summary>
    /// Swaps two pieces visually over 1 s, drawn above everything. FazendoShuffleCom and the
    /// 1-second tween hold keep Update's slide from fighting the tween. The cells are swapped in
    /// EndShuffle, which runs when this piece's tween ends.
    /// </summary>
    public void FazShuffleCom(Token token2)
    {
        this.tokenSprite.sortingOrder = 1000;
        token2.tokenSprite.sortingOrder = 1000;

        this.FazendoShuffleCom = token2;
        token2.FazendoShuffleCom = this;

        SetAnimandoTween(1f);
        token2.SetAnimandoTween(1f);

        transform.DOMove(token2.gameObject.transform.position, 1f).OnComplete(EndShuffle);
        token2.transform.DOMove(gameObject.transform.position, 1f);
    }

    /// <summary>
    /// Restores the normal sort order, exchanges the cells and clears the partner link on both
    /// sides.
    /// </summary>
    private void EndShuffle()
    {
        this.tokenSprite.sortingOrder = 5;
        this.FazendoShuffleCom.tokenSprite.sortingOrder = 5;

        TrocaPosicaoCom(FazendoShuffleCom);
        FazendoShuffleCom.FazendoShuffleCom = null;
        FazendoShuffleCom = null;
    }

    /// <summary>
    /// Detaches both pieces before reattaching for the same reason as in TrocaPosicoes. The second
    /// detach goes through FazendoShuffleCom, so the method depends on that being _token, as it is
    /// when called from EndShuffle.
    /// </summary>
    public void TrocaPosicaoCom(Token _token)
    {
        var MinhaTab = AnexadoEm;
        var TabDoOutro = _token.AnexadoEm;

        this.Desanexa();
        FazendoShuffleCom.Desanexa();

        this.AnexadoEm = TabDoOutro;
        _token.AnexadoEm = MinhaTab;
    }

    /// <summary>
    /// True when every given piece exists, is a plain token and shares this TokenID; an empty array
    /// gives true. While the loading hint is shown, only pieces that came from loading count. The
    /// first success in help-swap mode moves these pieces and this one to the "UIGlobal" layer for
    /// the help overlay, places the panel at y 220 or -220 by this piece's height, and turns the
    /// mode off.
    /// </summary>
    public bool CombinaCom(params Token[] boardTokens)
    {
        foreach (Token t in boardTokens)
        {
            if (!t) return false;


            if (t.Info.TipoToken != TipoToken.Token || t.TokenID != this.TokenID)
            {
                return false;
            }

            //Se ta mostrando o antigo primeiro helper e veio via loading, só pode dar hint nos que vieram via loading..
            if (Board.board.MostrandoHintVeioLoading == true)
            {
                if (t.NasceuViaLoading == false)
                {
                    return false;
                }
            }
        }

        if (Board.board.ShowingHelpSwapMode == true)
        {
            Board.board.ShowingHelpSwapMode = false;
            Board.board.MostrandoHintVeioLoading = false;
            foreach (Token t in boardTokens)
            {
                LevelInterface.instance.formHelp.HelpTokens.Add(t);
                t.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
            }

            LevelInterface.instance.formHelp.HelpTokens.Add(this);
            this.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
            LevelInterface.instance.formHelp.GetComponent<RectTransform>().anchoredPosition = new Vector2((this.transform.localPosition.y < 500f ? 27f : 27f), (this.transform.localPosition.y < 500 ? 220f : -220f));

            LevelInterface.instance.HintArrow.gameObject.layer = LayerMask.NameToLayer("UIGlobal");
        }

        return true;
    }

    /// <summary>
    /// Duration is 1/_speed seconds: speed 5 gives a 0.2 s shake of up to 20 degrees around z, with
    /// the slide held for the same time.
    /// </summary>
    public void Treme(float _speed = 1f)
    {
        SetAnimandoTween(1f / _speed);
        transform.DOShakeRotation(1f / _speed, new Vector3(0f, 0f, 20f), 10, 90f, true);
    }

    /// <summary>
    /// Exact comparison works because Update snaps the piece exactly onto the cell.
    /// </summary>
    public bool NaPosicaoAnexado()
    {
        return _transform.position.x == AnexadoEm.cachedTrasnform.position.x && _transform.position.y == AnexadoEm.cachedTrasnform.position.y;
    }

    /// <summary>
    /// Finds match partners in the row and the column through the attached cell. Each direction is
    /// scanned until the first cell without a same-ID piece that can combine. An axis counts only
    /// with two or more partners, so for X X [this] X Y the row keeps three partners. Partners
    /// found lose their Aparecendo flag.
    /// </summary>
    public void CheckCombinandoCom()
    {
        this.CombinandoCom.Clear();
        this.CombinandoComColuna.Clear();
        this.CombinandoComLinha.Clear();

        if (!AnexadoEm)
        {
            return;
        }
        BoardTab Ator;
        //Coluna

        for (int i = AnexadoEm.Coluna - 1; i > 0; i--)
        {
            Ator = Board.board.Tabs[i, this.AnexadoEm.Linha];
            if (Ator.TemAlgo(false) && Ator.Token.PodeCombinar() == true && Ator.Token.TokenID == this.TokenID)
            {
                CombinandoComColuna.Add(Ator.Token);
                if (Ator.Token.Aparecendo == true)
                {
                    Ator.Token.Aparecendo = false;
                }
            }
            else
            {
                break;
            }
        }

        for (int i = AnexadoEm.Coluna + 1; i < Board.board.Info.TotalColunas - 1; i++)
        {
            Ator = Board.board.Tabs[i, this.AnexadoEm.Linha];
            if (Ator.TemAlgo(false) && Ator.Token.PodeCombinar() == true && Ator.Token.TokenID == this.TokenID)
            {
                CombinandoComColuna.Add(Ator.Token);
                if (Ator.Token.Aparecendo == true)
                {
                    Ator.Token.Aparecendo = false;
                }
            }
            else
            {
                break;
            }
        }

        // A single partner is not a run of three, so that axis is dropped.
        if (CombinandoComColuna.Count < 2)
        {
            CombinandoComColuna.Clear();
        }

        //Linha

        for (int i = AnexadoEm.Linha - 1; i > 0; i--)
        {
            Ator = Board.board.Tabs[AnexadoEm.Coluna, i];
            if (Ator.TemAlgo(false) && Ator.Token.PodeCombinar() == true && Ator.Token.TokenID == this.TokenID)
            {
                CombinandoComLinha.Add(Ator.Token);
                if (Ator.Token.Aparecendo == true)
                {
                    Ator.Token.Aparecendo = false;
                }
            }
            else
            {
                break;
            }
        }

        for (int i = AnexadoEm.Linha + 1; i < Board.board.Info.TotalLinhas - 1; i++)
        {
            Ator = Board.board.Tabs[AnexadoEm.Coluna, i];
            if (Ator.TemAlgo(false) && Ator.Token.PodeCombinar() == true && Ator.Token.TokenID == this.TokenID)
            {
                CombinandoComLinha.Add(Ator.Token);
                if (Ator.Token.Aparecendo == true)
                {
                    Ator.Token.Aparecendo = false;
                }
            }
            else
            {
                break;
            }
        }

        if (CombinandoComLinha.Count < 2)
        {
            CombinandoComLinha.Clear();
        }

        // Both axes are merged, so an L or T shape lists pieces from both directions.
        this.CombinandoCom.AddRange(CombinandoComColuna);
        this.CombinandoCom.AddRange(CombinandoComLinha);
    }
    /// <summary>
    /// Lets a Thing piece spread. It first returns true without spreading when Things outnumber the
    /// focusable pieces. Otherwise it tries the four orthogonal neighbours in one of four random
    /// orders, then the four diagonals in a fixed order, and converts the first plain, focusable
    /// piece it finds. Returns false when nothing could be converted.
    /// </summary>
    public bool GrowBlackThing()
    {
        int PodeMovimentar = 0;
        int QuantidadeCoisasMovimentando = 0;


        foreach (Token toke in Board.board.TokenList)
        {
            if (toke.Info.TipoToken == TipoToken.Thing)
            {
                QuantidadeCoisasMovimentando += 1;
            }
            if (toke.PodeFocar() == true)
            {
                PodeMovimentar += 1;
            }
        }

        if (QuantidadeCoisasMovimentando > PodeMovimentar)
        {
            return true;
        }



        //Verifica se tem algo ao seu redor
        float RND = Random.Range(0, 100);
        if (RND < 25f)
        {
            if (CheckThing(-1, 0))
                return true;
            if (CheckThing(1, 0))
                return true;
            if (CheckThing(0, -1))
                return true;
            if (CheckThing(0, 1))
                return true;
        }
        else if (RND < 50f)
        {
            if (CheckThing(0, 1))
                return true;
            if (CheckThing(0, -1))
                return true;
            if (CheckThing(1, 0))
                return true;
            if (CheckThing(-1, 0))
                return true;
        }
        else if (RND < 75f)
        {
            if (CheckThing(0, -1))
                return true;
            if (CheckThing(1, 0))
                return true;
            if (CheckThing(-1, 0))
                return true;
            if (CheckThing(0, 1))
                return true;
        }
        else
        {
            if (CheckThing(1, 0))
                return true;
            if (CheckThing(0, -1))
                return true;
            if (CheckThing(0, 1))
                return true;
            if (CheckThing(-1, 0))
                return true;
        }


        if (CheckThing(1, 1))
            return true;
        if (CheckThing(-1, -1))
            return true;
        if (CheckThing(-1, 1))
            return true;
        if (CheckThing(1, -1))
            return true;


        return false;
    }

    /// <summary>
    /// Converts the neighbour at the offset only if it is a plain token that can be focused.
    /// </summary>
    private bool CheckThing(int offX = 0, int offY = 0)
    {
        Token vizinho = Board.board.BoardTokenInColunaLinha(this.AnexadoEm.Coluna + offX, this.AnexadoEm.Linha + offY);
        if (vizinho && vizinho.Info.TipoToken == TipoToken.Token && vizinho.PodeFocar() == true)
        {
            vizinho.KillWithBlackThing(this);
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Plays the Thing eating this piece, which is then replaced by a Thing through SpawnAoMorrer.
    /// The mouth flies from the attacker over 0.5 s and starts its eat trigger, and the bite sound
    /// follows 0.2 s later. The piece fades out from 1.2 s to 1.7 s, and removal follows 0.4 s
    /// after that.
    /// </summary>
    private void KillWithBlackThing(Token tokenOrigem)
    {
        SpawnAoMorrer = "Thing";
        Blocked = true;
        ThingEat.gameObject.SetActive(true);
        ThingEat.transform.position = tokenOrigem.transform.position;
        ThingEat.transform.DOMove(gameObject.transform.position, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            PlayKillWithThingAnim();
            MasterAudio.PlaySound("sfx_bite", delaySoundTime: 0.2f);
        });
        ThingEat.transform.localScale = Vector3.zero;
        ThingEat.transform.DOScale(new Vector3(1f, 1.5f, 1.3f), 0.5f).SetEase(Ease.OutBack);
        DOTween.To(() => { return Alpha; }, x =>
        {
            Alpha = x;
        }, 0f, 0.5f).OnComplete(KillWithThingFinish).SetDelay(1.2f);
        ThingEat.transform.DOScale(Vector3.one, 0.3f).SetDelay(1.4f);
    }

    private void PlayKillWithThingAnim()
    {
        ThingEat.GetComponent<Animator>().SetTrigger("Eat");
    }

    private void KillWithThingFinish()
    {
        Invoke("KillWithThingFinishNow", 0.4f);
    }

    private void KillWithThingFinishNow()
    {
        // Removal with every death effect off: no cell effects, no objective credit, no
        // side-breaking.
        BeforeDespawn(false, false, false);
        Despawn();
    }
    bool PodeSerMorto()
    {
        return Info.TipoToken != TipoToken.Chest;
    }

    /// <summary>
    /// After _Delay, the cell gets the hit first. Only if it reports nothing broken is the piece
    /// killed with a shrink lasting 0.5 × Speed seconds. If Mata refuses, the piece is unblocked so
    /// it is not stuck.
    /// </summary>
    public IEnumerator KillToken(float _Delay, float Speed = 1f)
    {
        yield return new WaitForSeconds(_Delay);
        if (this.AnexadoEm.QuebraSeTiverAlgo(this, false, false) == false)
        {
            if (Mata(1f))
            {
                SetAnimandoTween(0.5f * Speed);
                this.transform.DOScale(new Vector3(0, 0, 1f), 0.5f * Speed);
            }
            else
            {
                this.Blocked = false;
            }
        }
    }

    /// <summary>
    /// Same as Mata with default fade and sound, so chests, locks and power-ups react as there.
    /// </summary>
    public void Burn()
    {
        Mata(1f);
    }

    /// <summary>
    /// Maps the piece's position from the board camera, through screen space, into the interface
    /// camera's world, so UI effects can appear over the piece.
    /// </summary>
    public Vector3 CameraInterfacePosition()
    {
        return LevelInterface.instance.CameraInterface.ScreenToWorldPoint(Board.board.BoardCamera.WorldToScreenPoint(this.transform.position));
    }
}
