/*
 * Starts the Heyzap ads SDK once and pauses the game while ads are on screen. StartAds creates the
 * single instance on its first call; the constructor starts the SDK, fetches video, incentivized
 * and interstitial ads, and registers listeners. Both display listeners forward to
 * PauseUnpauseGame, which sets Time.timeScale to 0 and pauses SoundManager on "show". It restores
 * both on "hide" or "failed". A separate network callback listener does the same for show, hide
 * and audio events from each network.
 */
using UnityEngine;
using Heyzap;

public class HeyzapAdsControl
{
	
	HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag){
		PauseUnpauseGame (adState, adTag);
	};

	public HZIncentivizedAd.AdDisplayListener listenerIncentivized = delegate(string adState, string adTag){
		PauseUnpauseGame (adState, adTag);
	};

	private static HeyzapAdsControl _instance = null;

	public HeyzapAdsControl()
	{
		HeyzapAds.Start("HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZVideoAd.Fetch ();
		HZIncentivizedAd.Fetch ();
		HZIncentivizedAd.SetDisplayListener (listenerIncentivized);
		HZInterstitialAd.Fetch ();
		HZInterstitialAd.SetDisplayListener (listener);
		
		// Unlike PauseUnpauseGame, this listener also stops time when an ad's audio starts and
		// restarts it when the audio finishes.
		HeyzapAds.NetworkCallbackListener networkListener = delegate( string network, string callback ) {
			if (callback.Equals ("show")) {
				Time.timeScale = 0;
				SoundManager.Pause();
				Debug.Log("The network: " + network + " showed an ad");                 
			}
			
			if (callback.Equals ("hide")) {
				Time.timeScale = 1;
				SoundManager.UnPause();
				Debug.Log("The network: " + network + " hided an ad");                 
			}
			
			if (callback.Equals ("audio_starting")) {
				SoundManager.Pause();
				Time.timeScale = 0;        
				Debug.Log("The network: " + network + " started an audio");                 
			}
			
			if (callback.Equals ("audio_finished")) {
				SoundManager.UnPause();
				Time.timeScale = 1;
				Debug.Log("The network: " + network + " finished an audio");                 
			}
		};
		
		HeyzapAds.SetNetworkCallbackListener(networkListener);
	}

	public static HeyzapAdsControl StartAds()
	{
		if (_instance == null)
			_instance = new HeyzapAdsControl ();
		
		return _instance;
	}

    void Update()
    {
    }
    
    //HANDLE CLOSING AD
    static void PauseUnpauseGame( string adState, string adTag )
    {
        Debug.Log("Ad Event : "+adState+" - " +adTag);
        if (adState.Equals ("show"))
        {
            Time.timeScale = 0;
            SoundManager.Pause();
        }
        if (adState.Equals ("hide")) {
            Time.timeScale = 1;
            SoundManager.UnPause();
        }
        if (adState.Equals ("click")) {
       
        }
        // A failure restores time and sound the same way as hide.
        if (adState.Equals ("failed")) {
            Time.timeScale = 1;
            SoundManager.UnPause();
        } 
        if (adState.Equals ("available")) {
    
        }
        if (adState.Equals ("fetch_failed")) {

        }
       
        // Audio events here affect only sound; Time.timeScale is left as it is.
        if (adState.Equals ("audio_starting")) {
            SoundManager.Pause();
        }
        
        if (adState.Equals ("audio_finished")) {
            SoundManager.UnPause();
        }
       
    }

}
