/*
 * Builds the city at start and seeds keys once buildings have reported their story centers.
 * GenerateBuildings places numBuildings random prefabs plus one final zeusBuildingPrefab,
 * rejecting any spot whose placement bounds overlap earlier ones. It sets each instance's fields
 * right after Instantiate, so the building's Start uses them. Update keeps calling SeedItems until
 * it succeeds; that method turns every building's possibleItemLocations into world positions and
 * drops keys on them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingFactory : MonoBehaviour
{
    public int numBuildings = 20;
    public float levelRadius = 90.0f;

    public GameObject zeusBuildingPrefab;
    public GameObject zeusPortalPrefab;
    
    public GameObject[] buildingPrefabs;
    public GameObject[] keyPrefabs;

    public BuildingPrefabSet[] specialPrefabSets;

    public int[] keyCounts;

    public List<Building> buildings;

    /// <summary>
    /// Stays false until SeedItems finds locations, so Update retries every frame until then.
    /// </summary>
    public bool itemsSeeded = false;

    private void Start()
    {
        GenerateBuildings();
    }

    private void Update()
    {
        if (!itemsSeeded)
        {
            SeedItems();
        }
    }

    public void GenerateBuildings()
    {
        List<Bounds> buildingBounds = new List<Bounds>();
        buildings = new List<Building>();

        const int picturesPerTrip = 4;
        // Counts down from 4: buildings 1 to 4 get specialId 4, 3, 2, 1, and every later regular
        // building gets 0.
        int specialIndex = picturesPerTrip;

        // Runs numBuildings + 1 times; the extra, last pass is the Zeus building.
        for (int i = 0; i < numBuildings + 1; i++)
        {
            // First decide the building we will place
            GameObject prefab = i >= numBuildings ? zeusBuildingPrefab : buildingPrefabs.GetRandomElement();
            Building buildingComponent = prefab.GetComponent<Building>();

            if (buildingComponent == null)
            {
                Debug.LogWarning("Prefab '" + prefab.name + "' was in the list of building prefabs, but was not a building");
            }

            Vector3 maxSize = buildingComponent.GetMaxSize();

            // Lifts the bounds center by half the height so the box rests on the building's base
            // instead of straddling it.
            Vector3 centerOffset = new Vector3(0.0f, maxSize.y * 0.5f, 0.0f);
            Vector3 position = Vector3.zero;
            // decide where to place it, not overlapping with previous buildings
            if (i > 0)
            {
                bool validPosition = false;
                while (!validPosition)
                {
                    // Regular buildings sample a ground point within levelRadius, and the Zeus
                    // building always uses (0, -40, 0). With no retry cap, sampling continues
                    // until a free spot appears.
                    var pos = Random.insideUnitCircle * levelRadius;
                    position = i >= numBuildings ? new Vector3(0, -40, 0) : new Vector3(pos.x, 0, pos.y);
                    Bounds b = new Bounds(position + centerOffset, maxSize);

                    validPosition = true;
                    foreach (Bounds bound in buildingBounds)
                    {
                        if (bound.Intersects(b))
                        {
                            validPosition = false;
                            break;
                        }
                    }

                    if (validPosition)
                    {
                        buildingBounds.Add(b);
                    }
                }
            }
            else
            {
                // The first building sits at the origin unchecked; its bounds still block later
                // buildings.
                Bounds startingBounds = new Bounds(position + centerOffset, maxSize);
                buildingBounds.Add(startingBounds);
            }

            // Now create the building
            GameObject buildingObject = Instantiate(prefab, position, Quaternion.identity) as GameObject;

            Building building = buildingObject.GetComponent<Building>();

            // pass over the special rooms
            building.specialPrefabSets = specialPrefabSets;

            // Then we want to parameterize the building
            if (i > 0)
            {
                // First 4 buildings are friendly (for additional pictures)
                building.varyFloorSize = i < numBuildings;
                // varyFloorSize is on for regular buildings and off for the Zeus building, which
                // gets specialId 5.
                building.specialId = i >= numBuildings ? 5 : specialIndex;

                if (specialIndex > 0)
                {
                    specialIndex--;
                }
            }
            else
            {
                building.sizeInUnits.y = 7; // to make it easier to find player first time
            }
            buildings.Add(building);
        }
    }

    // Putting the items in after the maze is generated, so you never activate a key behind a breaking wall/until you've got pictures or something. On update, so navmesh is there.
    public void SeedItems()
    {
        // Pairs each building with each of its local locations and adds the building's position,
        // giving world positions.
        var itemLocations = buildings.SelectMany(building => building.possibleItemLocations, (building, location) => building.gameObject.transform.position + location).ToList();


        if (itemLocations.Count == 0)
        {
            // Nothing reported yet: return without setting itemsSeeded, so Update tries again next
            // frame.
            return;
        }

        for (int keyType = 0; keyType < keyCounts.Length; keyType++)
        {
            // Places keyCounts[k] copies of keyPrefabs[k], each on a location drawn from the pool
            // and raised one unit.
            for (int count = 0; count < keyCounts[keyType]; count++)
            {
                Vector3 keyPosition = itemLocations.GetRandomElementAndRemove();
                Vector3 adjustedKeyPosition = keyPosition + Vector3.up;
                Instantiate(keyPrefabs[keyType], adjustedKeyPosition, Quaternion.identity);
            }
        }

        itemsSeeded = true;
    }

    public void SpawnZeusKey()
    {
        // (0, -39, 0) is one unit above the Zeus building's base at (0, -40, 0), matching the
        // one-unit lift for seeded keys.
        Instantiate(keyPrefabs[5], new Vector3(0, -39, 0), Quaternion.identity);
        Instantiate(zeusPortalPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        Messenger.SetMessage("The way to the final key is now open. Retrieve it to claim your destiny as Zeus's Champion!");
    }
}
