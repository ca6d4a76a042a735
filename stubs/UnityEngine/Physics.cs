// A stand-in for the Unity engine, not Unity: rigid bodies, colliders and the physics step.
namespace UnityEngine
{
	public enum ForceMode { Acceleration }

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public float drag;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		internal static void Step(float deltaTime) { }
	}
}
