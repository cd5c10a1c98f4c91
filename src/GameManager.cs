using System;
using UnityEngine;

public enum LevelState { Playing, Paused, Rewinding, Ended }

// The level scene's manager: it registers itself with Game in Awake.
public class GameManager : MonoBehaviour
{
	public event Action OnWinning = delegate { };
	public event Action OnRewindingBegan = delegate { };
	public GameOverController GameOverController { get; set; }
	public TimeHandler timeHandler { get; } = new TimeHandler();

	void Awake()
	{
		HG.Game.Instance.setManager(this);
		HG.Game.Instance.TimeManager = new TimeManager();
	}

	public void enableBlur(float value) { }
	public void disableBlur() { }
	public void playSoundEnd() { }
	public void resumeGame() { }
	public void restartLevel() { }
	public void realRestartLevel() { }
	public void resetVariablesForSceneChange() { }
	public LevelState getCurrentLevelState() { return default; }
}
