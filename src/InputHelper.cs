using System.Collections.Generic;
using UnityEngine;

namespace InputHelp
{
	// Reads UnityEngine.Input: each touch follows its finger while it lasts.
	public class InputHelper : InputHelperBase
	{
		private class Finger : ITouch
		{
			private readonly int id;

			public Finger(int id)
			{
				this.id = id;
			}

			private Touch? Now
			{
				get
				{
					foreach (Touch t in Input.touches)
						if (t.fingerId == id)
							return t;
					return null;
				}
			}

			public bool StartedThisFrame { get { return Now?.phase == TouchPhase.Began; } }
			public bool StoppedThisFrame { get { return Now?.phase >= TouchPhase.Ended; } }
			public bool Active { get { return Now.HasValue; } }
			public Vector2 Position { get { return Now?.position ?? Vector2.zero; } }
		}

		public override List<ITouch> JustActivatedITouches()
		{
			List<ITouch> list = new List<ITouch>();
			foreach (Touch t in Input.touches)
				if (t.phase == TouchPhase.Began)
					list.Add(new Finger(t.fingerId));
			return list;
		}
	}
}
