/*
 * Runs the remove-ads purchase dialog. While enabled it pulses the buy button and subscribes to
 * the IAP manager's success and failure events; on disable it unsubscribes and kills the tween.
 * Buy and AlreadyBought swap the offer panel for a please-wait panel with an animated ellipsis,
 * then start a purchase or an Apple restore. Success marks the game unlocked and closes the
 * dialog. A failed purchase or restore shows a translated message, then brings back the offer
 * panel. MaybeLater resets the ad counters and shows a Heyzap ad, trying incentivized first, then
 * video, then interstitial.
 */
using System.Collections;
using System.Collections.Generic;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;
using TMPro;
using UnityEngine.Analytics;

public class formRemoveAds : MonoBehaviour
{
    public Button btRemoveAds;
    public TextMeshProUGUI labelPleaseWait;
    public Button btAlreadyBought;

    public CanvasGroup RemoveAdsCanvasGroup;
    public CanvasGroup PleaseWaitCanvasGroup;

    bool AnimatingPleaseWait;
    Coroutine PleaseWaitRoutine;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OnEnable()
    {
        // SetRelative adds 0.15 to each axis, so from a scale of 1 the button swings between 1 and
        // 1.15 until DOKill runs in OnDisable.
        btRemoveAds.transform.DOScale(Vector3.one * 0.15f, 1).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        Main.main.MyIAPManager.OnPurchaseSucceededEvent += OnPurchaseSucceededEvent;
        Main.main.MyIAPManager.OnPurchaseFailedEvent += OnPurchaseFailedEvent;
        // The restore button appears only for Apple publishers, because AlreadyBought uses
        // IAppleExtensions.
        btAlreadyBought.gameObject.SetActive(Main.main.Config.Publisher == Publisher.iOSFree || Main.main.Config.Publisher == Publisher.iOSFull || Main.main.Config.Publisher == Publisher.MacAppStore);
    }

    public void OnDisable()
    {
        btRemoveAds.transform.DOKill();
        Main.main.MyIAPManager.OnPurchaseSucceededEvent -= OnPurchaseSucceededEvent;
        Main.main.MyIAPManager.OnPurchaseFailedEvent -= OnPurchaseFailedEvent;
    }

    public void Buy()
    {
		ShowPleaseWait();
        Main.main.MyIAPManager.controller.InitiatePurchase("removeads");
	}

	public void MaybeLater()
	{
        Map.NeedShowAd = 3;
        Main.main.SaveData.ShowRemoveAdsCountToShow = 5;
        Main.main.SaveData.ShowRemoveAdsCount = Main.main.SaveData.ShowRemoveAdsCountToShow;
        Dialogs.CloseDialog(gameObject);
        if (HZIncentivizedAd.IsAvailable())
            HZIncentivizedAd.Show();
        else if (HZVideoAd.IsAvailable())
            HZVideoAd.Show();
        else
            HZInterstitialAd.Show();
    }

	public void AlreadyBought()
	{
		ShowPleaseWait();
		// Only a false result is handled here; restored purchases come through ProcessPurchase and
		// the success event.
		Main.main.MyIAPManager.extensions.GetExtension<IAppleExtensions>().RestoreTransactions((bool result) =>
        {
        if (!result)
        {
			OnPurchaseFailedRestoredEvent();
        }
		});
    }

	void OnPurchaseFailedRestoredEvent()
	{
		labelPleaseWait.text = I2.Loc.LocalizationManager.GetTermTranslation("nopurchase");
		// A very large limit shows the whole message, which undoes the ellipsis reveal.
		labelPleaseWait.maxVisibleCharacters = 99999;
		StopPleaseWaitLabel();
		AnimatingPleaseWait = false;
		Invoke("StopPleaseWait", 3);
	}

	public void ShowPleaseWait()
	{
		// Killing tweens on both groups first keeps fades from an earlier call from running
		// against the new ones.
		DOTween.Kill(PleaseWaitCanvasGroup);
		DOTween.Kill(RemoveAdsCanvasGroup);
        RemoveAdsCanvasGroup.DOFade(0, 0.5f)
                            .OnComplete(() =>
                                   {
                                       RemoveAdsCanvasGroup.gameObject.SetActive(false);
                                   });
		PleaseWaitCanvasGroup.alpha = 0;
		PleaseWaitCanvasGroup.gameObject.SetActive(true);
		PleaseWaitCanvasGroup.DOFade(1, 0.5f).SetDelay(0.5f);
		StopPleaseWaitLabel();
		PleaseWaitRoutine = StartCoroutine(UpdatePleaseWaitLabel());
	}

	public void StopPleaseWait()
	{
		DOTween.Kill(PleaseWaitCanvasGroup.transform,true);
		DOTween.Kill(RemoveAdsCanvasGroup.transform,true);
		labelPleaseWait.maxVisibleCharacters = 99999;
		StopPleaseWaitLabel();

		PleaseWaitCanvasGroup.alpha = 1;
		// The wait panel fades out over 1 s after 3 s, and the offer fades in after 4 s, so the
		// two panels don't overlap.
		PleaseWaitCanvasGroup.DOFade(0, 1).SetDelay(3).OnComplete(() =>
		{
			PleaseWaitCanvasGroup.gameObject.SetActive(false);
		});

	    RemoveAdsCanvasGroup.alpha = 0;
		RemoveAdsCanvasGroup.gameObject.SetActive(true);
	    RemoveAdsCanvasGroup.DOFade(1, 0.5f).SetDelay(4);
	}

	void StopPleaseWaitLabel()
	{
		if (PleaseWaitRoutine != null)
			StopCoroutine(PleaseWaitRoutine);
		PleaseWaitRoutine = null;
	}

	void OnPurchaseFailedEvent(Product i, PurchaseFailureReason p)
	{
		Debug.Log("Purchase failed: " + i.transactionID + " -" + p.ToString());
		ShowPurchaseFailedMessage();
	}

	void ShowPurchaseFailedMessage()
	{
		StopPleaseWait();
		labelPleaseWait.text = I2.Loc.LocalizationManager.GetTermTranslation("purchasefailed");
		// StopPleaseWait runs now to stop the ellipsis and again after 3 s, which restarts the
		// fade timers so the message stays readable.
		Invoke("StopPleaseWait", 3);
	}

	void OnPurchaseSucceededEvent(PurchaseEventArgs args)
	{
		StopPleaseWait();
		Debug.Log("Purchase OK: " + args.purchasedProduct.transactionID);
		Main.main.SaveData.UnlockedGame = true;
		Dialogs.CloseDialog(gameObject);
	}

	public IEnumerator UpdatePleaseWaitLabel()
	{
		var TranslatedTerm = I2.Loc.LocalizationManager.GetTermTranslation("pleasewait") + "...";
		labelPleaseWait.text = TranslatedTerm;
		AnimatingPleaseWait = true;
		// The loop ends when AnimatingPleaseWait is cleared or when StopPleaseWaitLabel stops the
		// coroutine.
		while (AnimatingPleaseWait)
		{
			// One more dot appears every 0.1 s. For a 10-character translation plus three dots,
			// the visible count goes 10, 11, 12, 13 and then repeats.
			labelPleaseWait.maxVisibleCharacters= labelPleaseWait.text.Length - 3;
			yield return new WaitForSeconds(0.1f);
			labelPleaseWait.maxVisibleCharacters= labelPleaseWait.text.Length - 2;
			yield return new WaitForSeconds(0.1f);
			labelPleaseWait.maxVisibleCharacters= labelPleaseWait.text.Length - 1;
			yield return new WaitForSeconds(0.1f);
			labelPleaseWait.maxVisibleCharacters= labelPleaseWait.text.Length;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
