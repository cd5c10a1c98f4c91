using System.Collections.Generic;
using System.Linq;
using InputHelp;
using Line;
using Newtonsoft.Json;
using UnityEngine;

// Plays the level's stored solution: a finger for each link of each chain, put down so that the
// chain's first link is placed at its creation time, through an InputHelperSubstitute the level reads.
public class SolutionPlayer : MonoBehaviour
{
	// Down on the first planet, on the second from its third frame, up at its sixth.
	private class Finger : ITouch
	{
		public Vector2 from, to;
		public int frame;

		public bool StartedThisFrame { get { return frame == 0; } }
		public bool StoppedThisFrame { get { return frame == 6; } }
		public bool Active { get { return frame < 6; } }
		public Vector2 Position { get { return frame < 2 ? from : to; } }
	}

	// Frames from the finger going down to the link being placed.
	private const int framesToPlace = 13;

	[SerializeField]
	private LevelsInfo data;

	private InputHelperSubstitute input = new InputHelperSubstitute();
	private List<ChainCreationInfo> chains;
	private List<Finger> fingers = new List<Finger>();
	private Dictionary<int, WorldController> worlds = new Dictionary<int, WorldController>();

	private void Start()
	{
		ISolutionDataProvider provider = FindObjectsOfType<MonoBehaviour>().OfType<ISolutionDataProvider>().FirstOrDefault();
		string solution = provider == null ? null : provider.SerializedSolution;
		if (string.IsNullOrEmpty(solution))
			solution = data.Data(Application.loadedLevelName).solution;
		chains = JsonConvert.DeserializeObject<List<ChainCreationInfo>>(solution);
		foreach (WorldController world in FindObjectsOfType<WorldController>())
			worlds[world.WorldIdOnLevel] = world;
		HG.Game.Instance.LevelManager.InputHelper = input;
	}

	private void Update()
	{
		foreach (Finger finger in fingers)
			finger.frame++;
		fingers.RemoveAll(f => f.frame > 6);
		float soon = HG.Game.Instance.LevelManager.LevelTime + framesToPlace * Time.deltaTime;
		foreach (ChainCreationInfo chain in chains.FindAll(c => c.creationTime <= soon))
		{
			// The links of a chain are drawn one after another, each once the one before is placed,
			// so that two links being drawn never touch at their shared planet.
			for (int i = 0; i < chain.worldsIds.Count - 1; i++)
				fingers.Add(new Finger { from = ScreenPosition(chain.worldsIds[i]), to = ScreenPosition(chain.worldsIds[i + 1]), frame = -i * (framesToPlace + 1) });
			chains.Remove(chain);
		}
		input.touches = fingers.FindAll(f => f.frame >= 0).ConvertAll(f => (ITouch)f);
	}

	private Vector2 ScreenPosition(int worldId)
	{
		return Camera.main.WorldToScreenPoint(worlds[worldId].getPosition());
	}
}
