/*
 * Plays the ending once the game is won. Start grants air, turns off player gravity, marks the
 * game won and destroys the shark. It also reparents every city element and the submarine under
 * this object, so moving it moves the whole city. Update advances a timer: water appears on the
 * first frame; from 15 to 55 seconds a splash spawns, the camera is fixed overhead, lighting
 * changes, and the city rises at 5 units per second while shaking. After 55 seconds the final
 * message shows once and the game is flagged over.
 */
using UnityEngine;
using System.Linq;

public class EpicEnd : MonoBehaviour {

    public GameObject waterPrefab;
    public GameObject splashPrefab;

    public Player player;

    public GameObject submarine;
    public CameraController cameraController;
    public BuildingFactory buildingFactory;

    public GameObject water;
    public Light dirLight;

    public float timer;

    public bool endMessageShown = false;

    public bool waterPrefabSpawned;
    public bool splashSpawned;

    private void Start()
    {
        player = Object.FindObjectOfType<Player>();
        player.AddAir(720);
        player.rigidbody.useGravity = false;
        player.gameIsWon = true;

        cameraController = Object.FindObjectOfType<CameraController>();

        // Yields null when no directional light exists, and Update later sets its color, so the
        // scene needs one.
        dirLight = Object.FindObjectsOfType<Light>().Where(i => i.type == LightType.Directional).FirstOrDefault();

        timer = 0;

        // Kill the shark
        Shark shark = Object.FindObjectOfType<Shark>();
        Object.Destroy(shark.gameObject);

        // Make buildings as children
        var buildingBits = GameObject.FindGameObjectsWithTag("CityElement");

        foreach (GameObject o in buildingBits)
        {
            // Reparenting lets the single transform change in Update lift every city element
            // together.
            o.transform.parent = transform;
        }

        submarine = GameObject.FindGameObjectWithTag("Submarine");
        submarine.transform.parent = transform;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        // Spawn our ocean
        if (!waterPrefabSpawned)
        {
            water = Instantiate(waterPrefab, new Vector3(0, 190, 0), Quaternion.identity) as GameObject;
            waterPrefabSpawned = true;
        }

        // For the first 15 seconds nothing changes beyond the water spawned above.
        if (timer < 15)
        {
        }
        else if (timer < 55)
        {
            if (!splashSpawned)
            {
                Instantiate(splashPrefab, new Vector3(0, 190, 0), Quaternion.Euler(270, 0, 0));
                splashSpawned = true;
            }

            // Disabled so its Follow does not override the fixed camera placed below.
            cameraController.enabled = false;

            Camera.main.transform.position = new Vector3(-40, 240, -40);
            Camera.main.transform.localRotation = Quaternion.Euler(30, 45, 0);
            Camera.main.farClipPlane = 200.0f;

            Camera.main.backgroundColor = new Color(0.2f, 1, 1);
            
            RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.25f);
            RenderSettings.fogDensity = 0.01f;
            
            dirLight.color = new Color(1, 1, 0.8f);
            dirLight.intensity = 0.8f;

            Vector3 jitter = Random.insideUnitSphere;

            water.transform.position = new Vector3(0, 190, 0) + jitter;
            // At timer 35 the city is at y = (35 - 15) * 5 = 100. The water gets the same jitter,
            // up to one unit from insideUnitSphere, so both shake together.
            transform.position = new Vector3(0, (timer - 15) * 5, 0) + jitter;
        }
        else if(!endMessageShown)
        {
            Messenger.SetMessage("Well, admittedly, your day started out pretty crappy, with your submarine breaking down and all of those gods yammering at you, but hey, you've raised the lost city of Atlantis! I think that counts as a pretty good day overall, don't you think? And wow, being able to fly! That is going to be pretty awesome! Yeah. Today was a great day! You just had to scratch beneath the surface of what you saw!");
            player.gameIsOver = true;
            endMessageShown = true;
        }
    }
}
