// Stand-in for Unity's physics: Rigidbody, the colliders, Collision, raycast results, Physics and Physics2D.
// There is no physics world: bodies and colliders keep their fields, raycasts hit nothing (but the collider
// that the host puts under the mouse), and the host
// delivers OnTriggerEnter/OnCollisionEnter (with a Collision it builds) itself when a job needs them.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public bool useGravity = true;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
		// No simulation: a force has nothing to move.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { }
		/// <summary>Velocity of a point of the body: linear velocity plus the spin about the centre of mass.</summary>
		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>World-space box around the collider's shape.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>For the host: the collider under the mouse and the world point the mouse is at on it (no physics world finds them).</summary>
		public static Collider underMouse;
		public static Vector3 mousePoint;
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			if (underMouse != this) return false;
			hitInfo.point = mousePoint;
			hitInfo.collider = this;
			hitInfo.distance = Vector3.Distance(ray.origin, mousePoint);
			return true;
		}

		// The box around the given local points placed in the world by the transform.
		protected Bounds WorldBounds(Vector3[] points)
		{
			if (points.Length == 0) return new Bounds(transform.position, Vector3.zero);
			Vector3 lo = transform.TransformPoint(points[0]), hi = lo;
			foreach (Vector3 p in points)
			{
				Vector3 w = transform.TransformPoint(p);
				lo = new Vector3(Math.Min(lo.x, w.x), Math.Min(lo.y, w.y), Math.Min(lo.z, w.z));
				hi = new Vector3(Math.Max(hi.x, w.x), Math.Max(hi.y, w.y), Math.Max(hi.z, w.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		public override Bounds bounds
		{
			get
			{
				Vector3[] corners = new Vector3[8];
				for (int i = 0; i < 8; i++)
					corners[i] = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
				return WorldBounds(corners);
			}
		}
	}

	public class CapsuleCollider : Collider { }

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public override Bounds bounds { get { return sharedMesh != null ? WorldBounds(sharedMesh.vertices) : base.bounds; } }
	}

	public class Collider2D : Behaviour { }

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	/// <summary>What OnCollisionEnter/Stay/Exit receive; the host fills it in.</summary>
	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	/// <summary>No physics world: nothing is ever hit.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
	}

	/// <summary>No physics world: nothing is ever hit.</summary>
	public static class Physics2D
	{
		/// <summary>For the host: the 2D collider under the player's finger while a touch lasts (no physics world finds it).</summary>
		public static Collider2D underTouch;
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D { collider = underTouch }; }
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance) { return default(RaycastHit2D); }
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}
}
