// Stand-in for the UniRate asset (not the vendor's code).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniRate : MonoBehaviour
{
	static UniRate instance;
	public int eventsUntilPrompt = 3, eventCount;
	public string rateURL = "market://details?id=game";
	public bool rated, declined;
	public List<string> Answers = new List<string>();

	public event Action OnPromptedForRating;
	public event Func<bool> ShouldUniRatePromptForRating, ShouldUniRateOpenRatePage;

	public static UniRate Instance
	{
		get
		{
			if (!instance) instance = FindObjectOfType<UniRate>();
			if (!instance) instance = new GameObject("UniRate").AddComponent<UniRate>();
			return instance;
		}
	}

	void Awake() { DontDestroyOnLoad(gameObject); }

	public void LogEvent(bool canPromptForRating)
	{
		eventCount++;
		if (canPromptForRating && !rated && !declined && eventCount >= eventsUntilPrompt
			&& (ShouldUniRatePromptForRating == null || ShouldUniRatePromptForRating()) && OnPromptedForRating != null)
			OnPromptedForRating();
	}

	void UniRateUserWantToRate()
	{
		Answers.Add("rate");
		rated = true;
		if (ShouldUniRateOpenRatePage == null || ShouldUniRateOpenRatePage()) Application.OpenURL(rateURL);
	}

	void UniRateUserWantRemind() { Answers.Add("remind"); eventCount = 0; }

	void UniRateUserDeclinedPrompt() { Answers.Add("decline"); declined = true; }
}
