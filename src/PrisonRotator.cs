using UnityEngine;

public class PrisonRotator : MonoBehaviour
{
	public Vector3 angularVelocity;
	
	// Use this for initialization
	void Start()
	{
		// Random axis with a speed up to 50 degrees per second, fixed for the object's lifetime.
		angularVelocity = Random.insideUnitSphere * 50;
	}
	
	// Update is called once per frame
	void Update()
	{
		transform.localRotation = transform.localRotation * Quaternion.Euler(angularVelocity * Time.deltaTime);
	}
}
