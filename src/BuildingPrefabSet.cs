/*
 * Holds the assets a Building draws from: corner and wall prefabs, surface materials, letter
 * patterns indexing outerWallPrefabs, and specials.
 */
using UnityEngine;

public class BuildingPrefabSet : MonoBehaviour
{
    public GameObject[] cornerPrefabs;

    public Material[] floorMaterials;
    public Material[] ceilingMaterials;
    public Material[] roofMaterials;

    public string[] outerWallPatterns;

    public GameObject[] outerWallPrefabs;
    public GameObject[] innerWallPrefabs;

    public GameObject[] specialPrefabs;
}
