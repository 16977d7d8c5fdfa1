// Stand-in for NGUI 3's widgets and layout (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, BetterList, UIPanel, UIRoot, UIGrid, UIStretch, UIAnchor, UIScrollView, UIDragScrollView): they hold their values.
using System.Collections.Generic;
using UnityEngine;

/// <summary>What widgets and panels share: their place among the UI's rectangles.</summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>The nearest widget or panel above this one (a blank node of a placeholder gets a blank widget, as asked-for components do).</summary>
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect[] r = t.GetComponents<UIRect>();
				if (r.Length > 0) return r[0];
				UIWidget w = t.GetComponent<UIWidget>();
				if (w != null) return w;
			}
			return null;
		}
	}
}

/// <summary>A drawn rectangle: colour, alpha and pixel size (centred on the object).</summary>
public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }

	/// <summary>Left, bottom, right, top of the drawn area in local units.</summary>
	public Vector4 drawingDimensions { get { return new Vector4(-width * 0.5f, -height * 0.5f, width * 0.5f, height * 0.5f); } }

	/// <summary>Nothing is drawn here, so sizes stay as set.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>A sprite sheet: the host lists its sprite names in <see cref="spriteNames"/>.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();

	/// <summary>A fresh list each call, so callers may remove from it.</summary>
	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (string s in spriteNames) list.Add(s);
		return list;
	}
}

public class BetterList<T>
{
	readonly List<T> items = new List<T>();
	public int size { get { return items.Count; } }
	public T this[int i] { get { return items[i]; } set { items[i] = value; } }
	public void Add(T item) { items.Add(item); }
	public bool Remove(T item) { return items.Remove(item); }
}

public static class UIDrawCall
{
	public enum Clipping { None, AlphaClip }
}

public class UIPanel : UIRect
{
	public float alpha = 1f;
	public UIDrawCall.Clipping clipping;
	/// <summary>Centre x, y and size z, w of the clipped area.</summary>
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight;
	public int maximumHeight;
}

/// <summary>Lays its active children out in cells, first cell at the origin, rows going down.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	/// <summary>Inspector values the host may set: fill a row (Horizontal) or a column (Vertical) first, with at most maxPerLine per line (0: no limit).</summary>
	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth;
	public float cellHeight;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			int along = maxPerLine > 0 ? i % maxPerLine : i, across = maxPerLine > 0 ? i / maxPerLine : 0;
			int col = arrangement == Arrangement.Horizontal ? along : across, row = arrangement == Arrangement.Horizontal ? across : along;
			t.localPosition = new Vector3(col * cellWidth, -row * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UIStretch : MonoBehaviour
{
	public Camera uiCamera;
	public GameObject container;
}

public class UIAnchor : MonoBehaviour { }

public class UIScrollView : MonoBehaviour
{
	/// <summary>Moves the scrolled content by <paramref name="relative"/> local units.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
