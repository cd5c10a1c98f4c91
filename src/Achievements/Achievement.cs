using System;
using System.Collections.Generic;

namespace Achievements
{
	// An achievement: a counter that reaches levels, each with a dust reward.
	public class Achievement
	{
		public event Action<Achievement> LevelReachedEvent;
		public string Name { get; }
		public int Level { get; set; }
		protected int Counter { get; set; }

		protected Achievement(string name, AchievmentsSettings settings, Dictionary<string, int> counterDictionary)
		{
			Name = name;
		}

		public int GetRewardAmount(int level) { return 0; }
		public object Clone() { return MemberwiseClone(); }
	}
}
