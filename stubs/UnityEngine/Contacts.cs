// Stand-in for Unity 4's collision reports and the remaining effect components: the physics engine
// is not simulated; the host reports contacts (hit) and trigger entries (enter) between two objects.
using System.Linq;

namespace UnityEngine
{
	public partial struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public partial class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
	}

	public static partial class Host
	{
		/// <summary>The physics engine's report: a (hit) or trigger entry (enter) between a and b, sent to both.</summary>
		public static void Report(GameObject a, GameObject b, bool trigger)
		{
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				Collider otherCollider = other.GetComponentInChildren<Collider>() ?? other.GetComponent<Collider>();
				if (trigger) Send(self, "OnTriggerEnter", otherCollider);
				else
				{
					Rigidbody body = other.GetComponent<Rigidbody>();
					Vector3 at = (self.transform.position + other.transform.position) * 0.5f;
					Send(self, "OnCollisionEnter", new Collision
					{
						collider = otherCollider,
						relativeVelocity = body != null ? body.velocity : Vector3.zero,
						contacts = new[] { new ContactPoint { point = at, normal = (self.transform.position - other.transform.position).normalized, thisCollider = self.GetComponent<Collider>(), otherCollider = otherCollider } },
					});
				}
			}
		}
	}

	public partial class TrailRenderer : Renderer
	{
		public float time = 5f, startWidth = 1f, endWidth = 1f;
	}

	public partial class ParticleEmitter : Component
	{
		public bool emit = true;
		public float maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f;
		public int particleCount { get; private set; }
		public void Emit() { particleCount++; }
		public void Emit(int count) { particleCount += count; }
	}

	public partial class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}
}

namespace UnityEngine
{
	public partial class Rigidbody
	{
		public bool freezeRotation;
	}
}
