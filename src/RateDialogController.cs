/*
 * Drives the rating prompt UI for the UniRate object found in the scene. Start subscribes to its
 * prompt event and answers both of its yes/no questions with true, and OnDestroy removes the same
 * handlers. When UniRate prompts, the container tween plays forward. Each of the three buttons
 * sends UniRate the matching message by name, logs a GameAnalytics design event and plays the
 * container tween back. Rate also shows a thank-you panel one second later.
 */
using UnityEngine;
using DG.Tweening;
using GameAnalyticsSDK;


public class RateDialogController : MonoBehaviour
{
	[SerializeField] UITweener containerTween;

	[SerializeField] DOTweenAnimation dialogTween;

	[SerializeField] GameObject uniRatePrefab;

	[SerializeField] UITweener thankYouTween;

        UniRate unirate;

    [SerializeField] StarsCounterController starCountController;

        void Start ()
        {
            unirate = FindObjectOfType ( typeof ( UniRate ) ) as UniRate;

            // Without a UniRate in the scene nothing is subscribed, and unirate stays null, so
            // OnDestroy skips unsubscribing.
            if ( !unirate )
            {
                Debug.LogError("Error UniRate not found, mb launched not from Preloader");
                return;
            }


            UniRate.Instance.OnPromptedForRating += openDialog;

            UniRate.Instance.ShouldUniRatePromptForRating += ShouldUniRatePromptForRating;
            UniRate.Instance.ShouldUniRateOpenRatePage += ShouldUniRateOpenRatePage;
        }

        bool ShouldUniRatePromptForRating ()
        {
            return true;
        }

        bool ShouldUniRateOpenRatePage ()
        {
            return true;
        }

        void OnDestroy ()
        {
            if ( unirate == null )
                return;
            
            UniRate.Instance.OnPromptedForRating -= openDialog;

            UniRate.Instance.ShouldUniRatePromptForRating -= ShouldUniRatePromptForRating;
            UniRate.Instance.ShouldUniRateOpenRatePage -= ShouldUniRateOpenRatePage;
        }

        void Update ()
        {
            
        }

	void openDialog ()
	{
		containerTween.PlayForward ();
		dialogTween.DOPlay ();
	}

	void closeDialog ()
	{
		containerTween.PlayReverse ();
	}

	public void onRatePressed ()
	{
		UniRate.Instance.SendMessage ( "UniRateUserWantToRate" );
		GameAnalytics.NewDesignEvent ( "Nongame:RatingDialog:onRatePressed" );
		closeDialog ();

		// Invoke finds showThankYou by name, so renaming that method silently stops the thank-you
		// panel.
		Invoke ( "showThankYou", 1f );
	}

	public void showThankYou ()
	{
		thankYouTween.PlayForward ();
	}

	public void onRemindPressed ()
	{
		UniRate.Instance.SendMessage ( "UniRateUserWantRemind" );
		GameAnalytics.NewDesignEvent ( "Nongame:RatingDialog:onRemindPressed" );
		closeDialog ();
	}

	public void onNeverPressed ()
	{
		UniRate.Instance.SendMessage ( "UniRateUserDeclinedPrompt" );
		GameAnalytics.NewDesignEvent ( "Nongame:RatingDialog:onNeverPressed" );
		closeDialog ();
	}
}
