/*
 * Per-level data: EndLevelInfo holds one run's result, and PlayerLevelInfo keeps the best stored
 * result per scene (stars, minimum energy, completion, dust-reason flags). PlayerLevelInfo also
 * owns a LevelStatisticsInfo, which tallies tries and energy for each star tier still unreached
 * and sends GameAnalytics design events.
 */
using GameAnalyticsSDK;
using UnityEngine;
using HG;
using System;
using Achievements;

namespace PlayerInfo
{
  [System.Serializable]
  public class EndLevelInfo
  {
    public string levelName;
    public string galaxy;
    public bool wasCompleted;
    public int energyUsed;
    public int starsCount;
    public bool solutionUsed;

    public EndLevelInfo(string levelName, string galaxy, int energyUsed, int starsCount, bool solutionUsed, bool wasCompleted)
    {
      this.levelName = levelName;
      this.galaxy = galaxy;
      this.energyUsed = energyUsed;
      this.starsCount = starsCount;
      this.solutionUsed = solutionUsed;
      this.wasCompleted = wasCompleted;
    }

    public EndLevelInfo Clone()
    {
      return new EndLevelInfo(levelName, galaxy, energyUsed, starsCount, solutionUsed, wasCompleted);
    }
  }

  [System.Serializable]
  public class LevelStatisticsInfo
  {

    [Newtonsoft.Json.JsonProperty("StarStatusesInfo")]
    LevelPassStateInfo[] starStatusesInfo = new LevelPassStateInfo[4];
    [Newtonsoft.Json.JsonProperty("StarsReached")]
    int starsReached = -1;

    public LevelStatisticsInfo()
    {

    }
    public void addLevelFinish(EndLevelInfo endGameInfo, PlayerLevelInfo info)
    {
      // Each run adds its try and energy to every tier above the best so far; with starsReached 1,
      // only tiers 2 and 3 change. Indexing the struct array edits elements in place, and a local
      // copy would lose the update.
      for (int i = starsReached + 1; i < starStatusesInfo.Length; i++)
      {
        if (endGameInfo.solutionUsed)
        {
          starStatusesInfo[i].numberOfTriesWithSolution++;
          starStatusesInfo[i].energyWithSolution += endGameInfo.energyUsed;
        }
        else
        {
          starStatusesInfo[i].numberOfTriesWithoutSolution++;
          starStatusesInfo[i].energyWithoutSolution += endGameInfo.energyUsed;
        }
      }
      // Reports tiers from starsReached+1 up to this run's stars; with starsReached -1 and a
      // 2-star run, events go out for tiers 0, 1 and 2.
      for (int i = starsReached + 1; i < endGameInfo.starsCount + 1; i++)
      {
        if (endGameInfo.solutionUsed)
        {
          GameAnalytics.NewDesignEvent("withSolution:tries:stars" + i + ":" + endGameInfo.galaxy + ":" + info.SceneName, starStatusesInfo[i].numberOfTriesWithSolution);
        }
        else
        {
          GameAnalytics.NewDesignEvent("withOUTSolution:tries:stars" + i + ":" + endGameInfo.galaxy + ":" + info.SceneName, starStatusesInfo[i].numberOfTriesWithoutSolution);
        }
      }
      // Only completed runs with more stars than the previous best raise the bar.
      if (endGameInfo.wasCompleted && endGameInfo.starsCount > starsReached)
      {
        starsReached = endGameInfo.starsCount;
      }
    }

    [System.Serializable]
    struct LevelPassStateInfo
    {
      [Newtonsoft.Json.JsonProperty("nWith")]
      public int numberOfTriesWithSolution;
      [Newtonsoft.Json.JsonProperty("nNo")]
      public int numberOfTriesWithoutSolution;
      [Newtonsoft.Json.JsonProperty("eWith")]
      public int energyWithSolution;
      [Newtonsoft.Json.JsonProperty("eNo")]
      public int energyWithoutSolution;
      [Newtonsoft.Json.JsonProperty("compl")]
      public bool isCompleted;
    }
  }

  [System.Serializable]
  public class PlayerLevelInfo
  {
    [Newtonsoft.Json.JsonProperty("StatisticsInfo")]
    private LevelStatisticsInfo statisticsInfo;
    [Newtonsoft.Json.JsonProperty("WasCompleted")]
    bool wasCompleted;
    [Newtonsoft.Json.JsonProperty("scene")]
    string sceneName;
    [Newtonsoft.Json.JsonProperty("stars")]
    int starsCount;
    [Newtonsoft.Json.JsonProperty("EnergyUsedMin")]
    int energyUsedMin;
    [Newtonsoft.Json.JsonProperty("solution")]
    bool solutionUnlocked;
    [Newtonsoft.Json.JsonProperty("reasons")]
    DustReason completedReasons;

    [Newtonsoft.Json.JsonIgnore]
    public string SceneName
    {
      get
      {
        return sceneName;
      }
    }
    [Newtonsoft.Json.JsonIgnore]
    public int StarsCount
    {
      get
      {
        return starsCount;
      }
    }
    [Newtonsoft.Json.JsonIgnore]
    public int EnergyUsedMin
    {
      get
      {
        return energyUsedMin;
      }
    }
    [Newtonsoft.Json.JsonIgnore]
    public bool SolutionUnlocked
    {
      get
      {
        return solutionUnlocked;
      }

      set
      {
        solutionUnlocked = value;
      }
    }

    public PlayerLevelInfo(string _sceneName)
    {
      sceneName = _sceneName;
      starsCount = 0;
      // The sentinel 9999 makes any real first run's energy the new minimum.
      energyUsedMin = 9999;
      SolutionUnlocked = false;
      wasCompleted = false;
      statisticsInfo = new LevelStatisticsInfo();
    }

    public bool isReasonCompleted(DustReason reason)
    {
      // True only when every bit of reason is set, so a combined flag value needs all of its
      // parts.
      return (completedReasons & reason) == reason;
    }
    public void setCompletedReason(DustReason reason)
    {
      completedReasons |= reason;
    }

    public int getMaxStars()
    {
      return 3;
    }

    public bool isMaxStars()
    {
      return StarsCount >= getMaxStars();
    }

    public bool isCompleted()
    {
      return wasCompleted;
    }

    public bool isSunLevel()
    {
      // Matches either capitalisation of the sun suffix.
      return SceneName.EndsWith("_sun") || SceneName.EndsWith("_Sun");
    }

    public void UpdateWithLevelFinished(EndLevelInfo endGameInfo)
    {

      // Merges the run into the stored best: lowest energy, highest stars, and completion that
      // stays true once set.
      if (endGameInfo.energyUsed < energyUsedMin)
        energyUsedMin = endGameInfo.energyUsed;
      if (endGameInfo.starsCount > starsCount)
      {
        starsCount = endGameInfo.starsCount;

        // Fires only when stars rise to exactly the maximum, not on repeat perfect runs.
        if (starsCount == getMaxStars())
        {
          UniRate.Instance.LogEvent(true);
        }
      }

      wasCompleted = wasCompleted || endGameInfo.wasCompleted;
    }

    public void UpdateStatisticWithInfo(EndLevelInfo endGameInfo)
    {
      // Covers deserialized data that lacks StatisticsInfo.
      if (statisticsInfo == null)
      {
        statisticsInfo = new LevelStatisticsInfo();
      }
      statisticsInfo.addLevelFinish(endGameInfo, this);
    }

    internal void UnlockByCheat()
    {
      energyUsedMin = 999;
      starsCount = 3;
      wasCompleted = true;
    }

    /// <summary>
    /// Leaves statistics, completed reasons and the solution flag unchanged.
    /// </summary>
    public void ResetLevel()
    {
      energyUsedMin = 9999;
      starsCount = 0;
      wasCompleted = false;
    }
  }
}
