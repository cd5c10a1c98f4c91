using System.Collections.Generic;
using UnityEngine;

namespace InputHelp
{
	public interface ITouch
	{
		bool StartedThisFrame { get; }
		bool StoppedThisFrame { get; }
		bool Active { get; }
		Vector2 Position { get; }
	}

	// The touches that began this frame.
	public class InputHelperBase
	{
		public virtual List<ITouch> JustActivatedITouches() { return new List<ITouch>(); }
	}
}
