/*
 * Runs every level's stored solution automatically and logs the results. A persistent object steps
 * through a chain of states: it loads the title screen, reads level data from the map nodes to
 * build a filtered list, then loads each level in turn with a solution player. Each level's
 * outcome is grouped by result text, and after the last level the full summary is logged and the
 * object destroys itself. Only the object's state field is updated each frame, and each state
 * replaces it with the next.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TestingAllScenesSolutions : MonoBehaviour {
	
	[SerializeField]
	private GameObject solutionPlayerPrefab;
	
	[SerializeField]
	private string titleScreen;
	
	[SerializeField]
	private LevelsInfo data;
	private string testScene;

	State state;

	[Range(0.1f, 6.0f)]
	[SerializeField]
	private float timeScale = 1;

	[SerializeField]
	private string[] excludedLevels = new string[0];
	
	[SerializeField]
	private string[] includedLevels = new string[0];

	void Start()
	{
		testScene = Application.loadedLevelName;
		// The object must survive the scene loads performed by the states.
		DontDestroyOnLoad(gameObject);

		state = new OpeningTitleScreen(this);
	}
	void Update()
	{
		state.Update();
	}
	abstract class State
	{
		protected TestingAllScenesSolutions myObj;
		
		public abstract void Update();
		
		public State(TestingAllScenesSolutions obj)
		{
			myObj = obj;
		}
	}
	class OpeningTitleScreen : State
	{
		/// <summary>
		/// Counts down from 10 and moves on once it drops below zero, so the title scene gets 11
		/// updates to load.
		/// </summary>
		int framesToCount = 10;
		public OpeningTitleScreen(TestingAllScenesSolutions obj) : base(obj)
		{
			Application.LoadLevel(myObj.titleScreen);
		}
		
		public override void Update()
		{
			framesToCount--;
			if (framesToCount < 0)
			{
				myObj.state = new FormingSceneListActive(myObj);
			}
		}
	}

	class FormingSceneListActive : State
	{
		public FormingSceneListActive(TestingAllScenesSolutions obj) : base(obj)
		{
			// These flags keep the start, title and energy tutorials from interrupting the
			// automated runs.
			HG.Game.Instance.showedTitleScreen = true;
			HG.Game.Instance.shownStartSceneTutorial = true;
			HG.Game.Instance.seenEnergyTutorial = true;
		}
		public override void Update()
		{
			// All the work is done on the first Update, after the title scene's map nodes exist,
			// and the state is then replaced.
			EditorMapNodeBehaviour[] sceneObjects = FindObjectsOfType<EditorMapNodeBehaviour>();

			List<string> levelsNames = new List<string>();
			List<string> skippedLevels = new List<string>();
			HashSet<string> excludedLevels = new HashSet<string>(myObj.excludedLevels);
			HashSet<string> includedLevels = new HashSet<string>(myObj.includedLevels);

			Func<string, bool> filter = (sceneName) =>
			{
				// Exclusion always wins, and an empty include list admits every level not
				// excluded.
				return (!excludedLevels.Contains(sceneName)) && ( includedLevels.Contains(sceneName) || includedLevels.Count == 0);
			};

			List<string> withoutSolutions = new List<string>();

			foreach (EditorMapNodeBehaviour currObject in sceneObjects)
			{
				LevelData currLevelData = myObj.data.Data(currObject.gameObject.name);
				// Levels whose canBeSkipped is false are only listed under "Skipped" and never
				// run.
				if (!currLevelData.canBeSkipped)
				{
					skippedLevels.Add(currLevelData.sceneName);
					continue;
				}

				if (currLevelData.solution == string.Empty)
				{
					withoutSolutions.Add(currLevelData.sceneName);
					Debug.LogError(currLevelData.sceneName + " doesn't have a solution");
				}

				// Levels without a solution are reported but never run, even if they pass the
				// filter.
				if (currLevelData.solution != string.Empty && filter(currLevelData.sceneName))  
				{
					levelsNames.Add(currLevelData.sceneName);
				}
			}

			myObj.state = new LaunchingSceneList(myObj, levelsNames, withoutSolutions, skippedLevels);
		}
	}


	class LaunchingSceneList : State
	{
		private Stack<string> levelsNames;
		private Dictionary<string, List<string>> results = new Dictionary<string, List<string>>();

		bool hadMessages = false;
		
		public LaunchingSceneList(TestingAllScenesSolutions obj, List<string> levelsNames, List<string> withoutSolutions, List<string> skippedLevels) : base(obj)
		{
			// Building the stack from the list means levels run in reverse order of discovery.
			this.levelsNames = new Stack<string>(levelsNames);
			results["Skipped"] = skippedLevels;
			results["Without solution!!!"] = withoutSolutions;
		}
		 
		/// <summary>
		/// Each Update starts at most one level, and the callback puts this state back once that
		/// level reports.
		/// </summary>
		public override void Update()
		{
			if (levelsNames.Count > 0)
			{
				string nowLevel = levelsNames.Pop();
				SceneTesting nextState = new SceneTesting(myObj, nowLevel);
				myObj.state = nextState; 
				nextState.onLevelResult += delegate(string result, string additionalMessage) 
				{ 
					// Restoring this state makes the next Update start the next level.
					myObj.state = this;
					
					if (!results.ContainsKey(result))
					{   
						results.Add(result, new List<string>());
					}
					results[result].Add(nowLevel + additionalMessage);
					
					Debug.Log(currentResults());

					if (additionalMessage != string.Empty)
						hadMessages = true; 
				};
			}
			else
			{
				Debug.Log(currentResults());
				Debug.Log("FINISH!!!");  
				DestroyObject(myObj.gameObject);
				// Any extra message, such as broken hearts, or any level that failed to win marks
				// the whole run as having problems.
				if (hadMessages || results.ContainsKey(SceneTesting.FailMessage))
				{
					Debug.LogError("There were problems with solutions, please see the output above!");
				}
			}
		}
		private string currentResults()
		{
			// Each group is printed as its key on its own line followed by one line per level.
			string results = string.Empty;
			
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append(results); 
			foreach(KeyValuePair<string, List<string>> result in this.results)
			{
				builder.Append("\n" + result.Key + "\n");
				foreach (string level in result.Value)
				{
					builder.Append(level + "\n");
				}
			}
			results = builder.ToString();
			return results;
		}
	}

	class SceneTesting : State
	{
		public const string FailMessage = "failed to win";
		public delegate void LevelResult(string result, string additionalMessage = "");
		public event LevelResult onLevelResult;

		
		string currentLevelName;
		bool starting = true;
		
		/// <summary>
		/// Loading happens in the constructor, so setup waits until the first Update, when the
		/// level's objects can be found.
		/// </summary>
		public SceneTesting(TestingAllScenesSolutions obj, string levelName) : base(obj)
		{
			currentLevelName = levelName;
			Application.LoadLevel(levelName);
		}

		private void StartingActions()
		{
			Instantiate(myObj.solutionPlayerPrefab);
			// On a win, any heart with Health below 5 adds a note that enemies got through, and
			// fewer than 3 stars is logged as an error even though the result still counts as a
			// win.
			HG.Game.Instance.getManager().OnWinning += delegate { 
				HeartController[] hearts = FindObjectsOfType<HeartController>();
				string hitMessage = string.Empty;
				foreach(HeartController heart in hearts)
				{
					if (heart.Health < 5)
					{
						hitMessage = "; some enemies passed (hearts broken)";
					}
				}
				EnergyProgressController energyController = GameObject.FindObjectOfType<EnergyProgressController>();
				onLevelResult.Invoke("won with stars " + energyController.starsToShow(), hitMessage); 
				if (energyController.starsToShow() < 3)
				{
					Debug.LogError(currentLevelName + " failed to win level with 3 stars"); 
				}
				if (hitMessage != string.Empty)
					Debug.LogError(currentLevelName + hitMessage);
			}; 
			// Applies the configured test speed, from 0.1 to 6.
			HG.Game.Instance.getManager().timeHandler.SetInTime(myObj.timeScale, 0.2f);
		}

		public override void Update()
		{
			if (starting == true)
			{
				StartingActions();
				starting = false;
			}
			else if (HG.Game.Instance.LevelManager.LevelTime > 200 || HG.Game.Instance.getManager().getCurrentLevelState() == LevelState.Ended)
			{
				Debug.LogError("Error: Failed to win in " + currentLevelName);
				onLevelResult.Invoke(FailMessage);
			}
		}
	}
}
