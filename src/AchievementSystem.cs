/*
 * Builds the achievement list from settings and the player's counters, then routes every
 * achievement's level-up through ReachedAchievement, which logs it and raises
 * OnAchievmentLevelReached, and that event pays the dust reward. Level-based achievements are also
 * kept in a second list, so LevelFinishedBetter forwards level results only to them. galaxyPassed
 * and galaxyFullyCompleted raise the events that the galaxy achievements subscribe to in their own
 * constructors. AchievementsAchievement subscribes to OnAchievmentLevelReached during
 * construction, before the dust handler is added, so its counter handler runs before the payout.
 */
using Achievements;
using PlayerInfo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementSystem
{
  /// <summary>
  /// Starting with an empty delegate lets ReachedAchievement invoke the event with no null check,
  /// unlike the two galaxy events below.
  /// </summary>
  public event Action<Achievement> OnAchievmentLevelReached = delegate { };

  public event Action onGalaxyPassed;

  public event Action onGalaxyFullyCompleted;

  private List<Achievement> achievements = new List<Achievement>();
  private List<LevelAchievement> levelAchievments = new List<LevelAchievement>();

  public AchievementSystem(PlayerInfo.Player player, AchievmentsSettings settings)
  {
    InitializeLevelAchievements(player, settings);
    achievements.Add(new DustEarned("DustEarned", settings, player.achievmentsCounters, player));
    achievements.Add(new AchievementsAchievement("AchievementsAchievement", settings, player.achievmentsCounters, this));
    achievements.Add(new PassGalaxy("PassGalaxy", settings, player.achievmentsCounters, this));
    achievements.Add(new FullCompleteGalaxy("FullCompleteGalaxy", settings, player.achievmentsCounters, this));

    // Achievements named in settings move to the end in settings order, and unlisted ones stay in
    // front in build order; for example, [A,B,C,D,E] with settings [C,A] becomes [B,D,E,C,A].
    ReorderAchievements(settings);

    foreach (var achievement in achievements)
    {
      achievement.LevelReachedEvent += ReachedAchievement;
      if (achievement is LevelAchievement)
        levelAchievments.Add(achievement as LevelAchievement);
    }

    OnAchievmentLevelReached += (achievement) =>
                                {
                                  // The reward index is Level - 1, so reaching level 1 reads
                                  // reward entry 0.
                                  player.addDust(achievement.GetRewardAmount(achievement.Level - 1), "achievement", false);
                                };
  }

  public List<Achievement> GetAll()
  {
    return achievements;
  }

  public Achievement GetAchievmentByName(string name)
  {
    // Returns null when no achievement has that name.
    return achievements.Find((a) => a.Name == name);
  }

  public void galaxyPassed()
  {
    if (onGalaxyPassed != null)
      onGalaxyPassed.Invoke();
  }

  public void galaxyFullyCompleted()
  {
    if (onGalaxyFullyCompleted != null)
      onGalaxyFullyCompleted.Invoke();
  }

  void ReorderAchievements(AchievmentsSettings settings)
  {
    foreach (var achievementName in settings.AchievementsIdList)
    {
      var achievement = achievements.Find((a) => a.Name == achievementName);
      if (achievement != null)
      {
        achievements.Remove(achievement);
        achievements.Add(achievement);
      }
    }
  }

  void InitializeLevelAchievements(PlayerInfo.Player player, AchievmentsSettings settings)
  {
    achievements.Add(new PassLevels("PassedLevels", settings, player.achievmentsCounters, (info) => true));
    achievements.Add(new PassLevels("PassedSunLevels", settings, player.achievmentsCounters, (info) => info.isReasonCompleted(DustReason.SunLevel)));
    // This condition ignores the level info and reads global game state instead.
    achievements.Add(new PassLevels("FindMemoryPalace", settings, player.achievmentsCounters, (info) => HG.Game.Instance.getManager().GameOverController.completionManager.isShard));
    achievements.Add(new PerfectLevels("PerfectLevels", settings, player.achievmentsCounters, (info) => true));
    achievements.Add(new PerfectLevels("PerfectSunLevels", settings, player.achievmentsCounters, (info) => info.isReasonCompleted(DustReason.SunLevel)));
  }

  /// <summary>
  /// Only LevelAchievement instances receive level results; the other achievements count through
  /// events.
  /// </summary>
  public void LevelFinishedBetter(PlayerLevelInfo cached, EndLevelInfo now, EndLevelInfo bestThisSession)
  {
    foreach (var achievment in levelAchievments)
    {
      achievment.LevelFinishedBetter(cached, now, bestThisSession);
    }
  }

  private void ReachedAchievement(Achievement achievement)
  {
    Debug.Log("ReachedAchievement " + achievement.Name + " " + achievement.Level);
    OnAchievmentLevelReached(achievement);
  }
}
