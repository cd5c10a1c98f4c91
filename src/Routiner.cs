using System;
using System.Collections.Generic;
using UnityEngine;

// Kept-alive singleton that calls the added actions every frame.
public class Routiner : MonoBehaviour
{
	static Routiner instance;
	readonly List<Action> updated = new List<Action>();

	public static Routiner Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("Routiner");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Routiner>();
			}
			return instance;
		}
	}

	public void AddUpdated(Action action)
	{
		updated.Add(action);
	}

	void Update()
	{
		foreach (var action in updated.ToArray())
			action();
	}
}
