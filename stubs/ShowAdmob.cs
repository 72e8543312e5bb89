// Stand-in for the game's ad helper (the ad service): shows no ad, prints one line for each request.
using System;

public class ShowAdmob {
	private static ShowAdmob mInstance;
	public static ShowAdmob Instance {
		get {
			if (mInstance == null) {
				mInstance = new ShowAdmob();
			}
			return mInstance;
		}
	}

	public void ShowInterstitial2() {
		Console.WriteLine("ShowAdmob.ShowInterstitial2");
	}

	public void showBanner() {
		Console.WriteLine("ShowAdmob.showBanner");
	}

	public void hideBanner() {
		Console.WriteLine("ShowAdmob.hideBanner");
	}
}
