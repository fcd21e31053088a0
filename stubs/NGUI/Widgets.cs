// Replacement for the NGUI toolkit's widgets, button, scroll bar and font: the state the game sets
// and reads; nothing is drawn. Own code written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UI2DSprite : UIWidget
{
}

public class UIButton : MonoBehaviour
{
	public string normalSprite = string.Empty;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField]
	private bool m_IsEnabled = true;

	public bool isEnabled
	{
		get { return m_IsEnabled; }
		set { m_IsEnabled = value; }
	}

	/// <summary>
	/// A click runs onClick while the button is enabled.
	/// </summary>
	public void OnClick()
	{
		if (m_IsEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	private float m_Value;

	/// <summary>
	/// onChange runs when the value changes.
	/// </summary>
	public float value
	{
		get { return m_Value; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (clamped != m_Value)
			{
				m_Value = clamped;
				EventDelegate.Execute(onChange);
			}
		}
	}
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
