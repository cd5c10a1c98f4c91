// Stand-in for the Appodeal Unity plugin: no video is ever loaded (not the vendor's code).
using System.Collections.Generic;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int REWARDED_VIDEO = 1;
		public static List<string> Calls = new List<string>();

		public static void initialize(string appKey, int adTypes) { Calls.Add("initialize " + adTypes); }
		public static bool isLoaded(int adTypes) { return false; }
		public static void show(int adTypes) { }
		public static void setTesting(bool test) { Calls.Add("setTesting " + test); }
		public static void disableLocationPermissionCheck() { Calls.Add("disableLocationPermissionCheck"); }
		public static void setAutoCache(int adTypes, bool autoCache) { Calls.Add("setAutoCache " + adTypes + " " + autoCache); }
		public static void setSmartBanners(bool value) { Calls.Add("setSmartBanners " + value); }
		/// <summary>
		/// The listeners passed here and on the next line are dropped, so none of their methods is
		/// ever called, unlike the real plugin.
		/// </summary>
		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { Calls.Add("setRewardedVideoCallbacks"); }
		public static void requestAndroidMPermissions(IPermissionGrantedListener listener) { Calls.Add("requestAndroidMPermissions"); }
	}

	public class UserSettings
	{
		public UserSettings setUserId(string id) { Appodeal.Calls.Add("setUserId " + id); return this; }
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IPermissionGrantedListener
	{
		void writeExternalStorageResponse(int result);
		void accessCoarseLocationResponse(int result);
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded(bool precache);
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(double amount, string name);
		void onRewardedVideoClosed(bool finished);
		void onRewardedVideoExpired();
		void onRewardedVideoClicked();
	}
}
