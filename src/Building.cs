/*
 * Procedurally builds a multi-story building under this object when it starts. Start picks a
 * footprint on a grid of 2-unit cells and, for each 4-unit story, calls GenerateStory, which lays
 * floor and ceiling meshes, four corner prefabs and mirrored outer-wall prefabs from that story's
 * BuildingPrefabSet. Stories can randomly shrink, and the strip cut off is roofed at the story
 * where it ends. One story, picked at random, is the special floor: it uses a set from
 * specialPrefabSets and may spawn a special prefab at its center, while every other story adds its
 * center to possibleItemLocations for BuildingFactory to place keys. Fields set right after
 * instantiation take effect because all generation waits for Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Building : MonoBehaviour
{
    /// <summary>
    /// Base set for every non-special story and for all roofs, including the roof above the special
    /// floor.
    /// </summary>
    public BuildingPrefabSet prefabSet;
    /// <summary>
    /// Indexed by specialId on the special floor; BuildingFactory assigns this array right after
    /// instantiation.
    /// </summary>
    public BuildingPrefabSet[] specialPrefabSets;

    public int specialId;

    /// <summary>
    /// Story index from 0 to sizeInUnits.y - 1, rerolled in Start, so any value set beforehand is
    /// replaced.
    /// </summary>
    public int specialFloor;
    /// <summary>
    /// When true, the footprint starts inset by a random margin and may shrink on later stories;
    /// when false the inset is a fixed one cell on every side.
    /// </summary>
    public bool varyFloorSize;

    /// <summary>
    /// Footprint in grid cells (x, z) and story count (y); GetPosition maps one cell to 2 world
    /// units and one story to 4.
    /// </summary>
    public Vector3 sizeInUnits;
    
    /// <summary>
    /// Story centers in building-local space; BuildingFactory adds the building's position before
    /// placing keys.
    /// </summary>
    public List<Vector3> possibleItemLocations;

    /// <summary>
    /// Extent used for placement bounds: 2 units per cell across, 3 units per story up. Example:
    /// size (20, 5, 16) gives (40, 15, 32).
    /// </summary>
    public Vector3 GetMaxSize()
    {
        return new Vector3(sizeInUnits.x * 2, sizeInUnits.y * 3, sizeInUnits.z * 2);
    }
    
    /// <summary>
    /// Random.Range(int, int) excludes its upper bound, so the special floor falls in 0..y-1, and a
    /// range with equal ends returns that value.
    /// </summary>
    private void Start()
    {
        // Just in case this was not initialized before
        possibleItemLocations = new List<Vector3>();

        // Set up the special floor
        specialFloor = Random.Range(0, (int)sizeInUnits.y);

        // Set up the building
        int minX = Random.Range(1, varyFloorSize ? ((int)sizeInUnits.x / 4) : 1);
        // With varyFloorSize, each side's inset is Random.Range(1, size / 4): for x = 20 that is
        // 1..4, so minX lies in 1..4 and maxX in 15..18. Without it, Random.Range(1, 1) returns 1,
        // giving minX 1 and maxX size.x - 2.
        int maxX = (int)sizeInUnits.x - 1 - Random.Range(1, varyFloorSize ? ((int)sizeInUnits.x / 4) : 1);
        int minZ = Random.Range(1, varyFloorSize ? ((int)sizeInUnits.z / 4) : 1);
        int maxZ = (int)sizeInUnits.z - 1 - Random.Range(1, varyFloorSize ? ((int)sizeInUnits.z / 4) : 1);

        // Stories are built bottom-up, each one on the footprint left by the trims made on the
        // stories below it.
        for (int i = 0; i < (int)sizeInUnits.y; i++)
        {
            GenerateStory(i, minX, maxX, minZ, maxZ);

            if (varyFloorSize)
            {
                // Maybe modify the size?
                int width = maxX - minX + 1;
                int depth = maxZ - minZ + 1;

                // Each side has a 6% chance per story of being trimmed, and the four checks run in
                // order, so later sides see the footprint already cut by earlier ones.
                if (width > 3 && Random.value < 0.06f)
                {
                    // Trim is 1..width-4, so at least 3 cells remain; width 10 draws a trim of
                    // 1..6, leaving 4..9 cells.
                    int trim = Random.Range(1, width - 3);

                    // X, minX side
                    GenerateRoof(i, minX, minX + trim - 1, minZ, maxZ);
                    // The strip just roofed belongs to this story; moving minX makes the next
                    // story narrower.
                    minX += trim;
                    // Width is reduced so the maxX-side check below sees what is left; the maxX
                    // trim needs no such update because width is not read again.
                    width -= trim;
                }

                if (width > 3 && Random.value < 0.06f)
                {
                    int trim = Random.Range(1, width - 3);

                    // X, maxX side
                    GenerateRoof(i, maxX - trim + 1, maxX, minZ, maxZ);
                    maxX -= trim;
                }

                if (depth > 3 && Random.value < 0.06f)
                {
                    int trim = Random.Range(1, depth - 3);

                    // Z, minZ side
                    GenerateRoof(i, minX, maxX, minZ, minZ + trim - 1);
                    minZ += trim;
                    // Depth is reduced for the same reason: the maxZ-side check reads the trimmed
                    // depth.
                    depth -= trim;
                }
                
                if (depth > 3 && Random.value < 0.06f)
                {
                    int trim = Random.Range(1, depth - 3);

                    // Z, maxZ side
                    GenerateRoof(i, minX, maxX, maxZ - trim + 1, maxZ);
                    maxZ -= trim;
                }
            }
        }
     
        // Generate the roof
        GenerateRoof((int)sizeInUnits.y - 1, minX, maxX, minZ, maxZ);
    }


    /// <summary>
    /// Builds one story on the inclusive cell ranges x1..x2 and z1..z2.
    /// </summary>
    private void GenerateStory(int floorNumber, int x1, int x2, int z1, int z2)
    {
        // The special floor draws from specialPrefabSets[specialId]; every other story uses
        // prefabSet.
        BuildingPrefabSet prefabSet = GetPrefabSet(floorNumber);

        GenerateFloorAndCeiling(prefabSet, floorNumber, x1, x2, z1, z2);
        GenerateCorners(prefabSet, floorNumber, x1, x2, z1, z2);

        // Outer walls
        GenerateOuterWallX(prefabSet, floorNumber, x1, z1, z2, 90, Vector3.forward * 2);
        // Each side pairs a yaw with an offset that GenerateWall adds to the cell position: x1
        // side 90° with +2 z, x2 side 270° with +2 x, z1 side 0° with none, z2 side 180° with +2
        // on both x and z.
        GenerateOuterWallX(prefabSet, floorNumber, x2, z1, z2, 270, Vector3.right * 2);
        GenerateOuterWallZ(prefabSet, floorNumber, z1, x1, x2, 0, Vector3.zero);
        GenerateOuterWallZ(prefabSet, floorNumber, z2, x1, x2, 180, new Vector3(2, 0, 2));
       
        // The special floor spawns its special prefab at the center and does not offer the center
        // as an item location, so keys are never seeded on it.
        if (IsSpecialFloor(floorNumber))
        {
            GenerateSpecial(prefabSet, floorNumber, x1, x2, z1, z2);
        }
        else
        {
            // Generate items on the floor
            Vector3 itemPosition = (GetPosition(floorNumber, x1, z1) + GetPosition(floorNumber, x2 + 1, z2 + 1)) * 0.5f;
            // GetPosition(x2 + 1, z2 + 1) is the far edge of the last cell, so the average is the
            // footprint's center. With size.x 20, x1 1 and x2 17, x runs from -18 to 16 and the
            // center is at -1.
            possibleItemLocations.Add(itemPosition);
        }
    }

    /// <summary>
    /// Splits a region with a probability of area percent, which is certain from area 100 up,
    /// choosing the axis with odds width : depth. A split needs more than 4 cells along that axis.
    /// The split value is Random.Range(0, size / 4) + size / 2 (width 12 gives 6..8), and recursion
    /// continues on each side of it.
    /// </summary>
    private void SubDivide(BuildingPrefabSet prefabSet, int floorNumber, int x1, int x2, int z1, int z2)
    {
        int width = x2 - x1;
        int depth = z2 - z1;
        int area = width * depth;
        
        // Increase the likelihood of subdividing for smaller areas
        if (Random.Range(0, 100) < area)
        {
            int sum = width + depth;

            // Decide which direction
            if (Random.Range(0, sum) < width)
            {
                if (width > 4)
                {
                    // Pick a position between a half and three-quarters in
                    int x = Random.Range(0, width / 4) + width / 2;

                    GenerateInnerWallX(prefabSet, floorNumber, x, z1, z2);
                    SubDivide(prefabSet, floorNumber, x1, x, z1, z2);
                    SubDivide(prefabSet, floorNumber, x, x2, z1, z2);
                }
            }
            else
            {
                if (depth > 4)
                {
                    // Pick a position between a half and three-quarters in
                    int z = Random.Range(0, depth / 4) + depth / 2;

                    GenerateInnerWallZ(prefabSet, floorNumber, z, x1, x2);
                    SubDivide(prefabSet, floorNumber, x1, x2, z1, z);
                    SubDivide(prefabSet, floorNumber, x1, x2, z, z2);
                }
            }
        }
    }

    /// <summary>
    /// One material each for floor and ceiling per story, so the whole story is uniform.
    /// </summary>
    private void GenerateFloorAndCeiling(BuildingPrefabSet prefabSet, int floorNumber, int x1, int x2, int z1, int z2)
    {
        // Pick floor + ceiling materials
        Material floorMaterial = prefabSet.floorMaterials.GetRandomElement();
        Material ceilingMaterial = prefabSet.ceilingMaterials.GetRandomElement();

        // Generate the floor & ceiling
        GenerateFloor(floorNumber, x1, x2, z1, z2, floorMaterial);
        GenerateCeiling(floorNumber, x1, x2, z1, z2, ceilingMaterial);
    }

    /// <summary>
    /// Draws from the building's own prefabSet field rather than the story's set.
    /// </summary>
    private void GenerateRoof(int floorNumber, int x1, int x2, int z1, int z2)
    {
        // Pick roof materials
        Material roofMaterial = prefabSet.roofMaterials.GetRandomElement();

        // Generate the roof
        GenerateRoof(floorNumber, x1, x2, z1, z2, roofMaterial);
    }

    /// <summary>
    /// All four corners of a story share one prefab, placed on the footprint's corner cells; the
    /// outer walls fill the cells between them.
    /// </summary>
    private void GenerateCorners(BuildingPrefabSet prefabSet, int floorNumber, int x1, int x2, int z1, int z2)
    {
        // Pick a corner prefab
        GameObject cornerPrefab = prefabSet.cornerPrefabs.GetRandomElement();
        
        // Generate 4 corners
        GenerateCorner(floorNumber, x1, z1, cornerPrefab);
        GenerateCorner(floorNumber, x2, z1, cornerPrefab);
        GenerateCorner(floorNumber, x1, z2, cornerPrefab);
        GenerateCorner(floorNumber, x2, z2, cornerPrefab);
    }

    private void GenerateSpecial(BuildingPrefabSet prefabSet, int floorNumber, int x1, int x2, int z1, int z2)
    {
        // Generate item
        Vector3 itemPosition = (GetPosition(floorNumber, x1, z1) + GetPosition(floorNumber, x2 + 1, z2 + 1)) * 0.5f;

        // Create the special if there is one
        if (prefabSet.specialPrefabs != null && prefabSet.specialPrefabs.Length > 0)
        {
            // A null entry is allowed and leaves the floor with no special.
            GameObject specialPrefab = prefabSet.specialPrefabs.GetRandomElement();
            
            // Sanity check, but also they can support an empty array to have nothing in a slot
            if (specialPrefab != null)
            {
                GameObject special = Instantiate(specialPrefab, itemPosition, Quaternion.identity) as GameObject;

                special.transform.parent = gameObject.transform;
                // itemPosition is building-local, so it is reapplied as localPosition after
                // parenting; the position passed to Instantiate is only the initial world
                // placement.
                special.transform.localPosition = itemPosition;
            }
        }
    }

    /// <summary>
    /// Builds an upward-facing quad over the footprint, 0.1 units above the story base. Triangles
    /// 0,3,2 and 2,1,0 wind clockwise seen from above, which Unity treats as the front face. UVs
    /// equal the size in world units, so the texture repeats once per unit. Vertices are set before
    /// triangles in the initializer because triangle indices are checked against the vertex count.
    /// </summary>
    private void GenerateFloor(int floorNumber, int x1, int x2, int z1, int z2, Material material)
    {
        Vector3 position = GetPosition(floorNumber, x1, z1);

        // Sizes are in world units: a 5-cell span gives 10.
        float width = (x2 - x1 + 1) * 2;
        float depth = (z2 - z1 + 1) * 2;

        // Draw the floor
        Mesh floorMesh = new Mesh
        {
            vertices = new []
            {
                new Vector3 { x = position.x        , y = position.y + 0.1f, z = position.z },
                new Vector3 { x = position.x + width, y = position.y + 0.1f, z = position.z },
                new Vector3 { x = position.x + width, y = position.y + 0.1f, z = position.z + depth },
                new Vector3 { x = position.x        , y = position.y + 0.1f, z = position.z + depth }
            },
            normals = new[]
            {
                Vector3.up, Vector3.up, Vector3.up, Vector3.up,
            },
            uv = new[]
            {
                Vector2.zero,               new Vector2(width, 0),
                new Vector2(width, depth),  new Vector2(0, depth),
            },
            triangles = new[]
            {
                0, 3, 2, 2, 1, 0
            }
        };

        floorMesh.RecalculateBounds();

        // Create the mesh
        CreateMeshGameObject(floorMesh, this.transform, material, "Story " + floorNumber + " Floor");
    }

    /// <summary>
    /// Same quad as the floor but at the top of the 4-unit story, facing up.
    /// </summary>
    private void GenerateRoof(int floorNumber, int x1, int x2, int z1, int z2, Material material)
    {
        Vector3 position = GetPosition(floorNumber, x1, z1);

        float width = (x2 - x1 + 1) * 2;
        float depth = (z2 - z1 + 1) * 2;
        
        // Draw the roof
        Mesh roofMesh = new Mesh
        {
            vertices = new[]
            {
                new Vector3 { x = position.x        , y = position.y + 4f , z = position.z },
                new Vector3 { x = position.x + width, y = position.y + 4f , z = position.z },
                new Vector3 { x = position.x + width, y = position.y + 4f , z = position.z + depth },
                new Vector3 { x = position.x        , y = position.y + 4f , z = position.z + depth }
            },
            normals = new[]
            {
                Vector3.up, Vector3.up, Vector3.up, Vector3.up,
            },
            uv = new[]
            {
                Vector2.zero,               new Vector2(width, 0),
                new Vector2(width, depth),  new Vector2(0, depth),
            },
            triangles = new[]
            {
                0, 3, 2, 2, 1, 0
            }
        };

        roofMesh.RecalculateBounds();

        // Create the mesh
        CreateMeshGameObject(roofMesh, this.transform, material, "Story " + floorNumber + " Roof");
    }

    /// <summary>
    /// Quad at 3.7 units, facing down: triangles 0,1,2 and 2,3,0 wind the opposite way, so the
    /// front face is seen from below. UVs are halved and repeat once per 2-unit cell; a 5-cell span
    /// gives UV 5 instead of 10.
    /// </summary>
    private void GenerateCeiling(int floorNumber, int x1, int x2, int z1, int z2, Material material)
    {
        Vector3 position = GetPosition(floorNumber, x1, z1);
        
        float width = (x2 - x1 + 1) * 2;
        float depth = (z2 - z1 + 1) * 2;

        // Draw the ceiling
        Mesh ceilingMesh = new Mesh
        {
            vertices = new[]
            {
                new Vector3 { x = position.x        , y = position.y + 3.7f, z = position.z },
                new Vector3 { x = position.x + width, y = position.y + 3.7f, z = position.z },
                new Vector3 { x = position.x + width, y = position.y + 3.7f, z = position.z + depth },
                new Vector3 { x = position.x        , y = position.y + 3.7f, z = position.z + depth }
            },
            normals = new[]
            {
                Vector3.down, Vector3.down, Vector3.down, Vector3.down,
            },
            uv = new[]
            {
                Vector2.zero,                       new Vector2(width * 0.5f, 0),
                new Vector2(width * 0.5f, depth * 0.5f), new Vector2(0, depth * 0.5f),
            },
            triangles = new[]
            {
                0, 1, 2, 2, 3, 0
            }
        };

        ceilingMesh.RecalculateBounds();

        // Create the mesh
        CreateMeshGameObject(ceilingMesh, this.transform, material, "Story " + floorNumber + " Ceiling");
    }

    /// <summary>
    /// Instantiated in world space, then parented with position set as localPosition, so the corner
    /// ends up building-relative with no rotation.
    /// </summary>
    private void GenerateCorner(int floorNumber, int x, int z, GameObject prefab)
    {
        // Calculate the cube's position
        Vector3 position = GetPosition(floorNumber, x, z);

        GameObject cube = Instantiate(prefab, position, Quaternion.identity) as GameObject;

        cube.transform.parent = gameObject.transform;
        cube.transform.localPosition = position;
    }

    private void GenerateWall(int floorNumber, int x, int z, float angle, Vector3 offset, GameObject prefab)
    {
        // Calculate the cube's position
        Vector3 position = GetPosition(floorNumber, x, z);

        GameObject wall = Instantiate(prefab, position, Quaternion.Euler(0, angle, 0)) as GameObject;

        wall.transform.parent = gameObject.transform;
        // World position is the building's position plus cell position and offset. This matches a
        // local placement only while the building is unrotated and unscaled, which is how
        // BuildingFactory creates it.
        wall.transform.position = gameObject.transform.position + position + offset;
    }

    /// <summary>
    /// Fills the cells between the corners (z1+1..z2-1) from both ends inward and places the same
    /// prefab at each mirrored pair, so the wall is symmetric. Each pattern letter picks
    /// outerWallPrefabs[letter - 'A'], so 'A' is index 0 and 'C' is 2; patterns must be non-empty.
    /// Example: z1 1 and z2 8 give the pairs (2,7), (3,6), (4,5); with z2 9 the last pass meets at
    /// 5 and places one wall.
    /// </summary>
    private void GenerateOuterWallX(BuildingPrefabSet prefabSet, int floorNumber, int x, int z1, int z2, float angle, Vector3 offset)
    {
        int z1Offset = z1 + 1;
        int z2Offset = z2 - 1;

        int i = 0;
        string pattern = prefabSet.outerWallPatterns.GetRandomElement();

        for (; z1Offset <= z2Offset; z1Offset++, z2Offset--)
        {
            char character = pattern[i];
            int index = character - 'A';

            // Get the prefab
            GameObject prefab = prefabSet.outerWallPrefabs[index];

            GenerateWall(floorNumber, x, z1Offset, angle, offset, prefab);

            // Sometimes the offset will mean we generate a wall in the same place
            if (z2Offset != z1Offset)
            {
                GenerateWall(floorNumber, x, z2Offset, angle, offset, prefab);
            }

            i++;

            // Sometimes skip
            if (Random.value < 0.01f)
            {
              // A 1% skip advances one extra letter; running past the end still resets to 0 below.
              i++;
            }

            // Roll back to beginning of pattern if we have deviated and the end (blank space)
            if (i >= pattern.Length)
            {
                i = 0;
            }
        }
    }

    /// <summary>
    /// Same walk as GenerateOuterWallX, along x at a fixed z.
    /// </summary>
    private void GenerateOuterWallZ(BuildingPrefabSet prefabSet, int floorNumber, int z, int x1, int x2, float angle, Vector3 offset)
    {
        int x1Offset = x1 + 1;
        int x2Offset = x2 - 1;

        int i = 0;
        string pattern = prefabSet.outerWallPatterns.GetRandomElement();

        for (; x1Offset <= x2Offset; x1Offset++, x2Offset--)
        {
            char character = pattern[i];
            int index = character - 'A';

            // Get the prefab
            GameObject prefab = prefabSet.outerWallPrefabs[index];

            GenerateWall(floorNumber, x1Offset, z, angle, offset, prefab);

            // Sometimes the offset will mean we generate a wall in the same place
            if (x2Offset != x1Offset)
            {
                GenerateWall(floorNumber, x2Offset, z, angle, offset, prefab);
            }

            i++;

            // Sometimes skip
            if (Random.value < 0.01f)
            {
                i++;
            }

            // Roll back to beginning of pattern if we have deviated and the end (blank space)
            if (i >= pattern.Length)
            {
                i = 0;
            }
        }
    }


    private void GenerateInnerWallX(BuildingPrefabSet prefabSet, int floorNumber, int x, int z1, int z2)
    {

    }

    private void GenerateInnerWallZ(BuildingPrefabSet prefabSet, int floorNumber, int z, int x1, int x2)
    {

    }

    private bool IsSpecialFloor(int floor)
    {
        return specialFloor == floor;
    }

    /// <summary>
    /// Example with size.x 20: cell 0 maps to -20, cell 10 to 0 and cell 20 to 20; story 2 maps to
    /// y 8.
    /// </summary>
    private Vector3 GetPosition(int floorNumber, int x, int z)
    {
        // Story is 4 units high, center is at the center of the building
        return new Vector3(x * 2 - sizeInUnits.x, floorNumber * 4, z * 2 - sizeInUnits.z);
    }

    private BuildingPrefabSet GetPrefabSet(int floorNumber)
    {
        // specialId must index specialPrefabSets; BuildingFactory sets the array and, for every
        // building after its first, the id.
        return IsSpecialFloor(floorNumber) ? specialPrefabSets[specialId] : prefabSet;
    }

    /// <summary>
    /// HideFlags.DontSave keeps the generated object out of saved scenes. It is moved to the
    /// building's position before parenting so the building-local vertices line up, and the same
    /// mesh feeds both renderer and collider.
    /// </summary>
    private GameObject CreateMeshGameObject(Mesh mesh, Transform transform, Material material, string name)
    {
        GameObject go = new GameObject(name)
        {
            hideFlags = HideFlags.DontSave
        };

        MeshFilter mf = go.AddComponent<MeshFilter>();
        MeshRenderer mr = go.AddComponent<MeshRenderer>();
        MeshCollider mc = go.AddComponent<MeshCollider>();

        go.transform.position = gameObject.transform.position;
        go.transform.parent = gameObject.transform;
        go.layer = gameObject.layer;

        mr.material = material;
        mf.mesh = mesh;
        mc.sharedMesh = mesh;

        return go;
    }
}
