using System.Collections.Generic;
using Line;

// Makes each placed link a chain at the level time and counts it and its energy; rewinding past it takes both back.
public class LineTimeCreator
{
	private readonly Dictionary<LineController, ChainController> chains = new Dictionary<LineController, ChainController>();

	public IEnumerable<ChainController> Chains { get { return chains.Values; } }

	public void AddLineCreation(LineController line)
	{
		LevelManager level = HG.Game.Instance.LevelManager;
		ChainController chain = new ChainController { ConsumesEnergy = true, MyInfo = new ChainCreationInfo { creationTime = level.LevelTime } };
		chain.MyInfo.worldsIds.Add(line.FirstWorld.WorldIdOnLevel);
		chain.MyInfo.worldsIds.Add(line.SecondWorld.WorldIdOnLevel);
		chains[line] = chain;
		level.energyUsed++;
		HG.Game.Instance.gameStats.linesCreated++;
		HG.Game.Instance.TimeManager.RememberAction(new ReversingTimeAction(() =>
		{
			level.energyUsed--;
			if (chains.Remove(line))
				line.DestroySelf();
		}));
	}

	// A placed link broke: its chain ends now and goes to the solution recorder.
	public bool RemoveLine(LineController line)
	{
		ChainController chain;
		if (!chains.TryGetValue(line, out chain))
			return false;
		chains.Remove(line);
		LevelManager level = HG.Game.Instance.LevelManager;
		chain.MyInfo.destructionTime = level.LevelTime;
		if (level.GameplaySavingManager != null)
			level.GameplaySavingManager.AddChainInfo(chain.MyInfo, chain.ConsumesEnergy);
		return true;
	}
}
