using System;
using System.Collections.Generic;

namespace Achievements
{
	// An achievement: a counter kept in the player's counters under its name; each count of the
	// settings reached is a level, with its dust reward.
	public class Achievement
	{
		public event Action<Achievement> LevelReachedEvent = delegate { };
		readonly AchievmentsSettings settings;
		readonly Dictionary<string, int> counters;
		bool reaching;

		public string Name { get; }
		public int Level { get; set; }
		public string ViewNameAlias { get { return settings.ViewNameAlias(Name); } }
		public string RequirementAlias { get { return settings.RequirementAlias(Name); } }

		// Each level the count reaches raises LevelReachedEvent once, in order. A handler that
		// raises the count again only stores it: the running loop reaches those levels after it.
		protected int Counter
		{
			get { int count; counters.TryGetValue(Name, out count); return count; }
			set
			{
				counters[Name] = value;
				if (reaching)
					return;
				reaching = true;
				var counts = settings.CountsToUnlockLevel(Name);
				while (Level < counts.Count && Counter >= counts[Level])
				{
					Level++;
					LevelReachedEvent(this);
				}
				reaching = false;
			}
		}

		protected Achievement(string name, AchievmentsSettings settings, Dictionary<string, int> counterDictionary)
		{
			Name = name;
			this.settings = settings;
			counters = counterDictionary;
			// A loaded counter gives its level back without events.
			foreach (var count in settings.CountsToUnlockLevel(name))
				if (Counter >= count)
					Level++;
		}

		// level is the index of a level: 0 for the first one.
		public int GetRewardAmount(int level) { return settings.LevelRewardAmounts(Name)[level]; }
		public object Clone() { return MemberwiseClone(); }
	}
}
