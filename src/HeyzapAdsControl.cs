/*
 * Starts the Heyzap SDK once and pauses the game while ads play. StartAds lazily creates the
 * single instance. Its constructor prefetches video, incentivized and interstitial ads and hooks
 * up display and network listeners. These set Time.timeScale to 0 and pause Master Audio when an
 * ad shows, and restore both when it hides; the display listeners also resume after a failed show.
 */
using UnityEngine;
using Heyzap;
using DarkTonic.MasterAudio;

public class HeyzapAdsControl
{
	private static HeyzapAdsControl _instance;

	public static HeyzapAdsControl StartAds ()
	{
		if (_instance == null)
			_instance = new HeyzapAdsControl ();
		
		return _instance;
	}
	
	/// <summary>
	/// Both display listeners call the same static handler, so incentivized and interstitial ads
	/// pause and resume the same way.
	/// </summary>
	public HZIncentivizedAd.AdDisplayListener listenerIncentivized = delegate (string adState, string adTag) {
		PauseUnpauseGame(adState, adTag);
	};
	
	private HZInterstitialAd.AdDisplayListener listenerInterstitial = delegate (string adState, string adTag) {
		PauseUnpauseGame(adState, adTag);
	};
	
	public HeyzapAdsControl ()
	{
		HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		
		HZVideoAd.Fetch ();
		
		HZIncentivizedAd.Fetch ();
		HZIncentivizedAd.SetDisplayListener (listenerIncentivized);
		
		HZInterstitialAd.Fetch ();
		HZInterstitialAd.SetDisplayListener (listenerInterstitial);
		
		// Network callbacks pause time and audio on "show" and "audio_starting", and resume both
		// on "hide" and "audio_finished".
		HeyzapAds.SetNetworkCallbackListener(delegate(string network, string callback){
			
			if(callback.Equals("show"))
			{
				Time.timeScale = 0f;
				MasterAudio.PauseEverything ();
				Debug.Log(string.Format("The network: {0} showed an ad", network));
			}
			
			if(callback.Equals("hide"))
			{
				Time.timeScale = 1f;
				MasterAudio.UnpauseEverything ();
				Debug.Log(string.Format("The network: {0} hided an ad", network));
			}
			
			if(callback.Equals("audio_starting"))
			{
				MasterAudio.PauseEverything ();
				Time.timeScale = 0f;
				Debug.Log(string.Format("The network: {0} started an audio", network));
			}
			
			
			if(callback.Equals("audio_finished"))
			{
				MasterAudio.UnpauseEverything ();
				Time.timeScale = 1f;
				Debug.Log(string.Format("The network: {0} finished an audio", network));
			}
		});
	}
	
	void Update ()
	{
		
	}
	
	private static void PauseUnpauseGame (string adState, string adTag) {
		Debug.Log("Ad Event : " + adState  + " - " + adTag);
		
		if(adState.Equals("show"))
		{
			Time.timeScale = 0f;
			MasterAudio.PauseEverything ();
		}
		
		if(adState.Equals("hide"))
		{
			Time.timeScale = 1f;
			MasterAudio.UnpauseEverything ();
		}
		
		if(adState.Equals("click")){}
		
		if(adState.Equals("failed"))
		{
			Time.timeScale = 1f;
			MasterAudio.UnpauseEverything ();
		}

		if(adState.Equals("available")){}
		
		if(adState.Equals("fetch_failed")){}
		
		// Here ad audio events touch only Master Audio; timeScale keeps whatever the show or hide
		// state set.
		if(adState.Equals("audio_starting"))
		{
			MasterAudio.PauseEverything ();
		}
		
		if(adState.Equals("audio_finished"))
		{
			MasterAudio.UnpauseEverything ();
		}
	}
}
