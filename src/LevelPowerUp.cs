/*
 * Drives one power-up slot. Every frame, Update reads the player's PowerUpSave to work out a fill
 * ratio and tweens the fill images toward it. It also switches the lock, level label and upgrade
 * button, and starts or stops the looping glow once Tokens reach TokensToUnlock. Input picks the
 * path by kind: a Hammer press arms a shuffle that FixedUpdate launches once the board is still,
 * while Sword, Staff and Mace are dragged on GameCanvas and released onto
 * LevelPowerUpBar.instance.TokensAfetados, each running its own coroutine. Every use zeroes
 * Tokens, and BackToStartPosition returns the sprite to its original parent and clears
 * UsingPowerUp.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using DarkTonic.MasterAudio;
using I2.Loc;
using PathologicalGames;
using TMPro;
using UnityEngine.EventSystems;
using DigitalRuby.ThunderAndLightning;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start and Update also run in the editor; Start returns at once there and Update only renames the
/// object, so runtime state is touched only while playing.
/// </summary>
[ExecuteInEditMode]
public class LevelPowerUp : MonoBehaviour, IBeginDragHandler, IDragHandler , IEndDragHandler , IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Base")]

    public Image ItemSprite;
    public RectTransform ItemSpriteRect;
    public Image PowerFill;
    public Image PowerToFill;
    public Image PowerToFillBase;
    public Image PowerGlow;
    public RectTransform GameCanvas;
    public GameObject btUpgrade;
    public TextMeshProUGUI labelLevel;
    public TextMeshProUGUI labelFillValue;
    public LightningBoltShapeSphereScript Raio;
    public RectTransform PadLock;

    [Header("Config")]

    public LevelPowerUps PowerUp;
    /// <summary>
    /// Divisor of the fill ratio and the token threshold for readiness; with 50, holding 25 tokens
    /// gives a fill of 0.5 and a "50%" label.
    /// </summary>
    public int TokensToUnlock = 50;
    public int PriceToUpgrade1 = 500;
    public int PriceToUpgrade2 = 500;
    public Sprite Sprite;

    [Header("RunTime")]

    public PowerUpSave PowerUpSave;
    public bool ReadyForUse;
    /// <summary>
    /// Holds the endless yoyo glow tween and, in ActiveTween2, the pulse tween, so both can be
    /// killed when readiness ends.
    /// </summary>
    public Tweener ActiveTween;
    public Tweener ActiveTween2;
    /// <summary>
    /// Captured at the end of Start; after a drag or a use, BackToStartPosition animates the sprite
    /// back to it.
    /// </summary>
    public Vector3 startPosition;
    public Vector3 globalMousePos;
    /// <summary>
    /// The sprite's parent at start. While dragged, the sprite is moved under GameCanvas and then
    /// restored here.
    /// </summary>
    public RectTransform OldCanvas;

    /// <summary>
    /// Recomputed every Update and set to 1 while the slot is locked; drag and press checks compare
    /// it against 1.
    /// </summary>
    float fillValue = 0f;
    /// <summary>
    /// Lets only one fill tween run at a time; the next tween starts after the current one
    /// completes and aims at the latest fillValue.
    /// </summary>
    bool AnimandoFill = false;
    /// <summary>
    /// Set by FazShuffle and cleared in FixedUpdate when the shuffle is launched; while it is true,
    /// Update refreshes a 0.3 UI block every frame.
    /// </summary>
    public bool FazShuffleQuandoTiverTudoParado = false;
    /// <summary>
    /// Keeps the item sprite shown and the base hidden while a use animates, even though Tokens has
    /// already dropped to zero.
    /// </summary>
    bool UsingPowerUp = false;
    public bool Draging = false;

    /// <summary>
    /// Added to the sprite's position after it is placed under the pointer in each OnDrag.
    /// </summary>
    public Vector3 DragOffSet;

    // Use this for initialization
    void Start()
    {
        if (!Application.isPlaying)
            return;
        
        // Must be read before any drag reparents ItemSprite, or the restore target would be wrong.
        OldCanvas = ItemSprite.transform.parent.GetComponent<RectTransform>();
        Raio.gameObject.SetActive(false);

        ItemSprite.sprite = Sprite;

        labelFillValue.gameObject.SetActive(false);

        // Update dereferences PowerUpSave every frame in play mode and relies on this fetch having
        // happened first.
        PowerUpSave = Main.main.Player.GetPowerUpSave(PowerUp);
        // The glow starts fully transparent; only the ready tween raises its alpha.
        PowerGlow.color = new Color(PowerGlow.color.r, PowerGlow.color.g, PowerGlow.color.b, 0);

        ControlLevelUnlock();

        startPosition = ItemSpriteRect.anchoredPosition;
    }

    public void ControlLevelUnlock()
    {
        // Level 1 shows "I", 2 shows "II", and any other value shows "III".
        labelLevel.text = PowerUpSave.Level == 1 ? "I" : PowerUpSave.Level == 2 ? "II" : "III";
        labelLevel.transform.parent.gameObject.SetActive(PowerUpSave.Unlocked);
        PadLock.gameObject.SetActive(!PowerUpSave.Unlocked);

        ItemSprite.gameObject.SetActive(PowerUpSave.Unlocked);
    }

    void Update()
    {
        // Checked before the edit-mode return, so it runs in both modes.
        if (FazShuffleQuandoTiverTudoParado)
            Main.main.SetBlockedUITickCount(0.3f);

        if (!Application.isPlaying)
        {
            // In the editor the object is named after its kind, for example "PowerUp_Sword".
            name = "PowerUp_" + PowerUp.ToString();
            return;
        }

        // The upgrade button shows only for unlocked slots below level 3.
        btUpgrade.gameObject.SetActive(PowerUpSave.Unlocked && PowerUpSave.Level < 3);
        // The dragged slot grows to 1.1 and others shrink back to 1. The IsTweening check stops a
        // scale tween being restarted every frame while one is already running on the rect.
        if (LevelPowerUpBar.instance.ActivePowerUp == this && ItemSpriteRect.transform.localScale.x <= 1f && !DOTween.IsTweening(ItemSpriteRect))
            ItemSpriteRect.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f).SetEase(Ease.OutBack);
        if (LevelPowerUpBar.instance.ActivePowerUp != this && ItemSpriteRect.transform.localScale.x > 1f && !DOTween.IsTweening(ItemSpriteRect))
            ItemSpriteRect.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InBack);
        
        // Example: 60 tokens with TokensToUnlock 50 gives 1.2. A locked slot reads as full.
        fillValue = PowerUpSave.Unlocked ? PowerUpSave.Tokens / TokensToUnlock : 1f;

		// Clamped only for display: 1.2 shows "100%" and 0.333 shows "33%".
		labelFillValue.text = Mathf.FloorToInt(Mathf.Clamp(fillValue * 100, 0f, 100f)) + "%";
        if (fillValue >= 1f)
            labelFillValue.gameObject.SetActive(false);

        if (PowerFill.fillAmount != fillValue && !AnimandoFill)
        {
            DOTween.To(() => PowerFill.fillAmount, x => PowerFill.fillAmount = x, fillValue, 0.4f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                AnimandoFill = false;
            });
            AnimandoFill = true;
        }
        // PowerToFill mirrors the animated value rather than the target, so both bars move
        // together.
        PowerToFill.fillAmount = PowerFill.fillAmount;
        // The sprite appears only when the bar is full or a use is running; otherwise the empty
        // base is shown in its place.
        ItemSprite.gameObject.SetActive(PowerUpSave.Unlocked && (PowerToFill.fillAmount >= 1f || UsingPowerUp));
        PowerToFillBase.gameObject.SetActive(PowerUpSave.Unlocked && PowerToFill.fillAmount < 1f && !UsingPowerUp);

        // Readiness needs Tokens to reach TokensToUnlock, as the full bar does. The glow and pulse
        // tweens are created once, on the frame ReadyForUse turns true.
        if (PowerUpSave.Tokens >= TokensToUnlock)
        {
            if (!ReadyForUse)
            {                
                ReadyForUse = true;

                // Stays silent until the player has made a move, so a slot that is already ready
                // at level start plays no sound.
                if (Board.board.Statistics.Movements > 0)
                    MasterAudio.PlaySound("sfx-powerup-ready");

                ActiveTween = DOTween.ToAlpha(() => PowerGlow.color, x => PowerGlow.color = x, 0.4f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                ActiveTween2 = ItemSpriteRect.transform.DOScale(Vector3.one * 1.05f, 1).SetLoops(-1, LoopType.Yoyo);
            } 
        }
        else
        {
            // Runs on every frame below the threshold; when readiness is lost, the glow alpha is
            // also reset to zero.
            if (ActiveTween != null)
                ActiveTween.Kill();
            if (ActiveTween2 != null)
                ActiveTween2.Kill();

            if (ReadyForUse)
            {
                ReadyForUse = false;
                PowerGlow.color = new Color(PowerGlow.color.r, PowerGlow.color.g, PowerGlow.color.b, 0);
                ActiveTween.Kill();
                ActiveTween2.Kill();
            }
        }

        // When Main.main.IsCheatEnabled() is true, holding U unlocks this slot.
        if (Main.main.IsCheatEnabled())
        {
            if (Input.GetKey(KeyCode.U))
            {
                PowerUpSave.Unlocked = true;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A locked slot only bounces the padlock and plays a sound.
        if (!PowerUpSave.Unlocked)
        {
            PadLock.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutBack);
            MasterAudio.PlaySound("sfx_padlock");
            return;
        }

        if (Main.main.IsCheatEnabled())
        {
            if (Input.GetKey(KeyCode.LeftShift))
            {
                // Holding LeftShift cycles Level 1→2→3→1 and refreshes the label at once.
                PowerUpSave.Level++;
                if (PowerUpSave.Level > 3)
                {
                    PowerUpSave.Level = 1;
                }
                ControlLevelUnlock();
            }

            if (Input.GetKey(KeyCode.LeftControl))
            {
                PowerUpSave.Tokens = 500;
            }
        }

        // The Hammer acts on press; OnBeginDrag returns early for it.
        if (PowerUp == LevelPowerUps.Hammer)
        {

            if (LevelInterface.instance.formPowerUpUnlocked.gameObject.activeSelf)
            {
                LevelInterface.instance.formPowerUpUnlocked.Close();
            }

            // FazShuffle zeroes Tokens, and UsingPowerUp keeps the sprite visible until
            // FixedUpdate's delayed reset.
            if (ReadyForUse)
            {
                FazShuffle();
                UsingPowerUp = true;

            }
        }
        else
        {
            // Other kinds only give scale feedback on press; their effect happens when the drag is
            // released.
            if (fillValue < 1f)            
                return;            

            ItemSpriteRect.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f).SetEase(Ease.OutBack);
        }
    }

    public void FixedUpdate()
    {
        // Waits until the board has passed both of its stillness checks before starting the
        // shuffle.
        if (FazShuffleQuandoTiverTudoParado && Board.board.ParadoTickCount > 0.5f && Board.board.EstaTudoRealmenteParado())
        {
            FazShuffleQuandoTiverTudoParado = false;
            Main.main.SetBlockedUITickCount(2f);
            // The argument depends on Level: 0.5 at level 1, 0.3 at level 2, 0 at level 3.
            LevelInterface.instance.FazShuffle(PowerUpSave.Level == 1 ? 0.5f : PowerUpSave.Level == 2 ? 0.3f : 0f);
            // The 2.2 s delay outlasts the 2 s UI block set just above.
            DOVirtual.DelayedCall(2.2f, () => { UsingPowerUp = false; });
        }
        // Raio never shows at level 1, and the return skips the rest of its handling.
        if (PowerUpSave.Level == 1)
        {
            Raio.gameObject.SetActive(false);
            return;
        }
        // Shown once Tokens reach TokensToUnlock, with radius 2 at level 2 and 5 at higher levels.
        if (PowerUpSave.Tokens >= TokensToUnlock)
        {
            //visualizar raio
            if (!Raio.gameObject.activeSelf)
            {
                // Grows from zero only on the step it becomes active, not on every FixedUpdate.
                Raio.transform.localScale = Vector3.zero;
                Raio.transform.DOScale(Vector3.one * 10f, 0.3f).SetEase(Ease.OutBack);
            }
            Raio.gameObject.SetActive(true);
            Raio.Radius = PowerUpSave.Level == 2 ? 2 : 5;
        }
        else if (Raio.gameObject.activeSelf && !DOTween.IsTweening(Raio.transform))
        {
            // Shrinks after a 1 s delay; the IsTweening check keeps a new shrink from being queued
            // every step while one is pending.
            Raio.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                Raio.gameObject.SetActive(false);

            }).SetDelay(1);
        }
    }

   
    #region IDragHandler implementation



    /// <summary>
    /// Closes the unlock form for every kind, including the Hammer, before that kind returns.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (LevelInterface.instance.formPowerUpUnlocked.gameObject.activeSelf)
        {
            LevelInterface.instance.formPowerUpUnlocked.Close();
        }

        if (PowerUp == LevelPowerUps.Hammer)
        {
            return;
        }

        // A locked slot reads as full, so the lock is checked as OnPointerDown does.
        if (fillValue < 1f || !PowerUpSave.Unlocked)
            return;

        UsingPowerUp = true;

        // Marks this slot as active so Update enlarges it; OnEndDrag clears it.
        LevelPowerUpBar.instance.ActivePowerUp = this;
        // Moves the sprite under GameCanvas as its last child so it draws above the bar while
        // following the pointer.
        ItemSpriteRect.SetParent(GameCanvas);
        ItemSpriteRect.SetAsLastSibling();
        Draging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        HideHelp();

        if (fillValue < 1f)
            return;

        // Converts the pointer to a world point on GameCanvas. If the conversion fails, the
        // position is left as it was but DragOffSet is still added.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(GameCanvas, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            ItemSpriteRect.position = globalMousePos;
        }
        Draging = true;

        ItemSpriteRect.transform.position += DragOffSet;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Ignores drags that never reached the dragging state, such as drags on an unfilled slot.
        if (!Draging)
            return;

        Draging = false;
                
        LevelPowerUpBar.instance.ActivePowerUp = null;

        // Each kind needs at least one affected token; if there is none, control falls through to
        // BackToStartPosition and Tokens is kept.
        switch (PowerUp)
        {
            case LevelPowerUps.Sword:
                if (LevelPowerUpBar.instance.TokensAfetados.Count > 0)
                {
                    StartCoroutine(UseSword());
                    return;                    
                }
                break;
            case LevelPowerUps.Staff:
                if (LevelPowerUpBar.instance.TokensAfetados.Count > 0)
                {
                    StartCoroutine(UseStaff());
                    return;                    
                }
                break;

            case LevelPowerUps.Mace:
                if (LevelPowerUpBar.instance.TokensAfetados.Count > 0)
                {
                    StartCoroutine(UseMace());
                    return;
                }
                break;
        }

        BackToStartPosition();
    }

    #endregion

    /// <summary>
    /// Staff: blocks every target, then spawns a pooled StaffMagic per target near the sprite and
    /// hands it the token. The sprite returns without waiting for the effects.
    /// </summary>
    IEnumerator UseStaff()
    {
        PowerUpSave.Tokens = 0;
        List<Token> ToKill = new List<Token>();

        // AddRange copies the references, so later changes to TokensAfetados do not change the
        // targets.
        ToKill.AddRange(LevelPowerUpBar.instance.TokensAfetados);
        // Also adds the hovered and focused tokens if they are not already listed, so no token is
        // hit twice.
        if (Board.board.TokenMouseOver != null)
            if (!ToKill.Contains(Board.board.TokenMouseOver))
                ToKill.Add(Board.board.TokenMouseOver);

        if (Board.board.TokenEmFoco != null)
            if (!ToKill.Contains(Board.board.TokenEmFoco))
                ToKill.Add(Board.board.TokenEmFoco);

        foreach (Token tok in ToKill)
        {
            tok.Blocked = true;
        }

        transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.InOutBounce);
        yield return new WaitForSeconds(0.1f);

        MasterAudio.PlaySound("sfx_staff");
        for (int i = ToKill.Count - 1; i >= 0; i--)
        {
            PoolManager.Pools["BoardItems"].Spawn("StaffMagic", GameUtils.Translate(ItemSprite.transform.position, 15, 40, 0), Quaternion.identity).GetComponent<StaffMagic>().Play(ToKill[i]);
            
        }
        BackToStartPosition();

        yield return new WaitForSeconds(1f);
    }


    /// <summary>
    /// Sword: nudges the sprite by (200, 70), blocks all targets, then strikes them one at a time.
    /// The 0.7 s wait per token matches the 0.4 s delay plus the 0.3 s strike.
    /// </summary>
    IEnumerator UseSword()
    {
        PowerUpSave.Tokens = 0;
        List<Token> ToKill = new List<Token>();

        ToKill.AddRange(LevelPowerUpBar.instance.TokensAfetados);

        ItemSprite.transform.DOLocalMove(new Vector3(200, 70f, 0), 0.3f).SetRelative();

        yield return new WaitForSeconds(0.3f);

        foreach (Token tok in ToKill)
        {
            tok.Blocked = true;
        }

        ItemSpriteRect.DOLocalRotate(new Vector3(0, 0, -145), 0.3f).SetEase(Ease.OutBounce);
        foreach (Token tokenToKill in ToKill)
        {
            // First rises to 130 units above the token, then drops to 45 above it. The drop's
            // completion unblocks the token, spawns a score of 30 and calls KillMatch.
            ItemSpriteRect.transform.DOMove(GameUtils.Translate(tokenToKill.CameraInterfacePosition(), 0, 130, 0), 0.2f).OnComplete(() =>
            {
                MasterAudio.PlaySound("sfx_sword");
            });            

            //time do golpe

            ItemSpriteRect.transform.DOMove(GameUtils.Translate(tokenToKill.CameraInterfacePosition(), 0, 45, 0), 0.3f).SetDelay(0.4f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                tokenToKill.Blocked = false;
                ScoreEffect.Spawn(30,tokenToKill.transform.position, 1, 1);
                tokenToKill.KillMatch();

                MasterAudio.PlaySound("sfx-token-match");
            });

            yield return new WaitForSeconds(0.7f);
        }

        ItemSpriteRect.DOLocalRotate(Vector3.zero, 0.2f).SetEase(Ease.OutSine);
        yield return new WaitForSeconds(0.5f);
        
        BackToStartPosition();
    }

    /// <summary>
    /// Mace: like Sword, but each target takes one or more 0.6 s swings. Each swing ends by calling
    /// Mata if AnexadoEm.QuebraSeTiverAlgo returns false.
    /// </summary>
    IEnumerator UseMace()
    {
        PowerUpSave.Tokens = 0;
        List<Token> ToKill = new List<Token>();

        ToKill.AddRange(LevelPowerUpBar.instance.TokensAfetados);

        ItemSprite.transform.DOLocalMove(new Vector3(200, 70f, 0), 0.3f).SetRelative();

        yield return new WaitForSeconds(0.3f);

        foreach (Token tok in ToKill)
        {
            tok.Blocked = true;
        }

        float waitTime = 0.6f;
        int Repeat = 1;

        foreach (Token tokenToKill in ToKill)
        {
            // An ice token with sprite "ice_01" or a stone token with "stone_01" gets Repeat 2, so
            // two swings take 1.2 s; other tokens get one swing.
            Repeat = 1;
            if (tokenToKill.Info.TipoToken == TipoToken.Ice)
            {
                if (tokenToKill.tokenSprite.sprite.name == "ice_01")   //2 golpes em token de gelo especial
                    Repeat = Repeat + 1;
            }
            if (tokenToKill.Info.TipoToken == TipoToken.Stone)
            {
                if (tokenToKill.tokenSprite.sprite.name == "stone_01")   //2 golpes em token de pedra especial
                    Repeat = Repeat + 1;
            }

            while (Repeat >= 1)
            {
                ItemSpriteRect.DOLocalRotate(new Vector3(0, 0, 70), 0.3f).SetEase(Ease.OutBounce);

                MasterAudio.PlaySound("sfx_mace");
                waitTime = 0.6f;
                ItemSpriteRect.transform.DOMove(GameUtils.Translate(tokenToKill.CameraInterfacePosition(), 20, 0, 0), 0.3f).OnComplete(() =>
                {
                    if (!tokenToKill.AnexadoEm.QuebraSeTiverAlgo(tokenToKill, false, false, true)) //se nao tiver uma camada em cima, mata o bixo
                    {
                        tokenToKill.Blocked = false;
                        tokenToKill.Mata(1f, true);
                    }
                });

                //time do golpe
                ItemSpriteRect.DOLocalRotate(Vector3.zero, 0.2f).SetDelay(0.4f).SetEase(Ease.OutSine);
                yield return new WaitForSeconds(waitTime);
                Repeat = Repeat - 1;
            }
        }
        yield return new WaitForSeconds(0.5f);
        
        BackToStartPosition();
    }

    /// <summary>
    /// Reparents first so the anchored target is in OldCanvas coordinates. After the 0.5 s move,
    /// the upgrade button is put back on top and UsingPowerUp is cleared.
    /// </summary>
    void BackToStartPosition()
    {
        ItemSpriteRect.SetParent(OldCanvas);
        ItemSpriteRect.DOAnchorPos(startPosition, 0.5f).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            btUpgrade.GetComponent<RectTransform>().SetAsLastSibling();
            UsingPowerUp = false;
        });
    }

    /// <summary>
    /// Zeroes Tokens at once so the bar drains, and leaves the shuffle itself to FixedUpdate.
    /// </summary>
    public void FazShuffle()
    {
        PowerUpSave.Tokens = 0;

        FazShuffleQuandoTiverTudoParado = true;
        // A short block; Update extends it every frame while the shuffle is pending.
        Main.main.SetBlockedUITickCount(0.1f);
    }

    /// <summary>
    /// Closes the help form before opening the upgrade form for this slot.
    /// </summary>
    public void Upgrade()
    {
        if (LevelInterface.instance.formHelp.gameObject.activeSelf)
        {
            LevelInterface.instance.formHelp.CloseHelp();
        }
        LevelInterface.instance.formUpgradePowerUp.Show(this);
    }

    /// <summary>
    /// Static because it works only on the bar's shared Help panel; it kills that panel's tweens
    /// before hiding it.
    /// </summary>
    private static void HideHelp()
    {
        if (LevelPowerUpBar.instance.Help.gameObject.activeSelf)
        {
            DOTween.Kill(LevelPowerUpBar.instance.Help);
            LevelPowerUpBar.instance.Help.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ignored while dragging. A slot that is not ready fades in its percentage; a ready slot shows
    /// the help panel 75 units below it at alpha 0.95, with a term chosen by kind and by touch
    /// support.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!Draging)
        {
            if (ReadyForUse == false)
            {
				labelFillValue.color = new Color(labelFillValue.color.r, labelFillValue.color.g, labelFillValue.color.b, 0f);
                labelFillValue.gameObject.SetActive(true);
				labelFillValue.DOFade(1f, 0.5f);
                return;
            }

            if (LevelPowerUpBar.instance.Help.gameObject.activeSelf == false && ReadyForUse == true)
            {
                LevelPowerUpBar.instance.Help.gameObject.SetActive(true);
                LevelPowerUpBar.instance.Help.alpha = 0f;
                LevelPowerUpBar.instance.Help.transform.position = new Vector3(transform.position.x, transform.position.y - 75, -1);

                DOTween.To(() => LevelPowerUpBar.instance.Help.alpha, x => LevelPowerUpBar.instance.Help.alpha = x, 0.95f, 0.3f);

                switch (PowerUp)
                {
                    case LevelPowerUps.Sword:
                    case LevelPowerUps.Staff:
                        LevelPowerUpBar.instance.HelpDescription.text = LocalizationManager.GetTermTranslation(Input.touchSupported ? "clickandrag[touch]" : "clickandrag");
                        break;
                    case LevelPowerUps.Mace:
                        LevelPowerUpBar.instance.HelpDescription.text = LocalizationManager.GetTermTranslation(Input.touchSupported ? "clickanddragobstacle[touch]" : "clickanddragobstacle");
                        break;
                    case LevelPowerUps.Hammer:
                        LevelPowerUpBar.instance.HelpDescription.text = LocalizationManager.GetTermTranslation(Input.touchSupported ? "clicktoshuffe[touch]" : "clicktoshuffe");
                        break;

                }
            }
        }        
    }

    /// <summary>
    /// Always fades the percentage out and hides the help, whatever state the slot is in.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
		labelFillValue.DOFade(0f, 0.5f).OnComplete(() =>
		{
			labelFillValue.gameObject.SetActive(false);
		});
        HideHelp();
    }
}
