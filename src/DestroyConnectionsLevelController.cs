/*
 * Drives the story overlay of one tutorial: starting it blurs the scene, fills the label from a
 * localization tag, tweens it in and starts the typewriter; ending it removes the blur and tweens
 * the label back out.
 */
using UnityEngine;

public class DestroyConnectionsLevelController : LevelStartTutorialObject {

	[SerializeField]
	UILabel storyLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void onTutorialStart() 
	{
		HG.Game.Instance.getManager().enableBlur(2f);

		storyLabel.text = HGLocalization.Instance.getByTag("text_4_03");
		storyLabel.GetComponent<UITweener>().PlayForward();
		storyLabel.GetComponent<TypewriterEffect>().enabled = true;
		
	}

	public override void onTutorialEnd()
	{
		HG.Game.Instance.getManager().disableBlur();
		storyLabel.GetComponent<UITweener>().PlayReverse();
	}
}
