/*
 * Shows a "+value" score beside a particle burst that rises 100 units, pops in and shrinks away;
 * Update despawns it once at least 3 s have passed and no particles remain.
 */
using TMPro;
using PathologicalGames;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

public class Gold : MonoBehaviour {

    public TextMeshPro Score;
    public float TickTime;
    // Use this for initialization
    void Start()
    {
        
    }

    public void OnSpawned()
    {
        Score.transform.localPosition = Vector3.zero;
        // Reset on each spawn so the 3 s minimum counts from this run, not the previous one.
        TickTime = 0;
    }

    public void Animate(int Value)
    {
        Score.text = "+" + Value;
        transform.localScale = Vector3.zero;
        transform.DOMoveY(100, 3f).SetRelative();
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f);
        transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetDelay(2.5f);
    }

    private void Update()
    {

        TickTime += Time.deltaTime;
        if(GetComponent<ParticleSystem>().particleCount <= 0 && TickTime >= 3)
        {
            PoolManager.Pools["BoardItems"].Despawn(transform);
        }
    }
}
