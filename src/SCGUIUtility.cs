using UnityEngine;

public static class SCGUIUtility
{
	// Draws the text in the skin's style of that name: a dark shadow first, then in GUI.color on top
	public static void ShadowLabel(Rect position, string text, string styleName)
	{
		GUIStyle style = GUI.skin.GetStyle(styleName);
		Color color = GUI.color;
		
		GUI.color = new Color(0, 0, 0, color.a * 0.75f);
		GUI.Label(new Rect(position.x + 2, position.y + 2, position.width, position.height), text, style);
		
		GUI.color = color;
		GUI.Label(position, text, style);
	}
}
