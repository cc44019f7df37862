// Stand-in for the NGUI widgets the store uses (labels, sprites, panels, table layout); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

// A widget's size is its transform's localScale, centred on its position.
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";

	/// <summary>Printed size in units of the font size: longest line (a glyph is half as wide as a line is high) by line count.</summary>
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName = "";

	/// <summary>Snaps the size to whole pixels.</summary>
	public void MakePixelPerfect()
	{
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), 1f);
	}
}

public class UISlicedSprite : UISprite { }

public class UIButton : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIScrollBar : MonoBehaviour
{
	float value;

	/// <summary>Scroll position from 0 (top) to 1 (bottom).</summary>
	public float scrollValue
	{
		get { return value; }
		set { this.value = value < 0f ? 0f : value > 1f ? 1f : value; }
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;

	/// <summary>A mouse-wheel scroll: a negative delta moves the view down the list.</summary>
	public void Scroll(float delta)
	{
		if (verticalScrollBar != null) verticalScrollBar.scrollValue -= delta * 0.25f;
	}
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Stacks the active children top-down in name order, each as tall as its widgets reach.
	void Reposition()
	{
		List<Transform> rows = new List<Transform>();
		foreach (Transform child in transform) if (child.gameObject.activeSelf) rows.Add(child);
		rows.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		float cursor = 0f;
		foreach (Transform row in rows)
		{
			float top = float.MinValue, bottom = float.MaxValue;
			foreach (UIWidget w in row.GetComponentsInChildren<UIWidget>())
			{
				float hi = w.transform.localPosition.y + Mathf.Abs(w.transform.localScale.y) / 2f;
				float lo = hi - Mathf.Abs(w.transform.localScale.y);
				for (Transform t = w.transform.parent; t != null && t != transform; t = t.parent)
				{
					float a = t.localPosition.y + t.localScale.y * hi, b = t.localPosition.y + t.localScale.y * lo;
					hi = Mathf.Max(a, b);
					lo = Mathf.Min(a, b);
				}
				top = Mathf.Max(top, hi);
				bottom = Mathf.Min(bottom, lo);
			}
			if (top < bottom) continue;
			Vector3 p = row.localPosition;
			p.y += cursor - top;
			row.localPosition = p;
			cursor -= top - bottom;
		}
	}
}

public static class NGUITools
{
	/// <summary>The first T on the object itself or on one of its parents, nearest first.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}
