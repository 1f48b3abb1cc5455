/*
 * One HUD entry for a board objective. Set links the entry and the objective to each other, picks
 * a sprite and seeds Value. FixedUpdate eases Value toward the remaining count, shows
 * completed/total and, when Value reaches zero, replaces the label with the Completed marker. It
 * then awards the bonus and sound once.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelObjective : MonoBehaviour
{
    public BoardObjective Objective;
    public Image ObjectiveSprite;
    public TextMeshPro label;
    public GameObject Completed;
    public float Value;

    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Value moves 20 units per second toward the remaining count (0.4 per tick at a 0.02 s
        // step) and is clamped so it never passes it. For example, going from 3 to 0 takes about
        // 0.15 s.
        int valor = Objective.Qtde - Objective.QtdeCompleted;
        if (Value > valor)
        {
            Value = Mathf.Clamp(Value - Time.fixedDeltaTime * 20, valor, Value);

        }
        if (Value < valor)
        {
            Value = Mathf.Clamp(Value + Time.fixedDeltaTime * 20, Value, valor);
        }

        label.SetText("{0}/{1}", Objective.QtdeCompleted, Objective.Qtde);

        // Value can go below zero only when QtdeCompleted exceeds Qtde; it is then pinned to 0.
        if (Value < 0)
        {
            Value = 0;
            label.text = " x 0";
        }
        if (Value <= 0)
        {
            label.gameObject.SetActive(false);
            // Completed is still inactive only on the first tick at zero, so the 5000 bonus (never
            // given for Chest) and the sound play once. If the count rises again, Completed is
            // hidden and they can play again later.
            if (!Completed.gameObject.activeSelf)
            {
                if (Objective != Board.board.Objectives.Chest)
                {
                    ScoreEffect.SpawnGlobal(5000f, transform.position);
                }
                MasterAudio.PlaySound("sfx_objectivecompleted");
            }
            Completed.gameObject.SetActive(true);
            return;
        }
        label.gameObject.SetActive(true);
        Completed.gameObject.SetActive(false);
    }

    public void Set(string spriteId, BoardObjective _objective)
    {
        Objective = _objective;
        _objective.LevelObjective = this;

        // SpecialToken1 and Chest use fixed sprites and ignore spriteId.
        if (_objective == Board.board.Objectives.SpecialToken1)
        {
            ObjectiveSprite.sprite = Board.board.getTokenSprite("gold_tile");
        }
        else if (_objective == Board.board.Objectives.Chest)
        {
            ObjectiveSprite.sprite = Board.board.getTokenSprite("chest_closed");
        }
        else
        {
            ObjectiveSprite.sprite = Board.board.getTokenSprite(spriteId);
        }
        // Starting at the remaining count means no countdown plays on the first ticks.
        Value = Objective.Qtde - Objective.QtdeCompleted;
    }

    public void Glow()
    {
        // Skips the call while a tween runs on this transform, so repeated calls don't stack. Each
        // call scales to 1.1 and back over 0.6 s.
        if (!DOTween.IsTweening(transform))
        {
            transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f).SetEase(Ease.InOutBounce).SetLoops(2, LoopType.Yoyo);

        }
    }
}
