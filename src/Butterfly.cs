/*
 * Flies a pooled butterfly to a level goal, then bumps that goal's completed count, makes it glow
 * and returns itself to the "BoardItems" pool.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class Butterfly : MonoBehaviour {

    public LevelObjective Destino;

    // Use this for initialization
    void Start()
    {

    }

    public void OnSpawned()
    {
      
    }

    public void SetDestino(LevelObjective destino)
    {
        Destino = destino;

        int OffsetX = Random.Range(-100, 100);

        transform.DOLocalMove(new Vector3(OffsetX, -50, 0), 1.5f).SetEase(Ease.OutBack).SetRelative();
        // Delayed 1.5 s so the climb begins when the hop ends; kill runs only once the climb
        // completes.
        transform.DOLocalMove(new Vector3(transform.localPosition.x - OffsetX * 2, transform.localPosition.y + 1000, 0), 2.5f).SetEase(Ease.InSine).SetDelay(1.5f).OnComplete(kill);
    }

    void kill()
    {
        Destino.Objective.QtdeCompleted++;
        Destino.Glow();
        PoolManager.Pools["BoardItems"].Despawn(transform);
    }
}
