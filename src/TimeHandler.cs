public class TimeHandler
{
	public void SetInTime(float timeScale, float duration) { }
}
