/*
 * Keeps a list of timed text messages and draws the unexpired ones stacked down the screen centre,
 * fading each one during its last second. A static reference to the scene's Messenger is found on
 * first use, so other scripts can post through SetMessage without holding a reference. Start
 * queues two opening messages, and Update counts each message's time down.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Messenger : MonoBehaviour
{
	public GUISkin skin;

	public class Message
	{
		public string message;
		public float remainTime;
	}
	
	static Messenger current;
	
	public List<Message> messages;
	
	public static void SetMessage (string message)
	{
		if (current == null)
		{
			// If the scene has no Messenger, the message is dropped without error.
			current = FindObjectOfType<Messenger>();
		}
		
		if (current != null)
		{
			current.AddMessage (message);
		}
	}
	
	public void AddMessage (string message, float remainTime)
	{
		Message newMessage = new Message();
		newMessage.message = message;
		newMessage.remainTime = remainTime;
		
		messages.Add (newMessage);
	}
	
	public void AddMessage (string message)
	{
		Message newMessage = new Message();
		newMessage.message = message;
		// The default display time, in seconds.
		newMessage.remainTime = 15;
		
		messages.Add (newMessage);
	}
	
	// Use this for initialization
	void Start()
	{
		messages = new List<Message> ();
		AddMessage ("One day, you are puttering around in your submarine somewhere beneath the surface of the Atlantic. All of a sudden, three stabilizer rings fall off. Now, everyone knows that a sub can't be piloted without stabilizer rings. You heroically bring the out-of-control sub to rest, on top of a... building?", 30);
		AddMessage ("WASD to move and turn. Q and E to strafe. Mouse controls looking up and down. Space swims upward, and Z swims downward. R activates special powers once obtained.", 60);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (messages == null)
		{
			messages = new List<Message>();
		}
		
		// Expired messages stay in the list; they simply stop counting down and stop drawing.
		foreach (Message message in messages)
		{
			if (message.remainTime > 0)
			{
				message.remainTime -= Time.deltaTime;
			}
		}
	}
	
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
		
		float offset = -400;
		foreach (Message message in messages)
		{
			if (message.remainTime > 0)
			{
				if (message.remainTime > 1f)
				{
					GUI.color = Color.white;
				}
				else
				{
					// Alpha equals the remaining time, so a message with 0.5 seconds left draws at
					// half opacity.
					GUI.color = new Color(1, 1, 1, message.remainTime);
				}
				SCGUIUtility.ShadowLabel(new Rect(-500, offset, 1000, 100), message.message, "DescriptionCenter");
				
				// Only visible messages advance the offset, so expired ones leave no gap.
				offset+=150;
			}
		}
		// The colour is reset so later GUI drawing is not left faded.
		GUI.color = Color.white;
	}
}
