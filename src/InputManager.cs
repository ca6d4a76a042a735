/*
 * Polls input every frame and forwards it. Movement and strafe axes go to the player's
 * ApplyMovement, the ram button to UseRam, and vertical mouse motion to the camera controller.
 * Holding Escape returns to the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour {

	public Player player;
	public CameraController cameraController;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 movement = GetMovement();
		float strafe = Input.GetAxis ("Strafe");

		player.ApplyMovement(movement, strafe);
		
		ApplyCameraMovement();
		
		if (Input.GetButton ("Ram"))
		{
			player.UseRam ();
		}
		
		if (Input.GetKey(KeyCode.Escape))
		{
			SceneManager.LoadScene("Title");
		}
	}
	
	Vector3 GetMovement()
	{
		float horizontal = Input.GetAxis ("Horizontal");
		float vertical = Input.GetAxis ("Vertical");
		float elevate = Input.GetAxis ("Elevate");
		
		return new Vector3(horizontal, elevate, vertical);
	}
		
	void ApplyCameraMovement ()
	{
		// Mouse Y is negated unless the invert setting is on.
		cameraController.ApplyCameraMovement(Input.GetAxis ("Mouse Y") * (Settings.current.invertMouse ? 1 : -1));
	}
}
