/*
 * Draws the in-game heads-up display with Unity's immediate-mode GUI: an oxygen bar and timer,
 * game over and win screens with their buttons, a pause button, and a list of known keys with
 * counts. It reads the assigned player's state on every GUI pass and looks up the five prisons
 * once, on the first OnGUI call. Pausing sets Time.timeScale to 0, which makes Time.deltaTime zero
 * for the rest of the scene. The P key in Update and the on-screen button in OnGUI toggle the same
 * flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class HUDGUI : MonoBehaviour
{
	public Player player;
	public Texture barTexture;
	public GUISkin skin;
	public Texture[] keyIcons;
	public Texture pauseIcon;
	
	/// <summary>
	/// Slot i holds the prison whose keyType is i + 1, so slots 0 to 4 match key types 1 to 5.
	/// </summary>
	Prison[] prisons;

	public bool isPaused;
	
	// Use this for initialization
	void Start()
	{
		// Not paused, also when the last city was left paused
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.P))
		{
			isPaused = !isPaused;
			
			if (isPaused)
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = 1;
			}
		}
	}
	
	void OnGUI()
	{
		if (prisons == null)
		{
			prisons = new Prison[5];
			
			for (int i = 0; i < 5; i++)
			{
				prisons[i] = GameObject.FindObjectsOfType<Prison>()
					.Where(j => j.keyType == (i + 1))
						.FirstOrDefault();
			}
		}
		
		// The GUI matrix scales the values from our coordinate system into the device coordinates.
		float guiScale = (float)Screen.height / 1000;
		GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2, Screen.height / 2, 0), Quaternion.identity, new Vector3(guiScale, guiScale, 1f));
	
		// This is the bottom-left corner of the centred space, which is 1000 units tall. On a
		// 1920x1080 screen, x is -1920/1080*500, about -889, and y 500 is the bottom edge.
		Vector2 point = new Vector2(
			-Screen.width / (float)Screen.height * 500,
			500
		);
		
		// Skin
		if (skin)
		{
			GUI.skin = skin;
		}
		else
		{
			Debug.Log ("GUI skin object missing.");
		}
		
		// Air
		if (!player.gameIsWon)
		{
			// 720 is the air cap set by Player.AddAir. With 360 seconds left the ratio is 0.5,
			// giving a yellow part 500 wide from -500 and a grey remainder from 0 to 500.
			float airRatio = player.airTime / 720;
			GUI.color = Color.yellow;
			GUI.DrawTexture (new Rect(-500, 400, 1000 * airRatio, 25), barTexture);
			GUI.color = Color.grey;
			GUI.DrawTexture (new Rect(-500 + 1000 * airRatio, 400, 1000 - 1000 * airRatio, 25), barTexture);
			GUI.color = Color.white;
			SCGUIUtility.ShadowLabel(new Rect(300, 430, 200, 50), FormatTime(player.airTime), "LabelRight"); 
			SCGUIUtility.ShadowLabel(new Rect(-500, 430, 200, 50), "Oxygen", "LabelLeft"); 
		}
		
		// Message
		if (player.gameIsOver && !player.gameIsWon)
		{
			SCGUIUtility.ShadowLabel(new Rect (-300, -100, 600, 100), "Game Over", "Title");
			if (GUI.Button (new Rect(-200, 100, 400, 200), "Respawn?"))
			{
				player.Respawn ();
			}
		}
		
		if (player.gameIsOver && player.gameIsWon)
		{
			SCGUIUtility.ShadowLabel(new Rect (-300, -100, 600, 100), "You Win", "Title");
			if (GUI.Button (new Rect(-200, 100, 400, 200), "Menu"))
			{
				SceneManager.LoadScene ("Title");
			}
		}
		
		if (isPaused)
		{
			SCGUIUtility.ShadowLabel(new Rect (-300, -100, 600, 100), "Paused", "Title");
		}
		
		if (!player.gameIsOver && !player.gameIsWon)
		{
			if (GUI.Button (new Rect (point.x, point.y - 75, 75, 75), pauseIcon))
			{
				isPaused = !isPaused;
				
				if (isPaused)
				{
					Time.timeScale = 0;
				}
				else
				{
					Time.timeScale = 1;
				}
			}
		}
		
		if (!player.gameIsWon)
		{
			// Inventory
			float offset = -400;
			// Index 5 is an extra slot that appears only after 22 deliveries. Only known rows
			// advance the offset, so rows stack downward 50 units at a time from -400 with no
			// gaps.
			for (int i = 0; i < 6; i++)
			{
				if (IsKeyKnown(i))
				{
					GUI.DrawTexture(new Rect(-600, offset, 50, 50), keyIcons[i]);
					if (i < 5)
					{
						SCGUIUtility.ShadowLabel(new Rect(-550, offset, 50 , 50), prisons[i].locks.ToString(), "LabelCenter");
					}
					else
					{
						// The count is 23 minus deliveries, so it reads 1 when this slot first
						// appears at 22.
						SCGUIUtility.ShadowLabel(new Rect(-550, offset, 50 , 50), (23-player.keysDelivered).ToString(), "LabelCenter");
					}
					
					offset += 50;
				}
			}
			
			if (player.currentKey > 0)
			{
				SCGUIUtility.ShadowLabel(new Rect(500, -450, 50 , 50), "Holding: ", "LabelRight");
				// currentKey 0 means empty hands and key types start at 1, hence the minus one.
				GUI.DrawTexture(new Rect(550, -450, 50, 50), keyIcons[player.currentKey-1]);
			}
		}
	}
	
	bool IsKeyKnown(int index)
	{
		if (index < 5)
		{
			return prisons[index].wasWelcomed;
		}
		else
		{
			return player.keysDelivered >= 22;
		}
	}
	
	string FormatTime(float time)
	{
    	// The time is truncated to whole seconds and shown as minutes:seconds, so 125.7 becomes
    	// 02:05.
    	var t = new System.TimeSpan(0, 0, 0, (int)time);
    	return string.Format("{0:00}:{1:00}", (int)t.TotalMinutes, t.Seconds);
	}
}
