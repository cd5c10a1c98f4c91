// Stand-in for NGUI's UIGrid, UICenterOnChild and UIScrollView (not the vendor's code).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public List<Transform> GetChildList()
	{
		var l = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) l.Add(t);
		return l;
	}

	public Transform GetChild(int index) { var l = GetChildList(); return index < l.Count ? l[index] : null; }

	public void Reposition()
	{
		var l = GetChildList();
		for (int i = 0; i < l.Count; i++) l[i].localPosition = new Vector3(i * cellWidth, 0, 0);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public Transform centeredObject;

	public void CenterOn(Transform target)
	{
		centeredObject = target;
		// The parent jumps at once instead of springing the scroll view over time as NGUI does.
		if (target && target.parent) target.parent.position += transform.position - target.position;
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public OnDragNotification onDragStarted, onStoppedMoving;
}
