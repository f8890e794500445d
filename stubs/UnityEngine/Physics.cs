// Stand-in for the Unity engine's physics, camera and navigation, not the engine: box colliders
// that raise OnTriggerEnter, ray and sphere queries, a camera that looks straight down, and agents
// that walk straight to their destination (there is no navmesh).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
	}

	/// <summary>
	/// An axis-aligned box of size centred on its object's position; rotation is ignored.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal Vector3 min => transform.position - size * 0.5f;
		internal Vector3 max => transform.position + size * 0.5f;
	}

	public class Rigidbody : Component
	{
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Rigidbody rigidbody;
	}

	public struct LayerMask
	{
		/// <summary>
		/// Stand-in only: the layer names the project sets, by layer number.
		/// </summary>
		public static readonly string[] layerNames = new string[32];

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(layerNames, layerName);
		}
	}

	public static class Physics
	{
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// The nearest collider on the ray.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			float nearest = float.MaxValue;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				float near = float.MinValue, far = float.MaxValue;
				int axis = 0;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float t1, t2;
					if (ray.direction[i] == 0)
					{
						bool inside = ray.origin[i] >= box.min[i] && ray.origin[i] <= box.max[i];
						t1 = inside ? float.MinValue : float.MaxValue;
						t2 = inside ? float.MaxValue : float.MinValue;
					}
					else
					{
						t1 = (box.min[i] - ray.origin[i]) / ray.direction[i];
						t2 = (box.max[i] - ray.origin[i]) / ray.direction[i];
						if (t1 > t2)
						{
							(t1, t2) = (t2, t1);
						}
					}
					if (t1 > near)
					{
						near = t1;
						axis = i;
					}
					far = Math.Min(far, t2);
				}
				float distance = Math.Max(near, 0);
				if (near <= far && far >= 0 && distance < nearest)
				{
					nearest = distance;
					float side = -Math.Sign(ray.direction[axis]);
					hitInfo.point = ray.origin + ray.direction * distance;
					hitInfo.normal = new Vector3(axis == 0 ? side : 0, axis == 1 ? side : 0, axis == 2 ? side : 0);
					hitInfo.rigidbody = box.GetComponent<Rigidbody>();
				}
			}
			return nearest < float.MaxValue;
		}

		/// <summary>
		/// Sweeps nothing: the colliders on the mask's layers that overlap the sphere at origin, as a
		/// cast over distance 0 gives.
		/// </summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				Vector3 closest = new Vector3(Math.Clamp(origin.x, box.min.x, box.max.x), Math.Clamp(origin.y, box.min.y, box.max.y), Math.Clamp(origin.z, box.min.z, box.max.z));
				if ((layerMask & (1 << box.gameObject.layer)) != 0 && (closest - origin).magnitude <= radius)
				{
					hits.Add(new RaycastHit { point = closest, normal = Vector3.up, rigidbody = box.GetComponent<Rigidbody>() });
				}
			}
			return hits.ToArray();
		}

		/// <summary>
		/// Each pair of boxes that starts to overlap, one of them with a Rigidbody, sends
		/// OnTriggerEnter(the other's collider) to both objects' scripts, once per overlap.
		/// </summary>
		internal static void Step()
		{
			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < boxes.Length; i++)
			{
				for (int j = i + 1; j < boxes.Length; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Overlap(a, b))
					{
						now.Add((a, b));
						if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
						{
							entered.Add((a, b));
						}
					}
				}
			}
			touching = now;
			foreach ((Collider a, Collider b) in entered)
			{
				Send(a.gameObject, b);
				Send(b.gameObject, a);
			}
		}

		private static bool Overlap(BoxCollider a, BoxCollider b)
		{
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(a.transform.position[i] - b.transform.position[i]) * 2 >= a.size[i] + b.size[i])
				{
					return false;
				}
			}
			return true;
		}

		private static void Send(GameObject to, Collider other)
		{
			foreach (MonoBehaviour script in to.components.FindAll(c => c is MonoBehaviour))
			{
				Engine.Send(script, "OnTriggerEnter", other);
			}
		}
	}

	/// <summary>
	/// Looks straight down from its position: the screen's height spans twice orthographicSize
	/// world units, and pixels map linearly to the ground, screen x to world x, screen y to world z.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 30;
		public int pixelWidth = 800, pixelHeight = 600;

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float scale = 2 * orthographicSize / pixelHeight;
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + (pos.x - pixelWidth / 2f) * scale, p.y, p.z + (pos.y - pixelHeight / 2f) * scale), new Vector3(0, -1, 0));
		}
	}

	/// <summary>
	/// Walks its object over the ground (x and z) straight toward the destination at speed.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 velocity { get; private set; }
		private Vector3? destination;
		private bool stopped;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		public void ResetPath()
		{
			destination = null;
			velocity = Vector3.zero;
		}

		public void Stop()
		{
			stopped = true;
			velocity = Vector3.zero;
		}

		public void Resume()
		{
			stopped = false;
		}

		private void Update()
		{
			velocity = Vector3.zero;
			if (destination != null && !stopped)
			{
				Vector3 p = transform.position;
				Vector3 toGo = new Vector3(destination.Value.x - p.x, 0, destination.Value.z - p.z);
				if (toGo.magnitude <= speed * Time.deltaTime)
				{
					transform.position = new Vector3(destination.Value.x, p.y, destination.Value.z);
					destination = null;
				}
				else
				{
					velocity = toGo * (speed / toGo.magnitude);
					transform.position = p + velocity * Time.deltaTime;
				}
			}
		}
	}
}
