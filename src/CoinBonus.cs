/*
 * Awards coins and shows a "+coins" label that pops, then flies to the interface coin counter,
 * pulses it and returns to the pool. Spawn adds the amount to saved coins, level statistics and
 * CoinsAnimating at once; the arrival in Some subtracts it from CoinsAnimating again, so that
 * tally tracks coins still in flight.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinBonus : MonoBehaviour {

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
        PoolManager.Pools["BoardItems"].Spawn("prefab_coinbonus", _position, Quaternion.identity).GetComponent<CoinBonus>().Animate(_coin);
        Main.main.Player.SaveData.Coin = Main.main.Player.SaveData.Coin + (int)_coin;
        Board.board.Statistics.Coins = Board.board.Statistics.Coins + (int)_coin;
        Board.board.Statistics.CoinsAnimating = Board.board.Statistics.CoinsAnimating + (int)_coin;
    }

    void Animate(float coins)
    {
        transform.localScale = new Vector3(1, 1, 1);
        label.color = new Color(label.color.r, label.color.g, label.color.b, 0);
        this.Coins = coins;
        label.text = coins.ToString();
        transform.DOScale(Vector3.one * 1.1f, 0.25f).SetEase(Ease.OutBounce).OnComplete(() => {
            MoveToInterface();
        });
    }

    public void MoveToInterface()
    {
        // One random factor from 1 to 1.5 scales rise height, travel time and scale delays, so
        // bonuses spawned together land out of step; e.g. 1.2 gives an 80-unit rise over 1.2 s.
        float tempoRandom = Random.Range(1f, 1.5f);
        DOTween.ToAlpha(() => label.color, x => label.color = x, 1, 0.3f);
        transform.DOLocalMoveY(20 + tempoRandom * 50, 1 * tempoRandom).SetRelative();
        transform.DOMove(GameUtils.Translate(LevelInterface.instance.labelCoin.transform.position, -50, 0, 0), 1 * tempoRandom).SetEase(Ease.InBack);
        transform.DOScale(Vector3.one * 0.75f, 0.5f * tempoRandom).SetEase(Ease.OutBack).SetDelay(0.1f * tempoRandom);
        // The delay is the travel time minus 0.5 s, so this shrink ends exactly as the move does
        // (1.2 s in the example).
        transform.DOScale(Vector3.one * 0.1f, 0.5f).SetEase(Ease.InBack).SetDelay(1f * tempoRandom - 0.5f).OnComplete(Some);
    }

    void Some()
    {
        MasterAudio.PlaySound("sfx-coins");
        Board.board.Statistics.CoinsAnimating = Board.board.Statistics.CoinsAnimating - Coins;

        // Completes any tweens still running on the counter first, so the pulse starts from a
        // settled scale instead of stacking.
        DOTween.Kill(LevelInterface.instance.labelCoin.transform, true);
        LevelInterface.instance.labelCoin.transform.DOScale(Vector3.one * 1.1f, 0.4f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutBack);

        PoolManager.Pools["BoardItems"].Despawn(transform);
    }
   
}
