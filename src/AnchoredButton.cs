using UnityEngine;

/// <summary>
/// A button whose pixel rect is placed from an anchor given in fractions of the screen, so (1,1)
/// with a rect at (-210,-90) keeps it by the bottom right corner on any screen.
/// </summary>
[System.Serializable]
public class AnchoredButton
{
	public float anchorX;
	public float anchorY;
	public Rect rect;
	public string text;
	public GUIStyle style;
	
	public bool Draw()
	{
		return GUI.Button(new Rect(anchorX*Screen.width+rect.x, anchorY*Screen.height+rect.y, rect.width, rect.height), text, style);
	}
}
