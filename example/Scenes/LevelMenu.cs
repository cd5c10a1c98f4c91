using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

// The host's part for a level's menu: a GameOverController with every serialized part made, as the scene holds them.
static class LevelMenu
{
	public const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	public static LevelsInfo Levels;
	public static GameOverController Menu;

	public static T Get<T>(object o, string name)
	{
		for (var t = o.GetType(); ; t = t.BaseType)
			if (t.GetField(name, F) is FieldInfo f) return (T)f.GetValue(o);
	}

	public static GameOverController Build()
	{
		Menu = (GameOverController)Part(typeof(GameOverController), "Menu", null);
		var tutorial = Get<OnMultipleFailSolutionTutorial>(Menu, "solutionTutorial");
		var button = Get<ShowSolutionViewController>(tutorial, "solutionViewController");
		EngineHost.Set(Menu, "showSolutionButton", button.gameObject);
		EngineHost.Set(tutorial, "solutionButton", button.gameObject);
		Get<GameObject>(button, "glow").SetActive(false);
		var hand = Get<TutorialHandController>(tutorial, "hand").gameObject;
		hand.AddComponent<TweenScale>();
		hand.SetActive(false);
		var story = Get<UILabel>(Menu, "storyLabel").gameObject;
		story.AddComponent<TweenAlpha>().enabled = false;
		story.AddComponent<TypewriterEffect>().enabled = false;
		var rewards = Get<RewardsViewController>(Menu, "rewardsViewController");
		rewards.gameObject.AddComponent<UICenterOnChild>();
		new GameObject("title").transform.SetParent(Get<UIGrid>(rewards, "grid").transform);
		Get<UILabel>(Menu, "energyNewRecordLabel").gameObject.SetActive(false);
		return Menu;
	}

	static object Part(Type t, string name, Transform parent)
	{
		if (t == typeof(LevelsInfo)) return Levels;
		if (t.IsGenericType)
		{
			var l = (IList)Activator.CreateInstance(t);
			for (int i = 0; i < 3; i++) l.Add(Part(t.GetGenericArguments()[0], name + i, parent));
			return l;
		}
		var g = new GameObject(name);
		g.transform.SetParent(parent, false);
		if (t == typeof(GameObject)) return g;
		if (!typeof(UIWidget).IsAssignableFrom(t)) g.AddComponent<UIWidget>();
		var c = g.AddComponent(t == typeof(UITweener) ? typeof(TweenAlpha) : t);
		for (; t.Assembly == typeof(GameOverController).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(F))
				if (f.IsDefined(typeof(SerializeField)) && f.GetValue(c) == null && f.FieldType != typeof(string) && !f.FieldType.IsArray)
					f.SetValue(c, Part(f.FieldType, f.Name, g.transform));
		return c;
	}
}
