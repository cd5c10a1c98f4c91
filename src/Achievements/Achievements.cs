/*
 * Keeps per-achievement settings as an ordered key/value list read from JSON, with a dictionary
 * built lazily from it for lookups; every accessor first creates default settings for an unknown
 * name. The concrete achievements raise the Counter inherited from Achievement in response to
 * something: positive dust changes, galaxy events, level-ups of any achievement, or level results
 * passed down through LevelFinishedBetter. Level achievements combine a first-time check (first
 * completion or first three-star result) with an injected condition on the stored level info.
 */
namespace Achievements
{
  using Newtonsoft.Json;
  using System;
  using System.Collections.Generic;
  using UnityEngine;

  [JsonObject]
  public class AchievmentsSettings
  {
    /// <summary>
    /// Built once on first access; a name repeated in the JSON list makes Dictionary.Add throw.
    /// </summary>
    [JsonIgnore]
    Dictionary<string, SettingsForAchievement> settingsAsDictionary;
    [JsonProperty("AchievementSettings")]
    List<KeyValuePair<string, SettingsForAchievement>> achievementSettings = new List<KeyValuePair<string, SettingsForAchievement>>();


    [JsonIgnore]
    Dictionary<string, SettingsForAchievement> SettingsAsDictionary
    {
      get
      {
        if (settingsAsDictionary == null)
        {
          settingsAsDictionary = new Dictionary<string, SettingsForAchievement>();
          foreach (var setting in achievementSettings)
          {
            settingsAsDictionary.Add(setting.Key, setting.Value);
          }
        }
        return settingsAsDictionary;
      }
    }
    /// <summary>
    /// Keys come back in JSON list order, which AchievementSystem uses to order its achievements.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<string> AchievementsIdList
    {
      get
      {
        List<string> result = new List<string>();
        foreach (var pair in achievementSettings) {
          result.Add(pair.Key);
        }
        return result;
      }
    }

    /// <summary>
    /// After a default entry is added, the list is rebuilt from the dictionary, so the new name
    /// also appears in AchievementsIdList and in serialized output.
    /// </summary>
    void CheckAchievementAvailability(string name)
    {
      if (!SettingsAsDictionary.ContainsKey(name))
      {
        Debug.Log("Achievement " + name + " not found, generating default settings");
        SettingsAsDictionary[name] = new SettingsForAchievement(name);
        achievementSettings = new List<KeyValuePair<string, SettingsForAchievement>>(SettingsAsDictionary);
        Debug.Log(JsonConvert.SerializeObject(this, Formatting.Indented));

      }
    }

    internal List<int> CountsToUnlockLevel(string name)
    {
      CheckAchievementAvailability(name);
      return SettingsAsDictionary[name].countsToUnlockLevel;
    }
    internal List<int> LevelRewardAmounts(string name)
    {
      CheckAchievementAvailability(name);
      return SettingsAsDictionary[name].levelRewardAmounts;
    }
    internal string ViewNameAlias(string name)
    {
      CheckAchievementAvailability(name);
      return SettingsAsDictionary[name].viewNameAlias;
    }
    internal string RequirementAlias(string name)
    {
      CheckAchievementAvailability(name);
      return SettingsAsDictionary[name].requirementAlias;
    }

    [JsonObject]
    class SettingsForAchievement
    {
      [JsonProperty("CountsToUnlockLevel")]
      public List<int> countsToUnlockLevel;
      [JsonProperty("LevelRewardAmounts")]
      public List<int> levelRewardAmounts;
      [JsonProperty("ViewNameAlias")]
      public string viewNameAlias;
      [JsonProperty("RequirementAlias")]
      public string requirementAlias;

      /// <summary>
      /// Parameterless constructor used when Newtonsoft.Json deserializes the settings.
      /// </summary>
      public SettingsForAchievement()
      {

      }

      public SettingsForAchievement(string name)
      {
        viewNameAlias = "alias_" + name;
        requirementAlias = "requirements_" + name;
        // Defaults give three levels unlocked at counts 1, 2 and 3, with rewards 1, 2 and 3.
        countsToUnlockLevel = new List<int>() { 1, 2, 3 };
        levelRewardAmounts = new List<int>() { 1, 2, 3 };
      }
    }
  }

  [Serializable]
  public class DustEarned : Achievement
  {
    public DustEarned(string achievementName, AchievmentsSettings settings, Dictionary<string, int> counterDictionary, PlayerInfo.Player player) : base(achievementName, settings, counterDictionary)
    {
      player.onDustChangedAnytime += (int delta) =>
     {
       // Only gains count; spending dust never lowers the counter.
       if (delta > 0)
         Counter += delta;
     };
    }
  }

  internal class PassGalaxy : Achievement
  {
    public PassGalaxy(string name, AchievmentsSettings settings, Dictionary<string, int> counterDictionary, AchievementSystem system) : base(name, settings, counterDictionary)
    {
      system.onGalaxyPassed += () =>
      {
        Counter++;
      };
    }
  }


  internal class FullCompleteGalaxy : Achievement
  {
    public FullCompleteGalaxy(string name, AchievmentsSettings settings, Dictionary<string, int> counterDictionary, AchievementSystem system) : base(name, settings, counterDictionary)
    {
      system.onGalaxyFullyCompleted += () =>
      {
        Counter++;
      };
    }
  }

  [Serializable]
  public class AchievementsAchievement : Achievement
  {
    public AchievementsAchievement(string name, AchievmentsSettings settings, Dictionary<string, int> counterDictionary, AchievementSystem achievementSystem) : base(name, settings, counterDictionary)
    {
      // Counts each level reached by any achievement in the system, whichever achievement it was.
      achievementSystem.OnAchievmentLevelReached += (Achievement Achievement) =>
      {
        Counter++;
      };
    }
  }

  [Serializable]
  public abstract class LevelAchievement : Achievement
  {
    public LevelAchievement(string achievementName, AchievmentsSettings settings, Dictionary<string, int> counterDictionary) : base(achievementName, settings, counterDictionary)
    {
    }
    public abstract void LevelFinishedBetter(PlayerInfo.PlayerLevelInfo cached, PlayerInfo.EndLevelInfo now, PlayerInfo.EndLevelInfo bestThisSession);

    protected static bool LevelPassedFirstTime(PlayerInfo.PlayerLevelInfo cached, PlayerInfo.EndLevelInfo now, PlayerInfo.EndLevelInfo bestThisSession)
    {
      // A first pass needs no earlier result this session, a level not yet completed in the stored
      // info, and a completed current run.
      return bestThisSession == null && !cached.isCompleted() && now.wasCompleted;
    }

    /// <summary>
    /// Perfect means 3 stars now, and neither an earlier result this session nor the stored
    /// history already had 3 stars.
    /// </summary>
    protected static bool PerfectLevelPassFirstTime(PlayerInfo.PlayerLevelInfo cached, PlayerInfo.EndLevelInfo now, PlayerInfo.EndLevelInfo bestThisSession)
    {
      // For example, 2 stored stars, a session best of 2 and 3 stars now give true; a session best
      // of 3 gives false.
      bool lastSessionIsPerfectLevel = bestThisSession != null && bestThisSession.starsCount >= 3;
      bool lastHistoryIsPerfectLevel = cached.isMaxStars();
      bool result = !lastHistoryIsPerfectLevel && !lastSessionIsPerfectLevel && now.starsCount == 3;
      return result;
    }
  }

  [Serializable]
  public class PassLevels : LevelAchievement
  {
    Func<PlayerInfo.PlayerLevelInfo, bool> condition;

    public PassLevels(string achievementName, AchievmentsSettings settings, Dictionary<string, int> counterDictionary, Func<PlayerInfo.PlayerLevelInfo, bool> condition) : base(achievementName, settings, counterDictionary)
    {
      this.condition = condition;
    }

    public override void LevelFinishedBetter(PlayerInfo.PlayerLevelInfo cached, PlayerInfo.EndLevelInfo now, PlayerInfo.EndLevelInfo bestThisSession)
    {
      // The condition is checked against the stored level info, not the current run.
      if (LevelAchievement.LevelPassedFirstTime(cached, now, bestThisSession) && condition(cached))
        Counter++;
    }
  }

  [Serializable]
  public class PerfectLevels : LevelAchievement
  {
    Func<PlayerInfo.PlayerLevelInfo, bool> condition;
    public PerfectLevels(string achievementName, AchievmentsSettings settings, Dictionary<string, int> counterDictionary, Func<PlayerInfo.PlayerLevelInfo, bool> condition) : base(achievementName, settings, counterDictionary)
    {
      this.condition = condition;
    }
    public override void LevelFinishedBetter(PlayerInfo.PlayerLevelInfo cached, PlayerInfo.EndLevelInfo now, PlayerInfo.EndLevelInfo bestThisSession)
    {
      var isPerfect = LevelAchievement.PerfectLevelPassFirstTime(cached, now, bestThisSession);
      if (isPerfect && condition(cached))
        Counter++;
    }
  }

}
