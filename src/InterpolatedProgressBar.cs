using UnityEngine;

// A progress bar whose fill (x scale) moves towards its value at speed per second.
public class InterpolatedProgressBar : MonoBehaviour
{
	[SerializeField] Transform fill;
	[SerializeField] float speed = 1f;
	float target, shown;

	public void setValue(float value) { target = value; }

	public void setValueInstantly(float value)
	{
		target = shown = value;
		Show();
	}

	void Update()
	{
		shown = Mathf.MoveTowards(shown, target, speed * Time.unscaledDeltaTime);
		Show();
	}

	void Show() { fill.localScale = new Vector3(shown, 1, 1); }
}
