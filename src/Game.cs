using System;
using UnityEngine;

namespace HG
{
	// The game-wide state: a lazy singleton made on first use.
	public class Game
	{
		static Game instance;
		public static bool F2P;
		public static bool Cheats;

		public static Game Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Game();
					instance.Init();
				}
				return instance;
			}
		}

		public static BalanceData Balance { get; } = new BalanceData();
		public static Color FadeColor { get { return Color.black; } }
		public static bool IsF2P() { return F2P; }
		public static bool CheatsEnabled() { return Cheats; }

		protected Game() { }

		void Init()
		{
			Player = PlayerInfo.Player.load();
			PlayerInfo.Player.saveLoaded = true;
			Player.Initialize();
			Achievements = new AchievementSystem(Player, new global::Achievements.AchievmentsSettings());
		}

		GameManager manager;
		public GameManager getManager() { return manager; }
		public void setManager(GameManager value) { manager = value; }

		public PlayerInfo.Player Player { get; private set; }
		public AchievementSystem Achievements { get; private set; }
		public GameStats gameStats { get; set; } = new GameStats();
		public LevelManager LevelManager { get; set; }
		public TimeManager TimeManager { get; set; }
		public SoundPlayer SoundPlayer { get; set; } = new SoundPlayer();
		public AppodealController AppodealController { get; set; }
		public MapLevelInfo CurrentMapLevelInfo { get; set; }
		public event Action OnLanguageChange = delegate { };

		public bool HintsShown { get; set; }
		public bool storyShown { get; set; }
		public int failedInARow { get; set; }
		public bool showedTitleScreen { get; set; }
		public bool shownStartSceneTutorial { get; set; }
		public bool seenEnergyTutorial { get; set; }
	}
}

namespace CALRIVAN
{
	public class Game : HG.Game { }
}
