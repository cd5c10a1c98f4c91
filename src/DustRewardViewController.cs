using UnityEngine;

public class DustRewardViewController : MonoBehaviour
{
	public void setup(int amount, string reason) { }
	public void playAnim(GameObject target) { }
}
