/*
 * Drives one galaxy of level nodes on the map screen. Start links every child MapNodeController to
 * this galaxy and sets each node's look from the player's saved progress. It then applies any
 * pending end-of-level result through applyFromPlayer, which stores it, rechecks galaxy locks and
 * moves the level selector on. Completion and star percentage are compared before and after that
 * step, so the galaxy achievements fire only on a change seen in this Start.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;
using HG;

public class GalaxyController : MonoBehaviour
{
	private MapNodeController[] levels;

	[SerializeField]
	public LevelsMapController mapController;

	private LevelSelectorController levelSelector;

	[SerializeField]
	private TitleScreenController titleScreen;

	[SerializeField]
	public int galaxyID = -1;

	[SerializeField]
	public string completionAchievmentID;

	[SerializeField]
	public MapNodeController LastLevel;

	[SerializeField]
	public MapNodeController FirstLevel;

	public bool IsLocked { get; set; }

	public bool checkLock()
	{
		// With no MapLockController among the children, the check counts as passed and true is
		// returned.
		MapLockController mapLock = GetComponentInChildren<MapLockController>();
		if (mapLock != null)
		{
			return mapLock.checkLock();
		}
		return true;
	}

	private bool applyFromPlayer(MapNodeController level, PlayerInfo.EndLevelInfo unshownGameResult)
	{
		// Only the node whose scene matches the pending result's level name takes it; the player's
		// pending result is cleared and a clone stored, so a later Start finds nothing to apply.
		if (unshownGameResult != null && level.scene == unshownGameResult.levelName)
		{
			Game.Instance.Player.UnshownLevelInfo = null;
			Game.Instance.Player.updateLevelInfo(unshownGameResult.Clone());
			mapController.checkGalaxyLocks();
			moveSelectorToNextLevel(level);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Refreshes the cached node list, then returns earned stars over maximum stars as 0 to 100; 7
	/// of 9 stars gives about 77.8, and no nodes gives 0.
	/// </summary>
	public float getStarsPercent()
	{
		levels = GetComponentsInChildren<MapNodeController>();
		if (levels.Length == 0)
		{
			return 0f;
		}
		int maxStars = 0;
		int starsCount = 0;
		foreach (MapNodeController mapNodeController in levels)
		{
			PlayerInfo.PlayerLevelInfo levelInfo = Game.Instance.Player.getInfoByName(mapNodeController.scene);
			maxStars += levelInfo.getMaxStars();
			starsCount += levelInfo.StarsCount;
		}
		return (float)starsCount / maxStars * 100f;
	}

	private void Start()
	{
		levelSelector = mapController.levelSelector;
		levels = GetComponentsInChildren<MapNodeController>();
		List<MapNodeController> incompleteLevels = new List<MapNodeController>();
		PlayerInfo.EndLevelInfo unshownLevelInfo = Game.Instance.Player.UnshownLevelInfo;
		foreach (MapNodeController mapNodeController in levels)
		{
			mapNodeController.galaxy = this;
			PlayerInfo.PlayerLevelInfo levelInfo = Game.Instance.Player.getInfoByName(mapNodeController.scene);
			if (!levelInfo.isCompleted())
			{
				mapNodeController.setStateAll(StarState.Inactive);
				incompleteLevels.Add(mapNodeController);
			}
			else
			{
				StartCoroutine(mapNodeController.updateActiveState(levelInfo, true));
			}
		}
		// Incomplete nodes are checked only after the first loop has visited every node and
		// started the state updates of completed ones.
		foreach (MapNodeController incompleteLevel in incompleteLevels)
		{
			incompleteLevel.checkActiveIncomplete();
			incompleteLevel.setupTypes();
		}
		// Snapshots taken before the pending result is applied, so the two achievement checks
		// below react only to that result.
		bool wasCompleted = LastLevel.isCompleted;
		bool wasFullyCompleted = getStarsPercent() >= 100f;
		foreach (MapNodeController mapNodeController in levels)
		{
			bool applied = applyFromPlayer(mapNodeController, unshownLevelInfo);
			if (applied)
			{
				PlayerInfo.PlayerLevelInfo levelInfo = Game.Instance.Player.getInfoByName(mapNodeController.scene);
				// Runs the state update again with the stored result and unblock false, unlike the
				// first pass, which used true.
				StartCoroutine(mapNodeController.updateActiveState(levelInfo, unblock: false));
			}
		}
		if (!wasCompleted && LastLevel.isCompleted)
		{
			Game.Instance.Achievements.galaxyPassed();
		}
		if (!wasFullyCompleted && getStarsPercent() >= 100f)
		{
			Game.Instance.Achievements.galaxyFullyCompleted();
		}
		MapSunNodeController[] sunNodes = GetComponentsInChildren<MapSunNodeController>();
		for (int i = 0; i < sunNodes.Length; i++)
		{
			sunNodes[i].checkLock();
		}
		// Unlike the two checks above, this unlock is requested on every Start once the last level
		// is completed.
		if (LastLevel.isCompleted && !string.IsNullOrEmpty(completionAchievmentID))
		{
			UM_GameServiceManager.Instance.UnlockAchievement(this.completionAchievmentID);
		}
	}

	private void Update()
	{
	}

	private void moveSelectorToNextLevel(MapNodeController level)
	{
		MapNodeController nextLevel = level.getNextLevel();
		if (nextLevel != null)
		{
			// The next level can sit in another galaxy, so the selector is re-parented to that
			// level's own galaxy.
			levelSelector.setParent(nextLevel.GetComponentInParent<GalaxyController>());
			if (mapController.screenScrollEnabled())
			{
				GetComponentInParent<MoveScrollToLevel>().MoveToLevel(nextLevel.gameObject);
			}
			levelSelector.MoveTo(nextLevel.transform.localPosition, 0.6f, 0.4f);
			// The open sound plays only when checkActiveIncomplete returns true for the next
			// level.
			if (nextLevel.checkActiveIncomplete())
			{
				Game.Instance.SoundPlayer.PlaySound("Sounds/sound/open_level", 1f);
			}
		}
	}
}
