using UnityEngine;

// The pop-up view of a reached achievement.
public class AchievementViewController : MonoBehaviour
{
	public void Setup(Achievements.Achievement achievement, bool flag) { }
	public void PlayDustAnimtion() { }
}
