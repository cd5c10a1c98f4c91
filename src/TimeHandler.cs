using UnityEngine;

// Brings Time.timeScale to a value over a real-time duration; the manager updates it while playing.
public class TimeHandler
{
	private float from = 1, to = 1, duration, passed;

	public void SetInTime(float timeScale, float duration)
	{
		from = Time.timeScale;
		to = timeScale;
		this.duration = duration;
		passed = 0;
	}

	public void Update()
	{
		passed += Time.unscaledDeltaTime;
		Time.timeScale = passed < duration ? Mathf.Lerp(from, to, passed / duration) : to;
	}
}
