/*
 * Shows and hides a hero and keeps the counters for its skill. It fades a Spine skeleton or a
 * sprite in and out, and it records the move and token totals at which the skill last fired; the
 * skill bar reads these to compute the gauge and the turns left. Start hides the hero at alpha
 * zero. Show and Hide tween only when Visible changes, so repeated calls do nothing. The coroutine
 * drops bonus power-ups onto random playable tokens, 0.15 s apart.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;
using PathologicalGames;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class Hero : MonoBehaviour
{
    [Header("Editor")]
    public bool Visible = false;
    /// <summary>
    /// This is the divisor for the skill gauge: the bar divides collected tokens by it, so 30
    /// tokens give a fill of 1.
    /// </summary>
    public int MovesToFill = 30;
    public Vector3 OriginalPosition;
    public SkeletonAnimation SpineSkeleton;
    public SpriteRenderer Sprite;

    [Header("Runtime")]
    public int LastMoveUnlocked = 0;
    public int LastTokensUnlocked = 0;
    public bool Ready = false;

    private void Start()
    {
        LastMoveUnlocked =
        LastTokensUnlocked = 0;
        this.gameObject.transform.localPosition = OriginalPosition;
        if (SpineSkeleton != null)
        {
            // Only Spine heroes are scaled up by 100; sprite heroes keep their prefab scale.
            this.gameObject.transform.localScale = Vector3.one * 100f;
        }
        if(SpineSkeleton != null)
        {
            SpineSkeleton.Skeleton.A = 0f;
        }
        if (Sprite)
        {
            Sprite.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void Hide()
    {
        if (Visible)
        {
            Visible = false;
            if (SpineSkeleton != null)
            {
                DOTween.To(() => SpineSkeleton.Skeleton.A, x => SpineSkeleton.Skeleton.A = x, 0f, 2f);
            }
            if (Sprite)
            {
                Sprite.DOFade(0, 2f);
            }
        }
    }

    public void Desativa()
    {
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        if (!Visible)
        {
            this.gameObject.SetActive(true);
            Visible = true;
            if (SpineSkeleton != null)
            {
                DOTween.To(() => SpineSkeleton.Skeleton.A, x => SpineSkeleton.Skeleton.A = x, 1f, 2f);
            }
            if (Sprite)
            {
                Sprite.DOFade(1, 2f);
            }
        }
    }

    /// <summary>
    /// The skill bar starts this as a coroutine on the hero, so the spawns run across frames.
    /// </summary>
    public IEnumerator SpawnBonusPowerUps()
    {
        int Contador = 0;
        // It spawns three power-ups: passes 1 and 2 use type 01 and pass 3 uses type 03.
        while (Contador < 3)
        {
            Contador++;
            BonusPowerUp powerup = PathologicalGames.PoolManager.Pools["BoardItems"].Spawn("BonusPowerUp", this.transform.position, Quaternion.identity).GetComponent<BonusPowerUp>();
            Token token = Token.RandomToken();
            int tentativas = 0;

            // It retries up to 10 more times to find a normal token that is not blocked, appearing
            // or falling. If every try fails, the last pick is used anyway, and only a null token
            // skips the spawn.
            while ((!token || token.Blocked || token.Aparecendo || token.Caindo || token.Info.TipoToken != TipoToken.Token) && tentativas < 10)
            {
                token = Token.RandomToken();
                tentativas++;
            }
            if (token)
            {
                // Blocking the chosen token makes later passes of this loop reject it, so no two
                // power-ups land on the same token.
                token.SetBlocked("Bonus PowerUp");
                TipoToken TipoPowerUp = TipoToken.OnboardPowerUp01;
                if (Contador <= 2)
                {
                    powerup.GetComponent<SpriteRenderer>().sprite = Board.board.getTokenSprite("onboard_powerup_01");
                }
                else
                {
                    TipoPowerUp = TipoToken.OnboardPowerUp03;
                    powerup.GetComponent<SpriteRenderer>().sprite = Board.board.getTokenSprite("onboard_powerup_03");
                }

                powerup.Animate(token, TipoPowerUp);
            }
            else
            {
                // With no target token, the spawned power-up goes straight back to the pool.
                PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(powerup.transform);
            }
            // The board's LastMovementTickCount is zeroed on every pass, whether or not a power-up
            // was spawned.
            Board.board.LastMovementTickCount = 0;
            if (token)
            {
                // The pause happens only after a real spawn, so a failed pick moves straight on to
                // the next pass.
                yield return new WaitForSeconds(0.15f);
            }
        }
    }
}
