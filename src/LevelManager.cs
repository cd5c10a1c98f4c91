using System.Collections.Generic;
using InputHelp;
using UnityEngine;

// The level scene's state: it registers itself with Game in Awake, runs the level time and starts links from touches.
public class LevelManager : MonoBehaviour
{
	private const float rewindSpeed = 5f;

	[SerializeField]
	private GameObject linePrefab;
	private readonly List<WorldController> worlds = new List<WorldController>();
	private readonly List<ITimeSpecific> timeDependants = new List<ITimeSpecific>();
	private int enemiesCount;

	// A solution player may put an InputHelperSubstitute here.
	public InputHelperBase InputHelper { get; set; } = new InputHelp.InputHelper();
	public GameplaySavingManager GameplaySavingManager { get; set; }
	public IEnumerable<Line.ChainController> LineChains { get { return LineTimeCreator.Chains; } }
	public IEnumerable<WorldController> Worlds { get { return worlds; } }
	public float LevelTime { get; set; }
	public int energyUsed { get; set; }
	public bool SwarmsArrived { get; private set; }
	public LineTimeCreator LineTimeCreator { get; } = new LineTimeCreator();
	public Level.ArrowWatcher ArrowWatcher { get; } = new Level.ArrowWatcher();

	void Awake()
	{
		HG.Game.Instance.LevelManager = this;
	}

	void Update()
	{
		GameManager manager = HG.Game.Instance.getManager();
		if (manager.getCurrentLevelState() == LevelState.Rewinding)
		{
			float dt = Mathf.Min(LevelTime, rewindSpeed * Time.unscaledDeltaTime);
			LevelTime -= dt;
			HG.Game.Instance.TimeManager.MoveTime(-dt);
			if (LevelTime <= 0)
				manager.EndRewinding();
			return;
		}
		if (manager.getCurrentLevelState() != LevelState.Playing)
			return;
		LevelTime += Time.deltaTime;
		HG.Game.Instance.TimeManager.MoveTime(Time.deltaTime);
		foreach (ITouch touch in InputHelper.JustActivatedITouches())
			StartLine(touch);
	}

	// A touch on a planet starts a link; once released, a link not blocked is placed unless similar to one there.
	private void StartLine(ITouch touch)
	{
		Vector2 pos = Camera.main.ScreenToWorldPoint(touch.Position);
		WorldController world = worlds.Find(w => (pos - w.getPosition()).magnitude < w.magnetingRadius);
		if (world == null)
			return;
		LineController line = Instantiate(linePrefab).GetComponent<LineController>();
		line.InitFromWorld(world.getPosition(), world);
		ActiveCreatingLineState drawing = new ActiveCreatingLineState(line, touch);
		drawing.OnTurningToActiveState += () =>
		{
			if (drawing.IsMarkedForDeletion)
			{
				line.DestroySelf();
				return;
			}
			PassiveCreatingLineState placing = new PassiveCreatingLineState(line);
			line.State = placing;
			placing.CheckForSimilarityAndTurnToActive();
		};
		line.State = drawing;
	}

	public int getEnemiesCount() { return enemiesCount; }
	public void addWorld(WorldController world) { worlds.Add(world); }
	public void removeWorld(WorldController world) { worlds.Remove(world); }

	public void increaseEnemyCount()
	{
		enemiesCount++;
		SwarmsArrived = true;
	}

	public void decreaseEnemyCount() { enemiesCount--; }

	public void UpdateTimeManager()
	{
		HG.Game.Instance.TimeManager.SetDependants(timeDependants);
	}

	public void AddTimeDependant(ITimeSpecific obj)
	{
		timeDependants.Add(obj);
		obj.OnReversableAction += HG.Game.Instance.TimeManager.RememberAction;
		UpdateTimeManager();
	}

	public void RemoveTimeDependant(ITimeSpecific obj)
	{
		timeDependants.Remove(obj);
		UpdateTimeManager();
	}
}
