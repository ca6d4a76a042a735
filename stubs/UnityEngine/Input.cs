// A stand-in for the Unity engine, not Unity: input. The host says which keys are held,
// which keys drive which axis or button, and how far the mouse moved in this frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, A, D, E, P, Q, R, S, W, Z, Space, Escape }

	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		// Axis name: its negative key, then its positive key
		public static Dictionary<string, KeyCode[]> axes = new Dictionary<string, KeyCode[]>();
		public static Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>();
		// The axis that the mouse's up/down move drives, and that move
		public static string mouseYAxis;
		public static float mouseY;

		static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();

		internal static void NextFrame()
		{
			down = new HashSet<KeyCode>(held.Except(heldBefore));
			heldBefore = new HashSet<KeyCode>(held);
		}

		public static float GetAxis(string axisName)
		{
			if (axisName == mouseYAxis)
			{
				return mouseY;
			}
			KeyCode[] keys = axes[axisName];
			return (held.Contains(keys[1]) ? 1 : 0) - (held.Contains(keys[0]) ? 1 : 0);
		}

		public static bool GetButton(string buttonName) { return held.Contains(buttons[buttonName]); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		// Only in the first frame that the key is held
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}
}
