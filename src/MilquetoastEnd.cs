/*
 * Plays a scripted ending once it is spawned. A timer advances by deltaTime, and the elapsed
 * seconds select the current phase. Start tops up the player's air, turns off its gravity and
 * marks the game won, which hides most of the HUD. It also finds the submarine, camera controller
 * and directional light, and removes the shark. Update then moves the submarine and player through
 * the phases and spawns the water and splash effects once each, guarded by their flags. Near the
 * end it switches the camera and lighting to a fixed surface view, then posts a closing message
 * and ends the game.
 */
using UnityEngine;
using System.Linq;

public class MilquetoastEnd : MonoBehaviour
{
	public GameObject waterPrefab;
	public GameObject splashPrefab;
	public Player player;
	public GameObject submarine;
	public CameraController cameraController;
	public Light dirLight;
	public float timer;
	public bool endMessageShown;
	public bool waterPrefabSpawned;
	public bool splash1Spawned;
	public bool splash2Spawned;

	// Use this for initialization
	void Start()
	{
		player = FindObjectOfType<Player>();
		player.AddAir(720);
		player.rigidbody.useGravity = false;
		player.gameIsWon = true;
		submarine = GameObject.FindGameObjectWithTag ("Submarine");
		cameraController = FindObjectOfType<CameraController>();
		dirLight = GameObject.FindObjectsOfType<Light>().Where(i => i.type == LightType.Directional).FirstOrDefault();
		timer = 0;
		
		Shark shark = FindObjectOfType<Shark>();
		Destroy (shark.gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;
		
		if (!waterPrefabSpawned)
		{
			Instantiate (waterPrefab, new Vector3(-940, 460, 0), Quaternion.identity);
			waterPrefabSpawned = true;
		}	
		
		if (timer < 10)
		{
			// Wait for animation
		}
		else if (timer < 15)
		{
			submarine.particleSystem.enableEmission = true;
			player.transform.position = new Vector3(2.5f, 28, -3.5f);
			player.transform.localRotation = Quaternion.Euler (0, 290, 0);
			// Speed grows with the time since the 10-second mark. At timer 12 the submarine moves
			// by (-3, 1.4, 0) per second.
			submarine.transform.position += (timer-10) * new Vector3(-1.5f, 0.7f, 0) * Time.deltaTime;
			submarine.transform.localRotation = Quaternion.Lerp (submarine.transform.localRotation, Quaternion.Euler (0, 0, -20), Time.deltaTime * 0.2f);
		}
		else if (timer < 25)
		{
			submarine.transform.position += (timer-10) * new Vector3(-1.5f, 0.7f, 0) * Time.deltaTime;
			// The player eases toward a point 20 units to the side of the submarine, so it trails
			// the rising hull.
			player.transform.position = Vector3.Lerp(player.transform.position, submarine.transform.position + new Vector3(20, 0, -3.5f), Time.deltaTime * 3);
			player.transform.localRotation = Quaternion.Euler (-10, 290, 0);
		}
		else if (timer < 32)
		{
			submarine.transform.position += (timer-10) * new Vector3(-4.5f, 2.1f, 0) * Time.deltaTime;
			player.transform.position = Vector3.Lerp(player.transform.position, submarine.transform.position + new Vector3(20, 0, -3.5f), Time.deltaTime * 0.2f);
			player.transform.localRotation = Quaternion.Euler (-10, 290, 0);
			
			if (!splash1Spawned)
			{
				// The splash spawns once, on the first frame the submarine climbs above this
				// height.
				if (submarine.transform.position.y > 455.8f)
				{
					Instantiate (splashPrefab, submarine.transform.position + new Vector3(-5, 5, 0), Quaternion.Euler(270, 0, 45));
					splash1Spawned = true;
				}
			}
		}
		else if (timer < 36.8f)
		{
			submarine.particleSystem.enableEmission = false;
			submarine.transform.position += (timer-10) * new Vector3(-1.5f, 0.7f, 0) * Time.deltaTime;
			
			cameraController.enabled = false;
			// Ambient light, fog and the directional light are set to brighter values for the view
			// above the water.
			RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.25f);
			RenderSettings.fogDensity = 0.01f;
			dirLight.color = new Color(1, 1, 0.8f);
			dirLight.intensity = 0.8f;
			
			if (!splash1Spawned)
			{
				if (submarine.transform.position.y > 455.8f)
				{
					Instantiate (splashPrefab, submarine.transform.position + new Vector3(-5, 5, 0), splashPrefab.transform.localRotation);
					splash1Spawned = true;
				}
			}
			
			Camera.main.transform.position = new Vector3(-940, 490, -30);
			Camera.main.transform.localRotation = Quaternion.Euler(40, 0, 0);
		}
		else if (timer < 38)
		{
			// At timer 37 the velocity is (-2.5, 2, 0), and each further second subtracts (1.5,
			// 9.8, 0). By timer 38 it is (-4, -7.8, 0), so the submarine arcs down as if under
			// gravity and matches the steady -4 drift of the next phase.
			submarine.transform.position += (
				new Vector3(-2.5f, 2.0f, 0) - 
				(timer-37) * new Vector3(1.5f, 9.8f, 0)
					) * Time.deltaTime;
			submarine.transform.localRotation = Quaternion.Lerp (submarine.transform.localRotation, Quaternion.Euler (0, 0, 0), Time.deltaTime * 1f);
			
			if (!splash2Spawned)
			{
				Instantiate (splashPrefab, submarine.transform.position, splashPrefab.transform.localRotation);
				splash2Spawned = true;
			}
		}
		else if (timer < 40)
		{
			submarine.transform.position += new Vector3(-4, 0, 0) * Time.deltaTime;
			submarine.transform.localRotation = Quaternion.Lerp (submarine.transform.localRotation, Quaternion.Euler (0, 0, 0), Time.deltaTime * 3f);
		}
		else
		{
			// This flag limits the closing message and the game-over flag to a single time while
			// the timer keeps running.
			if (!endMessageShown)
			{
				Messenger.SetMessage("Well here you are. Safe. Happy. Comfortable. You go back to your boring life, always wondering what was up with that lost city, and regretting not seizing the moment and exploring more. For the rest of your days, you are haunted by the spectre of a missed destiny. The end.");
				player.gameIsOver = true;
				endMessageShown = true;
			}
		}
	}
}
