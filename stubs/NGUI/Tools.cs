// Stand-in for NGUI's NGUITools, NGUIMath, EventDelegate and UICamera (not the vendor's code).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }

	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}

public static class NGUIMath
{
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		float x0 = float.MaxValue, y0 = x0, x1 = -x0, y1 = x1;
		// Each widget counts as a box centred on its transform, ignoring pivot and rotation,
		// unlike NGUI, which uses the widgets' world corners.
		foreach (var w in trans.GetComponentsInChildren<UIWidget>())
		{
			Vector3 p = w.transform.position, s = w.transform.lossyScale;
			float hx = Mathf.Abs(w.width * s.x) / 2, hy = Mathf.Abs(w.height * s.y) / 2;
			x0 = Mathf.Min(x0, p.x - hx); x1 = Mathf.Max(x1, p.x + hx);
			y0 = Mathf.Min(y0, p.y - hy); y1 = Mathf.Max(y1, p.y + hy);
		}
		if (x0 > x1) return new Bounds(trans.position, Vector3.zero);
		return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, trans.position.z), new Vector3(x1 - x0, y1 - y0, 0));
	}
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (target) target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list) { if (list != null) foreach (var d in list.ToArray()) d.Execute(); }
}

public class UICamera : MonoBehaviour
{
	static Camera cam;
	public static Camera mainCamera { get { return cam ? cam : Camera.main; } set { cam = value; } }
	public static Vector3 lastWorldPosition;
}
