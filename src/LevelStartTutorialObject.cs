using UnityEngine;

public class LevelStartTutorialObject : MonoBehaviour
{
	public virtual void onTutorialStart() { }
	public virtual void onTutorialEnd() { }
}
