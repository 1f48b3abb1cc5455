/*
 * Rate-the-app dialog with a pulsing Rate Now button and three choices that record the answer in
 * RateControl before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class formRate : MonoBehaviour 
{
	public Button btRateNow;

	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void OnEnable()
	{
		// SetRelative makes the endless yoyo grow the button by 0.15 over its current scale;
		// OnDisable kills it, so each enable starts a single tween.
		btRateNow.transform.DOScale (Vector3.one * 0.15f, 1).SetLoops (-1, LoopType.Yoyo).SetRelative().SetEase (Ease.InOutSine);
	}
	
	public void OnDisable()
	{
		DOTween.Kill (btRateNow.transform);
	}

	public void RateNow()
	{
		MasterAudio.PlaySound ("sfx-click");
		RateControl.instance.DontAsk = true;
		// Stores the version being rated and saves before the store page opens.
		RateControl.instance.LastVersionRated = MainBase.Version;
		RateControl.instance.Save ();
		RateControl.RateNow ();

		Close ();
	}

	public void RemindLater()
	{
		MasterAudio.PlaySound ("sfx-click");

		Close ();
	}

	public void NoThanks()
	{
		MasterAudio.PlaySound ("sfx-click");

		RateControl.instance.DontAsk = true;
		RateControl.instance.Save ();
		Close ();
	}

	public void Show()
	{
		// Places the dialog second from last among its siblings; with 5 children it goes to index
		// 3, just under the topmost one.
		gameObject.transform.SetSiblingIndex (gameObject.transform.parent.childCount - 2);
		Dialogs.ShowDialog (gameObject);
	}

	void Close()
	{
		Dialogs.CloseDialog (gameObject);
	}
}
