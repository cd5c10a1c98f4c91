using UnityEngine;

// A progress bar that moves towards its value.
public class InterpolatedProgressBar : MonoBehaviour
{
	public void setValue(float value) { }
	public void setValueInstantly(float value) { }
}
