using System.Collections.Generic;

namespace Line
{
	public interface ISolutionDataProvider
	{
		string SerializedSolution { get; }
	}

	// One placed chain: when it was made and ended, and its planets' ids (stored as JSON).
	public class ChainCreationInfo
	{
		public float creationTime;
		public float destructionTime;
		public List<int> worldsIds = new List<int>();
	}
}
