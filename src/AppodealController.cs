/*
 * Wraps the Appodeal SDK for rewarded video only. Initialize sets the user, turns off smart
 * banners and the location check, starts the SDK with auto-caching, and registers this object as
 * the callback listener. ShowRewardedVideoChecked shows a cached video or, failing that, swaps the
 * current dialog for an error dialog. The finished callback does not raise OnVideoFinished itself;
 * it queues the event into a locked list that Update drains each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using CALRIVAN;

public class AppodealController : MonoBehaviour, IPermissionGrantedListener, IRewardedVideoAdListener
{
    string appKey = "YOUR_APPODEAL_APP_KEY";

    bool accessCoarseLocationGranted;
    bool writeExternalGranted;

    /// <summary>
    /// Starts as an empty delegate, so invoking it from Update needs no null check even with no
    /// subscribers.
    /// </summary>
    public event Action OnVideoFinished = delegate { };

    List<Action> actionsToCarryOutOnUpdate = new List<Action>();

    bool PermissionsObtained
    {
        get
        {
            return accessCoarseLocationGranted && writeExternalGranted;
        }
    }

    /// <summary>
    /// Permission callback from requestAndroidMPermissions; a result of 0 counts as granted, and
    /// any other value clears the flag.
    /// </summary>
    public void accessCoarseLocationResponse(int result)
    {
        accessCoarseLocationGranted = result == 0;
    }

    public void writeExternalStorageResponse(int result)
    {
        writeExternalGranted = result == 0;
    }

#region rewarded_callbacks

    public void onRewardedVideoLoaded(bool precache)
    {
    }

    public void onRewardedVideoFailedToLoad()
    {
    }

    public void onRewardedVideoShown()
    {
    }

    public void onRewardedVideoExpired()
    {
    }

    public void onRewardedVideoClicked()
    {
    }

    public void onRewardedVideoClosed(bool finished)
    {
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        // The reward amount and name are ignored. The delegate value OnVideoFinished holds right
        // now is queued, so handlers subscribed before the next Update do not run for this video.
        lock (actionsToCarryOutOnUpdate)
            actionsToCarryOutOnUpdate.Add(OnVideoFinished);
    }

#endregion

    public void requestPermissions()
    {
        Appodeal.requestAndroidMPermissions(this);
    }

    /// <summary>
    /// If no video could be shown, it closes currentDialog when one is given and opens a one-button
    /// error dialog whose button runs reopenAction, if any.
    /// </summary>
    public void ShowRewardedVideoChecked ( BaseDialogController currentDialog = null, Action reopenAction = null )
    {
        var shown = showRewardedVideo();

        if (!shown)
        {
            if ( currentDialog != null )
                currentDialog.Close ();

            var dialog = DialogsManager.CreateSimpleDialogOneButton ( String.Empty, "ok", delegate ( BaseDialogController controller )
            {
                if ( reopenAction != null )
                    reopenAction ();
            } );

            dialog.GetComponentInChildren<TwoButtonsController>().SetText("rewarded_video_error");
        }
    }

    bool isVideoLoaded ()
    {
        // With cheats enabled, a video always counts as loaded, so the show path runs without a
        // cached ad.
        if ( Game.CheatsEnabled () )
            return true;
        
        return Appodeal.isLoaded ( Appodeal.REWARDED_VIDEO );
    }

    bool showRewardedVideo() 
    {
        if ( !isVideoLoaded () )
        {
            return false;
        }

        Appodeal.show(Appodeal.REWARDED_VIDEO);

        // In cheat mode the reward is granted at once through the same finished callback, and a
        // count kept in PlayerPrefs under times_watched goes up; for example, a stored 4 becomes
        // 5.
        if ( Game.CheatsEnabled () )
        {
            onRewardedVideoFinished(0, "cheat");

            var timesWatched = 0;

            if ( PlayerPrefs.HasKey ( "times_watched" ) )
                timesWatched = PlayerPrefs.GetInt ( "times_watched" );
            
            timesWatched++;
            PlayerPrefs.SetInt ( "times_watched", timesWatched );
            PlayerPrefs.Save ();

            Debug.Log ( string.Format ( "Watched {0} videos", timesWatched ) );
        }

        return true;
    }

    /// <summary>
    /// Despite the name, it only reports whether a rewarded video is cached and starts no load.
    /// </summary>
    public bool loadRewardedVideo () 
    {
        return Appodeal.isLoaded ( Appodeal.REWARDED_VIDEO );
    }

    public void Initialize ( PlayerInfo.Player player )
    {
        SetPlayerSettings ( player );

        Appodeal.setTesting(false);
        Appodeal.disableLocationPermissionCheck();

        TurnComponentsOnOff ();

        TurnCachingOn ();

        SetCallbacks ();
    }

    void TurnCachingOn ()
    {
        Appodeal.setAutoCache(Appodeal.REWARDED_VIDEO, true);
    }

    void SetCallbacks ()
    {
        Appodeal.setRewardedVideoCallbacks(this);
    }

    void TurnComponentsOnOff ()
    {
        Appodeal.setSmartBanners(false);

        Appodeal.disableLocationPermissionCheck();

        Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);
    }

    static void SetPlayerSettings (PlayerInfo.Player player)
    {
        var data = new UserSettings().setUserId(player.installID);
    }

    /// <summary>
    /// The queue is cleared after every action has run, so each queued action runs once. The lock
    /// keeps callbacks from other threads waiting until then.
    /// </summary>
    void Update()
    {
        lock (actionsToCarryOutOnUpdate)
        {
            foreach (Action action in actionsToCarryOutOnUpdate)
            {
                action();
            }
            actionsToCarryOutOnUpdate.Clear();
        }
    }

    /// <summary>
    /// Registers this instance on Game.Instance and keeps it across scene loads, so its queue
    /// outlives the scene.
    /// </summary>
    void Awake()
    {
        Game.Instance.AppodealController = this;

        DontDestroyOnLoad(this);
    }
}
