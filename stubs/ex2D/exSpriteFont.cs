// Stand-in for ex2D's exSpriteFont: keeps text and colours; Commit sizes it from the text (one line, a fixed char width).
using UnityEngine;

public class exSpriteFont : exPlane
{
	const float CharWidth = 0.6f;
	const float LineHeight = 1f;

	public string text = string.Empty;
	public Color topColor = Color.white;
	public Color botColor = Color.white;

	public override void Commit()
	{
		width = (text == null ? 0 : text.Length) * CharWidth;
		height = LineHeight;
		base.Commit();
	}
}
