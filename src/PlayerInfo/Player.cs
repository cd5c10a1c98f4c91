/*
 * Holds the saved player profile: settings, dust and key currencies, per-level progress, unlocked
 * galaxies and music, and tutorial flags. The whole object is serialized with Json.NET into an
 * ObscuredPrefs entry and also handed to the cloud save. The static saveLoaded flag must be set
 * before save does anything, and the currency getters log errors until it is. Most mutators save
 * immediately and then raise change events, and key spending also manages the refill cooldown
 * timestamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;

namespace PlayerInfo
{
	/// <summary>
	/// Json.NET stores public members and those marked JsonProperty.
	/// </summary>
	[Serializable]
	public class Player
	{
		public delegate void DustChanged(int delta);

		public static string firstLevel = "begining_tutorial_01";
		[JsonPropertyAttribute("MusicVolume")]
		public float musicVolume = 1f;
		[JsonPropertyAttribute("SoundVolume")]
		public float soundVolume = 1f;
		[JsonPropertyAttribute("JsonFormatVersion")]
		public int JsonFormatVersion = 1;
		/// <summary>
		/// Starts with an empty handler so it can be raised without a null check.
		/// </summary>
		public event System.Action OnKeysChanged = ()=>{};

		[JsonPropertyAttribute("RewindSpeed")]
		private float rewindSpeed;
		private float mapOffset;
		private float fastForwardSpeed;
		[JsonPropertyAttribute("SelectedWorld")]
		public string worldSelected;

        [JsonPropertyAttribute("Achievments")]
        public Dictionary<string,int> achievmentsCounters;

		[JsonIgnore]
		public KeysUpdater keysUpdater = new KeysUpdater();

		private const string INSTALL_ID_TAG = "InstallID";
		public static bool saveLoaded = false;

		/// <summary>
		/// Anti-cheat wrappers hold the currencies in memory; the public int properties below are
		/// what Json.NET reads and writes.
		/// </summary>
		private ObscuredInt _dustAmount;
		private ObscuredInt _keysAmount;
		/// <summary>
		/// A value of -1 means no key refill countdown is running.
		/// </summary>
		private ObscuredLong _newKeyTimestamp = -1; // -1 is invalid time
		[JsonPropertyAttribute("LevelsInfo")]
		private List<PlayerLevelInfo> LevelsInfo {get;set;}

		public EndLevelInfo UnshownLevelInfo {get;set;}

		public float MapOffset
		{
    		get {return mapOffset; }
			set
			{
				// Values at or outside the range (-9106, 700) are silently ignored, and that
				// includes 700 itself, so the constructor sets the field directly. Because the
				// property is public it is also serialized, and an out-of-range stored value is
				// dropped on load, leaving 700.
				if(value >= 700 || value <= -9106 ) return;
				mapOffset = value;
			}
		}

		public float FastForwardSpeed
		{
			get {return fastForwardSpeed; }
			set { fastForwardSpeed = value;}
		}

		[JsonPropertyAttribute("AvailableMusic")]
		public List<String> AvailableMusic{ get; set; } //Files to look in Audio/Music for. 

		[JsonPropertyAttribute("NewOpenedMusic")]
		public List<String> OpenedMusic { get; set; } //Music that you unlocked with achievements but you haven't opened yet

		[JsonPropertyAttribute("Language")]
		public string language { get; set; }

		[JsonIgnore]
		public string installID
		{
			get
			{
				// The ID is created once and then kept in ObscuredPrefs, so it survives new Player
				// objects and clearPlayer.
				if(ObscuredPrefs.HasKey(INSTALL_ID_TAG))
				{
					return ObscuredPrefs.GetString(INSTALL_ID_TAG);
				}
				string id = Guid.NewGuid().ToString();
				ObscuredPrefs.SetString(INSTALL_ID_TAG, id);
				return id;
			}
		}

		[JsonPropertyAttribute("Cheater")]
		public ObscuredBool Cheater{get;set;}

		public event DustChanged onDustChanged;
		public event DustChanged onDustChangedAnytime;

		public void Initialize()
		{
			language = LanguageManager.GetCurrentSystemLanguage().shortName;

			keysUpdater.Init(this);
		}

		private void OnChetingDetected()
		{
			Cheater = true;
			GameAnalytics.NewDesignEvent("cheating:detectedCheating", DustAmount);
		}

		/// <summary>
		/// Json.NET also runs this constructor when it deserializes, so these defaults hold for any
		/// field missing from the stored JSON.
		/// </summary>
		public Player()
		{
			// ObscuredPrefs raises this when it detects altered stored data, which flags the
			// profile as a cheater.
			ObscuredPrefs.onAlterationDetected += OnChetingDetected;
			ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Strict;

			mapOffset = 700f;
			rewindSpeed = 6;
			fastForwardSpeed = 3;
			worldSelected = firstLevel;
			_dustAmount = 0;
			_keysAmount = (int)HG.Game.Balance.keysStartingAmount;
			LevelsInfo = new List<PlayerLevelInfo>();
            achievmentsCounters = new Dictionary<string, int>();
		}

		/// <summary>
		/// Never returns null: an unknown scene gets a fresh entry that is added to LevelsInfo, so
		/// a later save stores it too.
		/// </summary>
		public PlayerLevelInfo getInfoByName(string sceneName)
		{
			foreach (PlayerLevelInfo info in LevelsInfo) {
				if(info.SceneName == sceneName)
					return info;
			}
			return addEmptyLevel(sceneName);
		}
		public PlayerLevelInfo addEmptyLevel(string sceneName)
		{
			PlayerLevelInfo info = new PlayerLevelInfo(sceneName);
			LevelsInfo.Add(info);

			return info;
		}

		public void updateLevelInfo(EndLevelInfo endGameInfo)
		{
			PlayerLevelInfo info = getInfoByName(endGameInfo.levelName);
			info.UpdateWithLevelFinished(endGameInfo);
			save();
		}
		public void updateStatisticWithInfo(EndLevelInfo endGameInfo)
		{
			PlayerLevelInfo info = getInfoByName(endGameInfo.levelName);
			info.UpdateStatisticWithInfo(endGameInfo);
			save();
		}
		public bool isReasonCompleted(string sceneName,DustReason reason)
		{
			PlayerLevelInfo info = getInfoByName(sceneName);
			return info.isReasonCompleted(reason);
		}
		public void setCompletedReason(string sceneName, DustReason reason)
		{
			PlayerLevelInfo info = getInfoByName(sceneName);
			info.setCompletedReason(reason);
			save();
		}
		public float getRewindSpeed()
		{
			return rewindSpeed;
		}
		public void setRewindSpeed(float speed)
		{
			rewindSpeed = speed;
			save();
		}
		public void save()
		{
			// The guard keeps a profile that is not yet loaded from overwriting the stored save.
			if (! saveLoaded)
			{
				Debug.LogError("ERROR: saving player before was loaded");
				return;
			}
			string playerJson = JsonConvert.SerializeObject(this); 
            ObscuredPrefs.SetString("Player",playerJson);
            CloudSaveManager.Save(playerJson);
		}
		public static Player load()
		{
			string playerJson = ObscuredPrefs.GetString("Player");
			Player player = createPlayerFromJson(playerJson);
			// An empty stored string, as left by clearPlayer, yields a fresh default Player.
			return (player == null) ? new Player() : player;
		}
		public static Player createPlayerFromJson(string json)
		{
			return (json.Length != 0) ? JsonConvert.DeserializeObject<Player>(json) : null;
		}

		//
		//GETTERS, SETTERS, ADDERS
		//
		public int getStarsCount()
		{
			int totalStarsCount = 0;
			foreach (PlayerLevelInfo info in this.LevelsInfo) 
			{
				totalStarsCount += info.StarsCount;
			}
			return totalStarsCount;
		}
		public int getPerfectCount()
		{
			int count = 0;
			foreach (PlayerLevelInfo info in this.LevelsInfo) 
			{
				if(info.isMaxStars()) count++;
			}
			return count;
		}

		/// <summary>
		/// Setting notify to false silences only onDustChanged, while onDustChangedAnytime is
		/// raised on every call.
		/// </summary>
		public void addDust(int amount, string gameAnalyticsItemType = "unregistered",bool notify = true)
		{
			DustAmount = DustAmount + amount;
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "dust", amount, gameAnalyticsItemType, "dust" + amount);
			save();
			if(notify && onDustChanged != null)
				onDustChanged(amount);
			if(onDustChangedAnytime != null)
				onDustChangedAnytime(amount);
		}

		public void subtractDust(int amount, string gameAnalyticsItemType="unregistered")
		{
			// No lower bound is applied here; both events receive the negated amount.
			DustAmount = DustAmount - amount;
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "dust", amount, gameAnalyticsItemType, "dust" + amount);
			save();
			if(onDustChanged != null)
				onDustChanged(-amount);
			if(onDustChangedAnytime != null)
				onDustChangedAnytime(-amount);
		}
		[JsonPropertyAttribute("DustAmount")]
		public int DustAmount
		{
			// The getter still returns the value after logging, so callers are not blocked before
			// load.
			get
			{
				if (! saveLoaded)
				{
					Debug.LogError("DustAmount1 error: getting dust before load");
				}
				return _dustAmount;
			}
			set {_dustAmount = value;}
		}
		public long NewKeyTimestamp
		{
			get{return (long)_newKeyTimestamp;}
			set{_newKeyTimestamp = value;}
		}
		[JsonPropertyAttribute("KeysAmount")]
		public int KeysAmount 
		{	
			get
			{
				if (! saveLoaded)
				{
					Debug.LogError("KeysAmount error: getting keys before load");
				}
				return _keysAmount;
			}
			set{_keysAmount = value;}
		}

        public event Action OnNotEnoughKeys = () => { };

		/// <summary>
		/// Returns false without changing anything when the balance is short. For example, with
		/// maxKeys 5 and 5 keys, spending 1 leaves 4, and since no countdown was running a refill
		/// time of now plus keyCooldown is set.
		/// </summary>
		public bool SpendKeys(int amount, string gameAnalyticsItemType = "unregistered")
		{
			if (KeysAmount < amount)
			{
				OnNotEnoughKeys();
				return false;
			}
			KeysAmount -= amount;
			// A running countdown is left as it is, so further spending does not push the next
			// refill back.
			if(NewKeyTimestamp == -1)
			{
				if (KeysAmount < BalanceData.maxKeys)
				{
					NewKeyTimestamp = UnbiasedTime.Instance.Now().AddSeconds(HG.Game.Balance.keyCooldown).ToUnixTime();
				}
			}
			OnKeysChanged();
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "keys", amount, gameAnalyticsItemType, "keys" + amount);
			save();
			return true;
		}

		public void AddKeys(int amount, bool notify = true, string gameAnalyticsItemType = "unregistered")
		{
			KeysAmount += amount;
			// Reaching or passing the cap stops the refill countdown.
			if (KeysAmount >= BalanceData.maxKeys)
			{
				//Disabled cooldown
				NewKeyTimestamp = -1;
			}
			if (notify)
				OnKeysChanged();
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "keys", amount, gameAnalyticsItemType, "keys" + amount);
			save();
		}

		[JsonPropertyAttribute("UnlockedGalaxies")]
		private List<int> unlockedGalaxies = new List<int>();


		public void SetGalaxyUnlocked(int galaxyID)
		{
			// Repeated calls store duplicates, and IsGalaxyUnlocked only checks whether an entry
			// is present.
			unlockedGalaxies.Add(galaxyID);
			save();
		}

		public bool IsGalaxyUnlocked(int galaxyID)
		{
			return unlockedGalaxies.Contains(galaxyID);
		}
		public void clearPlayer()
		{
			// Only the local entry is emptied, and the next load builds a default Player.
			ObscuredPrefs.SetString("Player",string.Empty);
		}

		public void unlockLevelsCheat()
		{
			foreach(PlayerLevelInfo levelInfo in this.LevelsInfo)
			{
				levelInfo.UnlockByCheat();
				save();
			}
		}

        [JsonPropertyAttribute("ShowedSolutionTutorial")] 
        public bool NeedSolutionTutorial = true;

		[JsonPropertyAttribute("ShowedKeysTutorial")] 
		public bool ShowedKeysTutorial;

		public bool IsMaxKeys()
		{
			return KeysAmount >= BalanceData.maxKeys;
		}

		[JsonPropertyAttribute("VideoTimestamp")] 
		public long firstVideoTimestamp;

		/// <summary>
		/// True while the current unbiased time is before the recorded first-video time plus
		/// videoFirstDelaySeconds.
		/// </summary>
		public bool isVideoMultiplierOnCooldown()
		{
			return (firstVideoTimestamp + HG.Game.Balance.videoFirstDelaySeconds).ToDateTime() > UnbiasedTime.Instance.Now();
		}
		public void OnFirstVideoWatched()
		{
			firstVideoTimestamp = UnbiasedTime.Instance.Now().ToUnixTime();
		}
	}
}
