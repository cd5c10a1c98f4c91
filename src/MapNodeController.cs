using System;
using System.Collections;
using HG;
using UnityEngine;

public enum MapNodeType
{
	Simple,
	ConnectedPerfectLock
}

public enum StarState
{
	Inactive,
	Empty,
	Full
}

// A level's node on the map; the object is named after its scene, and connections join it to the previous and next ones.
public class MapNodeController : MonoBehaviour
{
	public event Action<bool> OnBecameActive = delegate { };
	public GalaxyController galaxy;
	public MapNodeType mapNodeType;
	public UISprite[] stars = new UISprite[0];
	[SerializeField]
	private GameObject perfectLock;
	bool active;

	public string scene { get { return name; } }

	public bool isCompleted { get { return Game.Instance.Player.getInfoByName(scene).isCompleted(); } }

	public void setStateAll(StarState state)
	{
		foreach (UISprite star in stars)
			star.spriteName = "star_" + state;
	}

	// unblock: at once; otherwise each newly earned star shows after a pause.
	public IEnumerator updateActiveState(PlayerInfo.PlayerLevelInfo info, bool unblock)
	{
		active = true;
		for (int i = 0; i < stars.Length; i++)
		{
			string s = "star_" + (i < info.StarsCount ? StarState.Full : StarState.Empty);
			if (!unblock && stars[i].spriteName != s)
				yield return new WaitForSeconds(0.3f);
			stars[i].spriteName = s;
		}
	}

	// An incomplete node is active when its galaxy is open and the previous node is completed (perfect, into a perfect lock).
	public bool checkActiveIncomplete()
	{
		if (isCompleted)
			return false;
		MapNodeController prev = link(false);
		bool now = !GetComponentInParent<GalaxyController>().IsLocked && (prev == null || prev.isCompleted
			&& (mapNodeType != MapNodeType.ConnectedPerfectLock || Game.Instance.Player.getInfoByName(prev.scene).isMaxStars()));
		if (now && !active)
		{
			active = true;
			setupTypes();
			OnBecameActive(!GetComponentInParent<LevelsMapController>().showingResult);
		}
		setStateAll(active ? StarState.Empty : StarState.Inactive);
		return active;
	}

	public void setupTypes()
	{
		if (perfectLock)
			perfectLock.SetActive(mapNodeType == MapNodeType.ConnectedPerfectLock && !active);
	}

	public string getStarName()
	{
		return HGLocalization.Instance.getByTag(scene);
	}

	public MapNodeController getNextLevel()
	{
		return link(true);
	}

	MapNodeController link(bool next)
	{
		foreach (MapConnectionBehaviour c in FindObjectsOfType<MapConnectionBehaviour>())
			if ((next ? c.from : c.to) == this)
				return next ? c.to : c.from;
		return null;
	}

	// NGUI's click: an open node starts its level.
	void OnClick()
	{
		if (!active)
			return;
		Game.Instance.CurrentMapLevelInfo = new MapLevelInfo { galaxyName = galaxy.name, sceneName = scene };
		AutoFade.LoadLevel(scene, 0.25f, 0.75f, Game.FadeColor);
	}
}
