/*
 * Shows the in-level menus for pause, game over, victory and game complete. showMenu hides every
 * sprite and button group, then turns on the set for the requested type and records the result.
 * Victory goes straight to showVictory, or, for a story level whose story is not yet shown, first
 * shows the story; hideStory then leads to ShowVictoryAfterStory. showVictory and addRewards write
 * results and rewards to the player's save and hand a better result to the map as
 * UnshownLevelInfo, while closeSelf sets the type back to None and plays the panels back.
 */
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using HG;
using UnityEngine;

public class GameOverController : MonoBehaviour
{
	/// <summary>
	/// Signature of OnCloseMenu, which closeSelf raises before the panels hide.
	/// </summary>
	public delegate void CloseMenu();

	[SerializeField]
	private UI2DSprite image;

	[SerializeField]
	private GameObject pauseSprite;

	[SerializeField]
	private GameObject gameoverSprite;

	[SerializeField]
	private GameObject victorySprite;

	[SerializeField]
	private GameObject perfectSprite;

	[SerializeField]
	private UILabel energyNewRecordLabel;

	[SerializeField]
	private GameObject pauseButtons;

	[SerializeField]
	private GameObject gameoverButtons;

	[SerializeField]
	private GameObject victoryButtons;

	[SerializeField]
	private MenuPanelController menuPanelController;

	[SerializeField]
	private MenuPanelController levelPanelController;

	[SerializeField]
	private SimpleEnergyProgessController energyProgressController;

	[SerializeField]
	private List<GameObject> stars;

	[SerializeField]
	private List<UILabel> starCountLabels;

	[SerializeField]
	private StatsContainerController statsContainerController;

	[SerializeField]
	private UITweener pauseBGTweener;

	[SerializeField]
	public CompletionManager completionManager;

	[SerializeField]
	public GameObject fireworksObject;

	[SerializeField]
	private UILabel storyLabel;

	[SerializeField]
	private RewardsViewController rewardsViewController;

	[SerializeField]
	private GameObject showSolutionButton;

	[SerializeField]
	private UIWidget FinalLevelWinGO;

	[SerializeField]
	private UITweener showSolutionArrowTween;

	[SerializeField]
	private OnMultipleFailSolutionTutorial solutionTutorial;

	/// <summary>
	/// None means no menu is up; showMenu accepts a new type only from None or Pause.
	/// </summary>
	private MenuType currentMenuType = MenuType.None;

	public event CloseMenu OnCloseMenu;

	public MenuType GetCurrentMenuType()
	{
		return currentMenuType;
	}

	public EnergyProgressController EnergyProgressController => energyProgressController;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public bool isDisplaying()
	{
		return currentMenuType != MenuType.None;
	}

	private void updateStarCountLabels()
	{
		// Labels are filled by index from energyForStars, so that list needs at least as many
		// entries as there are labels.
		for (int i = 0; i < starCountLabels.Count; i++)
		{
			starCountLabels[i].text = completionManager.energyForStars[i].ToString();
		}
	}

	public void showMenu(MenuType type)
	{
		// From Pause, another menu such as GameOver or Victory can take over; with any other menu
		// up, the call logs an error and changes nothing.
		if (currentMenuType != MenuType.None && currentMenuType != MenuType.Pause)
		{
			Debug.LogError("Error: trying to showMenu when something else was shown");
			return;
		}
		currentMenuType = type;
		Game.Instance.SoundPlayer.PlaySound("Sounds/sound/show_menu", 1f);
		Game.Instance.getManager().enableBlur(1f);
		NGUITools.SetActive(gameObject, true);
		menuPanelController.gameObject.SetActive(true);
		statsContainerController.setStats(Game.Instance.gameStats.enemiesMissed, Game.Instance.gameStats.linesCreated);
		// This class only ever hides the solution button, so once hidden it stays off for later
		// menus shown by this object.
		if (!completionManager.canBeSkipped())
		{
			showSolutionButton.SetActive(false);
		}
		updateStarCountLabels();
		pauseSprite.SetActive(false);
		gameoverSprite.SetActive(false);
		victorySprite.SetActive(false);
		perfectSprite.SetActive(false);
		NGUITools.SetActive(pauseButtons, false);
		NGUITools.SetActive(gameoverButtons, false);
		NGUITools.SetActive(victoryButtons, false);
		// The story and game-complete paths skip the shared appear animation; the story path plays
		// it later from ShowVictoryAfterStory.
		bool playFade = true;
		switch (type)
		{
		case MenuType.Pause:
			pauseSprite.SetActive(true);
			NGUITools.SetActive(pauseButtons, true);
			break;
		case MenuType.GameOver:
		{
			gameoverSprite.SetActive(true);
			NGUITools.SetActive(gameoverButtons, true);
			foreach (UILabel starCountLabel in starCountLabels)
			{
				// On a loss, each star label's parent widget is dimmed to 0.4 alpha.
				starCountLabel.parent.GetComponent<UIWidget>().alpha = 0.4f;
			}
			// A failed run is recorded with -1 in the stars position and wasCompleted false.
			PlayerInfo.EndLevelInfo endLevelInfo = new PlayerInfo.EndLevelInfo(Application.loadedLevelName, Game.Instance.CurrentMapLevelInfo.galaxyName, Game.Instance.LevelManager.energyUsed, -1, Game.Instance.HintsShown, false);
			Game.Instance.Player.updateStatisticWithInfo(endLevelInfo);
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "standard", Game.Instance.CurrentMapLevelInfo.galaxyName, Application.loadedLevelName, Game.Instance.LevelManager.energyUsed);
			// Counts losses in a row; a victory sets it back to 0, and so does the full solution
			// tutorial.
			Game.Instance.failedInARow++;
			SolutionButtonHintTutorial();
			break;
		}
		case MenuType.Victory:
			// The story shows only for a story level while Game.storyShown is false; showStory
			// sets that flag once the text appears.
			if (!completionManager.isStoryLevel() || Game.Instance.storyShown)
			{
				showVictory();
			}
			else
			{
				showStory(completionManager.levelStoryTag);
				playFade = false;
				levelPanelController.playAnimForward();
				fireworksObject.SetActive(false);
			}
			Game.Instance.failedInARow = 0;
			break;
		case MenuType.GameComplete:
			// Centres the image in X and Y and keeps its z.
			image.transform.localPosition = new Vector3(0f, 0f, image.transform.localPosition.z);
			playFade = false;
			break;
		}
		if (playFade)
		{
			playAppearingAnim();
		}
	}

	private void SolutionButtonHintTutorial()
	{
		// Nothing happens while the solution button is hidden or hints were already used.
		if (!showSolutionButton.activeSelf || Game.Instance.HintsShown)
		{
			return;
		}
		// The full tutorial takes priority once losses reach failsToShowSolutionTutorial and the
		// player still needs it. Otherwise the arrow hint plays on every multiple of
		// failsToShowSolutionHint: with 3, after the 3rd, 6th and 9th loss.
		if (Game.Instance.Player.NeedSolutionTutorial && Game.Instance.failedInARow >= Game.Balance.failsToShowSolutionTutorial)
		{
			solutionTutorial.ShowTutorial();
			Game.Instance.failedInARow = 0;
		}
		else if (Game.Instance.failedInARow % Game.Balance.failsToShowSolutionHint == 0)
		{
			showSolutionArrowTween.ResetAndTweenForward();
			if (showSolutionButton.GetComponent<ShowSolutionViewController>() != null)
			{
				showSolutionButton.GetComponent<ShowSolutionViewController>().EnableGlow();
			}
		}
	}

	private void playAppearingAnim()
	{
		menuPanelController.playAnimForward();
		levelPanelController.playAnimForward();
		pauseBGTweener.PlayForward();
	}

	/// <summary>
	/// levelInfo is read before updateStatisticWithInfo, so the record and better-result checks
	/// compare against the earlier best.
	/// </summary>
	private void showVictory()
	{
		int starCount = energyProgressController.starsToShow();
		energyProgressController.onShowVictory(stars, starCount);
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "standard", Game.Instance.CurrentMapLevelInfo.galaxyName, Application.loadedLevelName, Game.Instance.LevelManager.energyUsed);
		// Three or more stars shows the perfect sprite instead of the victory sprite and hides the
		// solution button.
		if (starCount >= 3)
		{
			perfectSprite.SetActive(true);
			showSolutionButton.SetActive(false);
		}
		else
		{
			victorySprite.SetActive(true);
		}
		addRewards(starCount);
		NGUITools.SetActive(victoryButtons, true);
		setStarsVisible(energyProgressController.starsToShow());
		PlayerInfo.PlayerLevelInfo levelInfo = Game.Instance.Player.getInfoByName(Application.loadedLevelName);
		// The record label shows on a first completion or when energy beats the earlier minimum;
		// an earlier best of 12 and a run of 10 shows it.
		if (!levelInfo.isCompleted() || Game.Instance.LevelManager.energyUsed < levelInfo.EnergyUsedMin)
		{
			energyNewRecordLabel.gameObject.SetActive(true);
		}
		PlayerInfo.EndLevelInfo endLevelInfo = new PlayerInfo.EndLevelInfo(Application.loadedLevelName, Game.Instance.CurrentMapLevelInfo.galaxyName, Game.Instance.LevelManager.energyUsed, energyProgressController.starsToShow(), Game.Instance.HintsShown, wasCompleted: true);
		Game.Instance.Player.updateStatisticWithInfo(endLevelInfo);
		// A better result is a first completion or more stars than before; the achievements get
		// the earlier info, the new result and the pending one.
		if (!levelInfo.isCompleted() || endLevelInfo.starsCount > levelInfo.StarsCount)
		{
			Game.Instance.Achievements.LevelFinishedBetter(levelInfo, endLevelInfo, Game.Instance.Player.UnshownLevelInfo);
			// The pending result is replaced only when there is none, it is for another level, or
			// the new run has more stars. A pending 2-star result for this level gives way to a
			// 3-star run but not to another 2-star run.
			if (Game.Instance.Player.UnshownLevelInfo == null || Game.Instance.Player.UnshownLevelInfo.levelName != endLevelInfo.levelName || endLevelInfo.starsCount > Game.Instance.Player.UnshownLevelInfo.starsCount)
			{
				Game.Instance.Player.UnshownLevelInfo = endLevelInfo;
				Game.Instance.Player.save();
			}
		}
	}

	private void addRewards(int starsToShow)
	{
		// Each reason is marked on the level info before its reward is added, so a reward is given
		// at most once per level. The player is saved once after all three checks, even when none
		// applied.
		PlayerInfo.PlayerLevelInfo levelInfo = Game.Instance.Player.getInfoByName(Application.loadedLevelName);
		// Perfect needs the shown stars to reach the level's maximum stars.
		if (starsToShow >= levelInfo.getMaxStars() && !levelInfo.isReasonCompleted(PlayerInfo.DustReason.Perfect))
		{
			levelInfo.setCompletedReason(PlayerInfo.DustReason.Perfect);
			rewardsViewController.addReward(Game.Balance.perfectReward, HGLocalization.Instance.getByTag("menu_for_perfect"), "perfectLevel");
		}
		if (levelInfo.isSunLevel() && !levelInfo.isReasonCompleted(PlayerInfo.DustReason.SunLevel))
		{
			levelInfo.setCompletedReason(PlayerInfo.DustReason.SunLevel);
			rewardsViewController.addReward(Game.Balance.sunReward, HGLocalization.Instance.getByTag("menu_for_special"), "specialLevel");
		}
		if (completionManager.isLocked && !levelInfo.isReasonCompleted(PlayerInfo.DustReason.LockedLevel))
		{
			levelInfo.setCompletedReason(PlayerInfo.DustReason.LockedLevel);
			rewardsViewController.addReward(Game.Balance.lockedReward, HGLocalization.Instance.getByTag("menu_for_locked"), "lockedLevel");
		}
		Game.Instance.Player.save();
		rewardsViewController.startScrolling();
	}

	public void resumeGame()
	{
		closeSelf();
		Game.Instance.getManager().resumeGame();
	}

	public void restartGame()
	{
		// The menu closes only if the restart leaves the level in Rewinding; otherwise it stays
		// up.
		Game.Instance.getManager().restartLevel();
		if (Game.Instance.getManager().getCurrentLevelState() == LevelState.Rewinding)
		{
			closeSelf();
		}
	}

	public void restartWithHints()
	{
		// The hint flag is set before the restart; this method doesn't close the menu itself.
		Game.Instance.HintsShown = true;
		Game.Instance.getManager().realRestartLevel();
		solutionTutorial.HideTutorial();
	}

	public void goToNextLevel()
	{
		// The next level is reached through the title screen, so this does the same as goToTitle.
		goToTitle();
	}

	public void goToTitle()
	{
		// Scene-change state and the hint flag are reset before the fade to TitleScreen starts.
		Game.Instance.getManager().resetVariablesForSceneChange();
		Game.Instance.HintsShown = false;
		AutoFade.LoadLevel("TitleScreen", 0.45f, 0.75f, Game.FadeColor);
	}

	public void closeSelf()
	{
		currentMenuType = MenuType.None;
		Game.Instance.SoundPlayer.PlaySound("Sounds/sound/hide_menu", 1f);
		// Subscribers run before the close animations and the blur removal.
		if (this.OnCloseMenu != null)
		{
			this.OnCloseMenu();
		}
		menuPanelController.playAnimBack();
		levelPanelController.playAnimBack();
		Game.Instance.getManager().disableBlur();
		pauseBGTweener.PlayReverse();
	}

	private void setStarsVisible(int count)
	{
		// Turns on the first count stars; count 2 with three stars leaves the third off.
		for (int i = 0; i < stars.Count; i++)
		{
			stars[i].SetActive(i < count);
		}
	}

	public void showStory(string levelStoryTag)
	{
		float delay = 0f;
		HeartController heartController = UnityEngine.Object.FindObjectOfType<HeartController>();
		// When the heart's gold border is active, its story animation plays first and the text
		// waits 0.55 s of real time; otherwise the text starts at once.
		if (heartController != null && heartController.goldBorder.activeSelf)
		{
			heartController.playStoryGoldAnimation();
			delay = 0.55f;
		}
		ParallelProcesses.RunAfterRealDelay(this, delay, delegate
		{
			// Set when the text appears, so later victories in this session skip the story.
			Game.Instance.storyShown = true;
			Game.Instance.getManager().enableBlur(2f);
			storyLabel.text = HGLocalization.Instance.getByTag(levelStoryTag);
			storyLabel.GetComponent<UITweener>().PlayForward();
			storyLabel.GetComponent<TypewriterEffect>().enabled = true;
		});
	}

	public void hideStory()
	{
		TypewriterEffect typewriter = storyLabel.GetComponent<TypewriterEffect>();
		// A call while the typewriter still runs only completes the text; the next call hides it
		// and goes on to victory.
		if (typewriter.isActive)
		{
			typewriter.Finish();
			return;
		}
		storyLabel.GetComponent<UITweener>().PlayReverse();
		// Only for the scene Crystall_Earth: FinalLevelWinGO fades in over 0.5 s, holds for 3.5 s
		// of real time and fades out, and the tween's finish event then calls
		// ShowVictoryAfterStory.
		if (Application.loadedLevelName == "Crystall_Earth")
		{
			AlphaTo(FinalLevelWinGO.gameObject, 1f, 0.5f);
			ParallelProcesses.RunAfterRealDelay(FinalLevelWinGO, 3.5f, delegate
			{
				AlphaTo(FinalLevelWinGO.gameObject, 0f, 0.5f).onFinished.Add(new EventDelegate(this, "ShowVictoryAfterStory"));
			});
		}
		else
		{
			ShowVictoryAfterStory();
		}
	}

	public UITweener AlphaTo(GameObject gameObject, float to, float dt)
	{
		// A null target gives a null result and starts no tween.
		if (gameObject == null)
		{
			return null;
		}
		TweenAlpha tween = TweenAlpha.Begin(gameObject, dt, to);
		tween.method = UITweener.Method.EaseInOut;
		// The tween runs on real time, so it still plays while the time scale is 0.
		tween.ignoreTimeScale = true;
		return tween;
	}

	private void ShowVictoryAfterStory()
	{
		// Brings back the blur, the victory results and the appear animation that showMenu skipped
		// on the story path, and turns the fireworks back on.
		Game.Instance.getManager().enableBlur(1f);
		showVictory();
		playAppearingAnim();
		fireworksObject.SetActive(true);
		HeartController heartController = UnityEngine.Object.FindObjectOfType<HeartController>();
		if (heartController != null && heartController.goldBorder.activeSelf)
		{
			heartController.playHideGoldAnimation();
		}
	}
}
