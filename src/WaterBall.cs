/*
 * Water ball launched by a water match or a power-up at a lava cell: it flies to the lava (faster
 * for a power-up), credits the Lava objective and 200 points on arrival, as the other obstacle
 * breaks do, and goes back to the pool. The lava itself fades out on its own (Token.Morrendo).
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class WaterBall : MonoBehaviour
{
    public void Play(BoardTab target, bool powerUp)
    {
        transform.DOMove(target.transform.position, powerUp ? 0.2f : 0.5f).SetEase(Ease.InSine).OnComplete(() =>
        {
            Board.board.Objectives.Lava.QtdeCompleted++;
            ScoreEffect.Spawn(200, target.transform.position, 1f, 1f);
            PoolManager.Pools["BoardItems"].Despawn(transform);
        });
    }
}
