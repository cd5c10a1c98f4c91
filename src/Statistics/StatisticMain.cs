/*
 * Records per-level play statistics in two steps. reportLevelPlayback takes a snapshot of energy,
 * lines, misses, time, stars and outcome; reportLevelFinish adds the replay time, appends the
 * record as a JSON line to levels.txt and resets for the next level.
 */
using UnityEngine;
using System;

namespace Statistics
{
	public class StatisticMain
	{
		[Serializable]
		private class LevelInfo 
		{
			public int energyUsed = 0;
			public int linesCreated = 0;
			public int enemiesMissed = 0;
			public float timeInSec = 0f;
			public float replayTimeInSec = 0f;
			public string levelName;
			public int stars;
			public bool win;
		}

		LevelInfo levelInfo = new LevelInfo();
		
		bool reportCalled = false;

		public void reportLevelPlayback()
		{
			levelInfo.energyUsed = HG.Game.Instance.LevelManager.energyUsed;
			levelInfo.linesCreated = HG.Game.Instance.gameStats.linesCreated;
			levelInfo.enemiesMissed = HG.Game.Instance.gameStats.enemiesMissed;
			levelInfo.timeInSec = Time.timeSinceLevelLoad;
			levelInfo.levelName = Application.loadedLevelName;
			levelInfo.stars = HG.Game.Instance.getManager().GameOverController.EnergyProgressController.starsToShow();
			levelInfo.win = HG.Game.Instance.LevelManager.getEnemiesCount () == 0;
			reportCalled = true;
		}

		public void reportLevelFinish()
		{
			// If no snapshot was taken, one is taken now, which makes the replay time about zero.
			if (!reportCalled) {
				reportLevelPlayback();
			}

			// For example, a snapshot taken at 40 s and a finish at 55 s give a replay time of 15
			// s.
			levelInfo.replayTimeInSec = Time.timeSinceLevelLoad - levelInfo.timeInSec;
			FileWriter.Instance.AppendToFile("levels.txt", Newtonsoft.Json.JsonConvert.SerializeObject(levelInfo) + "\n");

			levelInfo = new LevelInfo ();
			reportCalled = false;
		}


	}
}
