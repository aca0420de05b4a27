using UnityEngine;

public class Label : MonoBehaviour
{
    public exSpriteFont font;

    public string Text
    {
        get { return Font.text; }
        set
        {
            Font.text = value;
            Font.Commit();
        }
    }

    exSpriteFont Font
    {
        get
        {
            if (font == null)
                font = GetComponent<exSpriteFont>();
            return font;
        }
    }
}
