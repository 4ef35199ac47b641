// Small replacement of NGUI's widgets, written for this game: they hold the values the game sets
// (text, sprite name, atlas, size, depth, alpha); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public int depth;
	public float alpha = 1f;

	public void MakePixelPerfect() { }

	public void SetDirty() { }
}

public class UILabel : UIWidget
{
	[SerializeField] private string m_Text = "";

	// As in NGUI, null is kept as an empty text.
	public string text
	{
		get { return m_Text; }
		set { m_Text = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour { }

// Runs its onClick list when its object gets the OnClick message.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}
