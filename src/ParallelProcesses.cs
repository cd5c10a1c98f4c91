using System;
using System.Collections;
using UnityEngine;

public static class ParallelProcesses
{
	public static Coroutine RunAfterRealDelay(MonoBehaviour objectExecuting, float delay, Action action)
	{
		return objectExecuting.StartCoroutine(AfterRealDelay(delay, action));
	}

	public static void RunAfterLevelDelay(MonoBehaviour objectExecuting, float delay, Action action)
	{
		objectExecuting.StartCoroutine(ForLevelTime(delay, null, action));
	}

	// Calls action with the level time elapsed so far, every frame, and last with the full time.
	public static void RunForGivenLevelTime(MonoBehaviour objectExecuting, float time, Action<float> action)
	{
		objectExecuting.StartCoroutine(ForLevelTime(time, action, null));
	}

	static IEnumerator AfterRealDelay(float delay, Action action)
	{
		yield return new WaitForSecondsRealtime(delay);
		action();
	}

	static IEnumerator ForLevelTime(float time, Action<float> each, Action end)
	{
		float start = HG.Game.Instance.LevelManager.LevelTime;
		for (float t = 0; t < time; t = HG.Game.Instance.LevelManager.LevelTime - start)
		{
			if (each != null)
				each(t);
			yield return null;
		}
		if (each != null)
			each(time);
		if (end != null)
			end();
	}
}
