using UnityEngine;

[ExecuteInEditMode]
public class TerrainRand : MonoBehaviour {
	// User definine variables for the script
	public GameObject prefab;
	public float randomRotationX;
	public float randomRotationY;
	public float randomRotationZ;
	/// <summary>
	/// Settings only; nothing here uses them.
	/// </summary>
	public int count = 1000;
}
