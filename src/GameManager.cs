using System;
using UnityEngine;

public enum LevelState { Playing, Paused, Rewinding, Ended }

// The level scene's manager: it registers itself with Game in Awake, ends, pauses and restarts the level.
public class GameManager : MonoBehaviour
{
	private LevelState state = LevelState.Playing;
	private HeartController[] hearts;

	public event Action OnWinning = delegate { };
	public event Action OnRewindingBegan = delegate { };
	public GameOverController GameOverController { get; set; }
	public TimeHandler timeHandler { get; } = new TimeHandler();
	public Statistics.StatisticMain Statistic { get; } = new Statistics.StatisticMain();

	void Awake()
	{
		HG.Game.Instance.setManager(this);
		HG.Game.Instance.TimeManager = new TimeManager();
		HG.Game.Instance.gameStats = new GameStats();
	}

	void Start()
	{
		hearts = FindObjectsOfType<HeartController>();
	}

	// A broken heart loses the level; no enemy left, once the swarms have come, wins it.
	void Update()
	{
		if (state != LevelState.Playing)
			return;
		timeHandler.Update();
		LevelManager level = HG.Game.Instance.LevelManager;
		if (Array.Exists(hearts, h => h.Health <= 0))
		{
			state = LevelState.Ended;
			GameOverController.showMenu(MenuType.GameOver);
		}
		else if (level.SwarmsArrived && level.getEnemiesCount() <= 0)
		{
			state = LevelState.Ended;
			OnWinning();
			GameOverController.showMenu(MenuType.Victory);
		}
		if (state == LevelState.Ended)
			Statistic.reportLevelPlayback();
	}

	// The stand-in draws no frames, so there is no blur to set.
	public void enableBlur(float value) { }
	public void disableBlur() { }

	public void playSoundEnd()
	{
		HG.Game.Instance.SoundPlayer.PlaySound("Sounds/sound/link_end", 1f);
	}

	// Called by the level's pause button.
	public void pauseGame()
	{
		if (state != LevelState.Playing)
			return;
		state = LevelState.Paused;
		Time.timeScale = 0;
		GameOverController.showMenu(MenuType.Pause);
	}

	public void resumeGame()
	{
		state = LevelState.Playing;
	}

	// Runs the level time back to zero (LevelManager does it while Rewinding).
	public void restartLevel()
	{
		state = LevelState.Rewinding;
		Time.timeScale = 1;
		OnRewindingBegan();
	}

	public void EndRewinding()
	{
		state = LevelState.Playing;
	}

	public void realRestartLevel()
	{
		resetVariablesForSceneChange();
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void resetVariablesForSceneChange()
	{
		Statistic.reportLevelFinish();
		HG.Game.Instance.storyShown = false;
		Time.timeScale = 1;
	}

	public LevelState getCurrentLevelState() { return state; }
}
