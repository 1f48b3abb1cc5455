/*
 * Shows a "-coins" label that rises, grows, then flattens and returns to the pool; unlike
 * CoinBonus it changes no coin totals.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinUse : MonoBehaviour {

    public TextMeshPro label;

    public float Coins;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSpawned()
    {
        label.color = new Color(label.color.r, label.color.g, label.color.b, 1);
    }

    public static void Spawn(float _coin, Vector3 _position)
    {
        PoolManager.Pools["BoardItems"].Spawn("prefab_coinuse", _position, Quaternion.identity).GetComponent<CoinUse>().Animate(_coin);
    }

    void Animate(float coins)
    {

        // The random factor sets rise height and timing; e.g. 1.4 gives a 90-unit rise over 1.4 s
        // and a collapse starting at 1.4 s.
        float tempoRandom = Random.Range(1f, 1.5f);
        this.Coins = coins;
        label.text = "-" + coins.ToString();
        transform.DOLocalMoveY(20 + tempoRandom * 50, 1 * tempoRandom).SetRelative();
        transform.DOScale(Vector3.one * 0.75f, 0.5f * tempoRandom).SetEase(Ease.OutBack).SetDelay(0.1f * tempoRandom);
        transform.DOScale(new Vector3(0,0,1),0.2f * tempoRandom).SetEase(Ease.InBack).SetDelay(1f * tempoRandom).OnComplete(Some);
    }

    void Some()
    {

        // Completes any tweens still running on the interface coin counter before despawning.
        DOTween.Kill(LevelInterface.instance.labelCoin.transform, true);
        PoolManager.Pools["BoardItems"].Despawn(transform);
    }
}
