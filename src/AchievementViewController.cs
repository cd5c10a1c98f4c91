using UnityEngine;

// An achievement's view: the pop-up (its level index, with the dust it paid) or a row of the list.
public class AchievementViewController : MonoBehaviour
{
	[SerializeField] UILabel nameLabel;
	[SerializeField] UILabel infoLabel;
	[SerializeField] UITweener dustTween;

	public void Setup(Achievements.Achievement achievement, bool inList)
	{
		var loc = HGLocalization.Instance;
		nameLabel.text = loc.getByTag(achievement.ViewNameAlias);
		infoLabel.text = inList ? loc.getByTag(achievement.RequirementAlias) : "+" + achievement.GetRewardAmount(achievement.Level);
	}

	public void PlayDustAnimation() { dustTween.ResetAndTweenForward(); }
}
