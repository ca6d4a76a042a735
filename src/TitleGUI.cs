/*
 * Draws the title screen with immediate-mode GUI, in the same centred 1000-unit-tall space as the
 * in-game HUD. It shows a backdrop, the title, an invert-mouse checkbox bound to Settings.current,
 * a Play button that loads the Playfield scene, and credit and version labels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleGUI : MonoBehaviour
{
	public GUISkin skin;
	public Texture checkTexture;
	public float splashTime;
	public Texture2D backdrop;

	void OnGUI()
	{
		// The GUI matrix scales the values from our coordinate system into the device coordinates.
		float guiScale = (float)Screen.height / 1000;
		GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2, Screen.height / 2, 0), Quaternion.identity, new Vector3(guiScale, guiScale, 1f));
		
		// Skin
		if (skin)
		{
			GUI.skin = skin;
		}
		else
		{
			Debug.Log ("GUI skin object missing.");
		}
		
		// Backdrop
		GUIStyle titleStyle = new GUIStyle();
		titleStyle.normal.background = backdrop;
		// 1777.8 is 1000 times 16/9, so the backdrop fills a 16:9 screen centred on the origin.
		GUI.Label (new Rect(-1777.8f / 2, -500, 1777.8f, 1000), string.Empty, titleStyle);
		
		// Title
		SCGUIUtility.ShadowLabel(new Rect(-500, -250, 1000, 120), "City Beneath the Surface", "Title");
		
		// Invert Mouse Checkbox
		Texture usedCheckTexture = Settings.current.invertMouse ? checkTexture : null;
		
		// The button shows the check texture only while inversion is on, so it acts as a checkbox;
		// InputManager reads the same setting.
		if (GUI.Button (new Rect(-300, 300, 50, 50), usedCheckTexture))
		{
			Settings.current.invertMouse = !Settings.current.invertMouse;
		}
		
		SCGUIUtility.ShadowLabel(new Rect(-240, 300, 540, 50), "Invert Mouse Up/Down", "LabelLeft"); 
		
		
		// Play
		if (GUI.Button(new Rect(-200, 70, 400, 200), "Play"))
		{
			SceneManager.LoadScene("Playfield");
		}
		
		// Copyright
		SCGUIUtility.ShadowLabel(new Rect(-775, 370, 750, 60), "(C) 2014 Bluewater Forge Studios", "LabelLeft");
		SCGUIUtility.ShadowLabel(new Rect(-775, 430, 750, 60), "All Rights Reserved", "LabelLeft");
		
		// Version
		SCGUIUtility.ShadowLabel(new Rect(475, 370, 300, 60), Version.versionString, "LabelRight");
		SCGUIUtility.ShadowLabel(new Rect(475, 430, 300, 60), Version.versionName, "LabelRight");
	}
}
