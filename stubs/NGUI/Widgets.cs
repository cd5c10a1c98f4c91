// Stand-in for NGUI's UIRoot, widgets and UIButton (not the vendor's code).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;
	public Material material;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public Component parent { get { var p = transform.parent; return p ? p.GetComponentInParent<UIWidget>() : null; } }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Object ambigiousFont;
	public int fontSize = 20;

	public string GetUrlAtPosition(Vector3 worldPos)
	{
		var p = transform.InverseTransformPoint(worldPos);
		// Any point inside the label gives its first url, not the link under that point as in
		// NGUI.
		if (Mathf.Abs(p.x) > width / 2f || Mathf.Abs(p.y) > height / 2f) return null;
		var m = Regex.Match(text ?? "", @"\[url=([^\]]*)\]");
		return m.Success ? m.Groups[1].Value : null;
	}
}

public class UISprite : UIWidget { public string spriteName; }

public class UI2DSprite : UIWidget { }

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { EventDelegate.Execute(onClick); }
}
