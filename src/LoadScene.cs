/*
 * Handles scene changes from menu buttons. It asks for an interstitial ad when the component
 * starts, shows the ad before a scene change if it has loaded, and chooses the next scene from the
 * slot of the selector rotor.
 */
using UnityEngine;
using System.Diagnostics;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using System;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {

	private InterstitialAd interstitial;
	private AdRequest request;
	private int memIndex = -1;

	void Start()
	{

		// Both loaders read interstitial, so the ad must be requested before any button can call
		// them.
		RequestInterstitial ();

	}

	void Update(){}

	public void LoadMainScene () {

        // Uses the inverted rotor index: 0 stays 0 and the other slots count the other way. With
        // numStep 7, slot 1 reads as 7.
        int index = GameObject.Find("Rotore_Select").GetComponent<Rotore>().getIndexInv();

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }

        // Indexes 0 to 5 each load one scene and 6 exits. Any other value loads nothing.
        if (index == 0) { SceneManager.LoadScene("BellCarillon", LoadSceneMode.Single); }
        if (index == 1) { SceneManager.LoadScene("BellElettric", LoadSceneMode.Single); }
        if (index == 2) { SceneManager.LoadScene("BellHammer", LoadSceneMode.Single); }
        if (index == 3) { SceneManager.LoadScene("BellClock", LoadSceneMode.Single); }
        if (index == 4) { SceneManager.LoadScene("BellRope", LoadSceneMode.Single); }
        if (index == 5) { SceneManager.LoadScene("mainScene", LoadSceneMode.Single); }
        if (index == 6)
        {
            UnityEngine.Application.Quit();
            // Kill ends the process straight after the Quit request.
            Process.GetCurrentProcess().Kill();
        }

        memIndex = index;
	}

	public void LoadMainMenu () {
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
        SceneManager.LoadScene("mainMenu", LoadSceneMode.Single);
	}

	public void quit() {
		Application.Quit ();
	}


	/// <summary>
	/// Sets up and loads the interstitial.
	/// </summary>
	void RequestInterstitial()
	{
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";

		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(adUnitId);

		// Create an empty ad request.
		request = new AdRequest.Builder().Build();

		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}


    public void privacy()
    {
        Application.OpenURL("http://privacy.example/B3D_privacy_policy.html");
    }

}
