using System.Collections.Generic;

// Moves with the level time, forwards and backwards.
public interface ITimeSpecific
{
	event TimeReversableHandler OnReversableAction;
	void StartTimeChanging(bool forward);
	void AddTime(float dt);
	void SubtractTime(float dt);
	void StopTimeChanging();
}

// Remembers undo actions at their level time and moves the time dependants; backwards, it runs the actions passed, newest first.
public class TimeManager
{
	private readonly List<KeyValuePair<float, ReversingTimeAction>> actions = new List<KeyValuePair<float, ReversingTimeAction>>();
	private List<ITimeSpecific> dependants = new List<ITimeSpecific>();

	public void SetDependants(List<ITimeSpecific> list)
	{
		dependants = new List<ITimeSpecific>(list);
	}

	public void RememberAction(ReversingTimeAction action)
	{
		actions.Add(new KeyValuePair<float, ReversingTimeAction>(HG.Game.Instance.LevelManager.LevelTime, action));
	}

	// dt < 0 goes back to the level time already set.
	public void MoveTime(float dt)
	{
		List<ITimeSpecific> all = dependants;
		foreach (ITimeSpecific d in all)
			d.StartTimeChanging(dt >= 0);
		float now = HG.Game.Instance.LevelManager.LevelTime;
		while (dt < 0 && actions.Count > 0 && actions[actions.Count - 1].Key >= now)
		{
			ReversingTimeAction a = actions[actions.Count - 1].Value;
			actions.RemoveAt(actions.Count - 1);
			a.action();
		}
		foreach (ITimeSpecific d in all)
		{
			if (dt >= 0)
				d.AddTime(dt);
			else
				d.SubtractTime(-dt);
		}
		foreach (ITimeSpecific d in all)
			d.StopTimeChanging();
	}
}
