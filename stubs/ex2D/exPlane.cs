// Stand-in for ex2D's exPlane, base of the ex2D sprites: keeps its size and colour; Commit applies the size to boundingRect.
using UnityEngine;

public class exPlane : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;
	public Rect boundingRect { get; protected set; }

	public virtual void Commit()
	{
		boundingRect = new Rect(-width * 0.5f, -height * 0.5f, width, height);
	}
}
