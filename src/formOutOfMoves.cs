/*
 * Handles the out-of-moves dialog's buy button. With at least 500 coins it spends them, closes the
 * dialog and adds ten moves one at a time; otherwise it pops up a need-more-coins notice.
 * ShowingNoMoreCoins blocks further attempts until that notice's animation has finished.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class formOutOfMoves : MonoBehaviour
{
    public GameObject btBuy;
    public GameObject Coin;
    public GameObject NeedMoreCoins;
    private bool ShowingNoMoreCoins = false;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Buy()
    {
        // Ignores presses while the notice is animating; the flag is cleared only in the hide
        // tween's OnComplete.
        if (ShowingNoMoreCoins) return;
        // Exactly 500 coins is enough, and the balance drops by 500 right after the coin effect is
        // spawned.
        if (Main.main.Player.SaveData.Coin >= 500)
        {
            CoinUse.Spawn(500, btBuy.transform.position);
            Main.main.Player.SaveData.Coin -= 500;
            MasterAudio.PlaySound("sfx_use_coin");
            MasterAudio.PlaySound("sfx-coins");
            // Runs on Main.main rather than this dialog, so the move count-up is not tied to this
            // object once CloseDialog runs.
            Main.main.StartCoroutine(Plus10Moves());
            Dialogs.CloseDialog(gameObject);
            Board.board.Statistics.BoughtExtraMoves = true;
        }
        else
        {
            ShowingNoMoreCoins = true;
            Coin.transform.DOScale(new Vector3(0,0,1), 0.2f);
            MasterAudio.PlaySound("sfx-needmorecoins");
            NeedMoreCoins.transform.localScale = new Vector3(0, 0, 1);
            NeedMoreCoins.gameObject.SetActive(true);
            NeedMoreCoins.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            // The notice grows in over 0.5 s, then after a 1 s delay shrinks to zero in 0.5 s. It
            // is gone at 1.5 s, when the coin icon returns and buying is allowed again.
            NeedMoreCoins.transform.DOScale(new Vector3(0, 0, 1), 0.5f).SetEase(Ease.InBack).SetDelay(1f).OnComplete(() =>
            {
                NeedMoreCoins.gameObject.SetActive(false);
                Coin.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
                ShowingNoMoreCoins = false;
            });
        }
    }

    private IEnumerator Plus10Moves()
    {
        
        yield return new WaitForSeconds(0.5f);
        LevelInterface.instance.Playing = true;
        // Adds one move every 0.1 s, ten times, so the limit rises by 10 over about 1 s, with
        // Playing already set back to true.
        for (int i = 1; i <= 10; i++)
        {
            Board.board.Info.MovementsLimit++;
            MasterAudio.PlaySound("sfx-results-number-increase");
            yield return new WaitForSeconds(0.1f);
        }
    }
}
