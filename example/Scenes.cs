// The scenes as the Unity scene files would hold them (there are none here), built in code:
// the Title and the Playfield, with blank placeholder art (named materials, textures, sounds
// and empty game objects), and the input settings that Unity keeps in the project's settings.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static readonly Vector3 start = new Vector3(2.5f, 28, -3.5f);

	/// <summary>
	/// Must run before the first LoadScene. At the end of the frame the engine looks the requested
	/// name up in SceneManager.scenes, and a name not registered here throws KeyNotFoundException
	/// there.
	/// </summary>
	public static void Register()
	{
		SceneManager.scenes["Title"] = BuildTitle;
		SceneManager.scenes["Playfield"] = BuildPlayfield;
		Screen.width = 1600;
		Screen.height = 1000;

		// Negative key first, positive second: A gives Horizontal -1, D gives 1, and both held
		// together give 0.
		Input.axes["Horizontal"] = new[] { KeyCode.A, KeyCode.D };
		Input.axes["Vertical"] = new[] { KeyCode.S, KeyCode.W };
		Input.axes["Strafe"] = new[] { KeyCode.Q, KeyCode.E };
		Input.axes["Elevate"] = new[] { KeyCode.Z, KeyCode.Space };
		Input.buttons["Ram"] = KeyCode.R;
		// GetAxis returns Input.mouseY for this name, so Mouse Y needs no entry in axes.
		Input.mouseYAxis = "Mouse Y";
	}

	static GUISkin Skin()
	{
		string[] styles = { "Title", "LabelLeft", "LabelRight", "LabelCenter", "DescriptionCenter" };
		return new GUISkin { name = "Skin", customStyles = styles.Select(s => new GUIStyle { name = s }).ToArray() };
	}

	/// <summary>
	/// Takes the object off the engine's live list, so it gets no Start, Update or trigger calls
	/// and no Find sees it until Instantiate copies it. Components added after the call still
	/// belong to it.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		Engine.MakePrefab(prefab);
		return prefab;
	}

	/// <summary>
	/// The center is in the object's own space, so a center of (0, 1, 0) on a box 2 high puts the
	/// box's bottom at the object's position.
	/// </summary>
	static void Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = isTrigger;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	// The welcome at index locks, then one message for each count of locks left
	static string[] UnlockMessages(string welcome, string opened, string done, int locks)
	{
		// Index k is the count of locks left. With locks 3, index 0 is done, 1 and 2 read opened
		// plus "1 left." and "2 left.", and 3 is the welcome. With locks 0 the single entry is the
		// welcome, because that case is tested first.
		return Enumerable.Range(0, locks + 1).Select(k => k == locks ? welcome : k == 0 ? done : opened + " " + k + " left.").ToArray();
	}

	static void BuildTitle()
	{
		// Tagged MainCamera and enabled, so Camera.main returns it; TitleGUI gets its OnGUI calls
		// from this same object.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		TitleGUI title = camera.AddComponent<TitleGUI>();
		title.skin = Skin();
		title.checkTexture = new Texture { name = "Check" };
		title.backdrop = new Texture2D { name = "Backdrop" };
	}

	static void BuildPlayfield()
	{
		Color water = new Color32(75, 181, 223, 255);
		RenderSettings.fogColor = water;
		RenderSettings.fogDensity = 0.04f;
		RenderSettings.ambientLight = new Color(0.2f, 0.3f, 0.4f);

		GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.AddComponent<Camera>().backgroundColor = water;
		CameraController cameraController = cameraObject.AddComponent<CameraController>();
		new GameObject("Directional Light").AddComponent<Light>().type = LightType.Directional;

		// The endings
		GameObject ocean = Prefab("Ocean");
		GameObject splash = Prefab("Splash");
		GameObject epicEnding = Prefab("Epic Ending");
		EpicEnd epicEnd = epicEnding.AddComponent<EpicEnd>();
		// Both endings point at the same Ocean and Splash prefabs, made once above.
		epicEnd.waterPrefab = ocean;
		epicEnd.splashPrefab = splash;
		GameObject milquetoastEnding = Prefab("Milquetoast Ending");
		MilquetoastEnd milquetoastEnd = milquetoastEnding.AddComponent<MilquetoastEnd>();
		milquetoastEnd.waterPrefab = ocean;
		milquetoastEnd.splashPrefab = splash;

		// The player, on the roof of the first building
		GameObject playerObject = new GameObject("Player");
		// The player starts inside the submarine's trigger box. The player's box spans y 28 to 30
		// and the submarine's spans 27.5 to 30.5, so the first physics step after the scene is
		// built sends OnTriggerEnter to both.
		playerObject.transform.position = start;
		Player player = playerObject.AddComponent<Player>();
		player.airTime = 300;
		GameObject insight = new GameObject("Insight Camera");
		insight.transform.parent = playerObject.transform;
		player.insightCamera = insight.AddComponent<Camera>();
		player.insightCamera.enabled = false;
		player.airLowSound = Clip("Air Low");
		player.sharkEatSound = Clip("Shark Eat");
		player.drownSound = Clip("Drown");
		player.swimSound = Clip("Swim");
		player.epicEnding = epicEnding;
		player.milquetoastEnding = milquetoastEnding;
		player.wallDestroyEffect = Prefab("Wall Destroy Effect");
		// Indices 0 to 21 count keys delivered, and index 22 is Zeus's key; 22 is the sum of the
		// first four keyCounts, 4 + 5 + 6 + 7.
		player.keyMessages = Enumerable.Range(0, 23).Select(i => i < 22 ? "You picked up a key. Keys delivered so far: " + i + " of 22." : "You picked up Zeus's key.").ToArray();
		player.subPartMessages = Enumerable.Range(1, 3).Select(i => "You picked up a stabilizer ring (" + i + " of 3). Bring it to the submarine.").ToArray();
		// With drag 2 at 1/30 s a frame, each physics step scales velocity by 1 / (1 + 2/30) =
		// 0.9375.
		playerObject.AddComponent<Rigidbody>().drag = 2;
		// The player is the only object here given a Rigidbody, and Physics pairs triggers only
		// with colliders on bodies, so this box is what sets off every trigger in the scene.
		Box(playerObject, new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);
		cameraController.player = player;

		GameObject managers = new GameObject("Managers");
		InputManager inputManager = managers.AddComponent<InputManager>();
		inputManager.player = player;
		inputManager.cameraController = cameraController;
		HUDGUI hud = managers.AddComponent<HUDGUI>();
		hud.player = player;
		hud.barTexture = new Texture { name = "Bar" };
		hud.skin = Skin();
		hud.keyIcons = Enumerable.Range(1, 6).Select(i => new Texture { name = "Key Icon " + i }).ToArray();
		hud.pauseIcon = new Texture { name = "Pause" };
		// Messenger draws with the HUD's skin object itself, so any change to that skin reaches
		// both.
		managers.AddComponent<Messenger>().skin = hud.skin;

		// The submarine, the game opens in it
		GameObject submarine = new GameObject("Submarine") { tag = "Submarine" };
		submarine.transform.position = start;
		submarine.AddComponent<ParticleSystem>().enableEmission = false;
		// This Prison takes key type 5, the type of the Key 5 prefab below, and its three locks
		// match keyCounts[4] and the three subPartMessages.
		Prison stabilizers = submarine.AddComponent<Prison>();
		stabilizers.keyType = 5;
		stabilizers.locks = 3;
		stabilizers.collectSound = Clip("Ring Fitted");
		stabilizers.unlockMessages = UnlockMessages("Your submarine lost its three stabilizer rings. Find them and bring them back.", "A stabilizer ring is fitted.", "All three stabilizer rings are fitted.", 3);
		Box(submarine, new Vector3(0, 1, 0), new Vector3(6, 3, 10), true);

		GameObject sharkObject = new GameObject("Shark");
		// The shark starts about 105 units from the player's start point, an offset of (-72.5,
		// -18, 73.5). At its default 2.5 units a second, it would need about 42 s to reach a
		// player who stayed put.
		sharkObject.transform.position = new Vector3(-70, 10, 70);
		sharkObject.AddComponent<Shark>().player = player;
		Box(sharkObject, Vector3.zero, new Vector3(3, 2, 3), true);

		// The city and what its buildings hold
		GameObject corner = Prefab("Corner");
		Box(corner, new Vector3(0, 2, 0), new Vector3(0.4f, 4, 0.4f), false);
		GameObject[] walls = { Prefab("Wall Plain"), Prefab("Wall Window") };
		foreach (GameObject wall in walls)
		{
			// Centered one unit along x, the wall box runs from its pivot to x = 2: two units
			// wide, 4 high and 0.2 thick.
			Box(wall, new Vector3(1, 2, 0), new Vector3(2, 4, 0.2f), false);
		}
		Material[] materials = { new Material { name = "Stone" }, new Material { name = "Marble" } };

		BuildingPrefabSet PrefabSet(GameObject holder, params GameObject[] specials)
		{
			BuildingPrefabSet set = holder.AddComponent<BuildingPrefabSet>();
			set.cornerPrefabs = new[] { corner };
			// One array serves floor, ceiling and roof, and one serves both wall lists, so editing
			// an element changes every use. specialPrefabs is an empty array when no specials are
			// passed.
			set.floorMaterials = set.ceilingMaterials = set.roofMaterials = materials;
			set.outerWallPatterns = new[] { "AB", "ABBA", "A" };
			set.outerWallPrefabs = set.innerWallPrefabs = walls;
			set.specialPrefabs = specials;
			return set;
		}

		GameObject BuildingPrefab(string name, Vector3 size)
		{
			GameObject prefab = Prefab(name);
			prefab.tag = "CityElement";
			Building building = prefab.AddComponent<Building>();
			building.sizeInUnits = size;
			building.prefabSet = PrefabSet(prefab);
			return prefab;
		}

		GameObject oracle = Prefab("Oracle");
		oracle.AddComponent<Oracle>().collectSound = Clip("Oracle");
		oracle.AddComponent<MeshRenderer>();
		oracle.AddComponent<ParticleSystem>();
		Box(oracle, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);

		GameObject city = new GameObject("City");
		BuildingFactory factory = city.AddComponent<BuildingFactory>();
		factory.numBuildings = 20;
		factory.levelRadius = 90;
		factory.keyCounts = new[] { 4, 5, 6, 7, 3 };
		// Six slots: 0 holds the oracle set, 1 to 4 hold the prison of that god, and 5 holds a set
		// with no specials.
		factory.specialPrefabSets = new BuildingPrefabSet[6];
		factory.specialPrefabSets[0] = PrefabSet(Prefab("Special Set 0"), oracle, null);
		for (int god = 1; god <= 4; god++)
		{
			GameObject prisonObject = Prefab("Prison " + god);
			Prison prison = prisonObject.AddComponent<Prison>();
			prison.keyType = god;
			// keyCounts[god - 1] gives god 1 four locks and god 4 seven. The welcome text repeats
			// the count, so god 3 reads "Bring 6 of its keys".
			prison.locks = factory.keyCounts[god - 1];
			prison.collectSound = Clip("Unlock");
			prison.unlockMessages = UnlockMessages("You found the prison of god " + god + ". Bring " + prison.locks + " of its keys to free it.", "A lock of prison " + god + " opens.", "God " + god + " is free and grants you a power.", prison.locks);
			prisonObject.AddComponent<PrisonRotator>();
			Box(prisonObject, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
			factory.specialPrefabSets[god] = PrefabSet(Prefab("Special Set " + god), prisonObject);
		}
		factory.specialPrefabSets[5] = PrefabSet(Prefab("Special Set 5"));
		factory.buildingPrefabs = new[] { BuildingPrefab("Building A", new Vector3(8, 5, 8)), BuildingPrefab("Building B", new Vector3(10, 8, 8)) };
		// Put at y -40, it stays below the first building
		factory.zeusBuildingPrefab = BuildingPrefab("Zeus Building", new Vector3(8, 3, 8));
		factory.zeusPortalPrefab = Prefab("Zeus Portal");
		// Index type - 1 holds key types 1 to 6: types 1 to 4 match the gods' prisons, 5 matches
		// the submarine, and 6 is the Zeus Key.
		factory.keyPrefabs = Enumerable.Range(1, 6).Select(type =>
		{
			GameObject keyObject = Prefab(type < 6 ? "Key " + type : "Zeus Key");
			Key key = keyObject.AddComponent<Key>();
			key.keyType = type;
			key.collectSound = Clip("Key");
			Box(keyObject, Vector3.zero, new Vector3(1, 1, 1), true);
			return keyObject;
		}).ToArray();
	}
}
