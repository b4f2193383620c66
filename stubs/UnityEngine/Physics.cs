// Stand-in for the Unity engine (not on these machines): vectors, 2D colliders and bodies, the camera
// and the physics queries that the game's scripts make. Nothing is simulated: bodies only keep what is
// set on them.
using System;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0, 0); }
		}

		public static Vector2 right {
			get { return new Vector2 (1, 0); }
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0, 1);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Bounds {
		public Vector3 size;
	}

	public struct LayerMask {
		private int value;

		public static implicit operator int (LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask (int value) {
			return new LayerMask { value = value };
		}
	}

	// Every sprite here is one unit square, drawn at the transform's position and scale.
	public class SpriteRenderer : Component {
		public Bounds bounds {
			get { return new Bounds { size = transform.localScale }; }
		}
	}

	public class Collider2D : Component {
		internal virtual Vector2 Extents () {
			return Vector2.zero;
		}

		// Distance from the collider's box to a point, 0 inside it.
		internal float Distance (Vector2 point) {
			Vector2 extents = Extents ();
			float dx = Math.Max (Math.Abs (point.x - transform.position.x) - extents.x, 0);
			float dy = Math.Max (Math.Abs (point.y - transform.position.y) - extents.y, 0);
			return (float) Math.Sqrt (dx * dx + dy * dy);
		}

		public bool IsTouching (Collider2D other) {
			Vector2 a = Extents (), b = other.Extents ();
			return Math.Abs (transform.position.x - other.transform.position.x) <= a.x + b.x
				&& Math.Abs (transform.position.y - other.transform.position.y) <= a.y + b.y;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);

		internal override Vector2 Extents () {
			return new Vector2 (size.x * transform.localScale.x / 2, size.y * transform.localScale.y / 2);
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		// The force added since the body was made: nothing here simulates a step that would use it.
		public Vector2 totalForce;

		public void AddForce (Vector2 force) {
			totalForce = new Vector2 (totalForce.x + force.x, totalForce.y + force.y);
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public class Collision2D {
		public GameObject gameObject { get; private set; }

		public Collision2D (GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}

	public static class Physics2D {
		// Only a zero direction is cast by the scripts: the hit is the active collider nearest the
		// camera whose box holds the point.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			return new RaycastHit2D {
				collider = Object.FindObjectsOfType<Collider2D> ().Where (c => c.Distance (origin) == 0)
					.OrderBy (c => c.transform.position.z).FirstOrDefault ()
			};
		}

		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask) {
			return Object.FindObjectsOfType<Collider2D> ()
				.FirstOrDefault (c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance (point) <= radius);
		}
	}

	// The screen is 800 by 480 pixels and shows 10 world units from bottom to top.
	public class Camera : Component {
		private const float Width = 800, Height = 480, UnitsHigh = 10;

		public static Camera main {
			get {
				GameObject camera = GameObject.FindGameObjectsWithTag ("MainCamera").FirstOrDefault ();
				return camera == null ? null : camera.GetComponent<Camera> ();
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			float unit = UnitsHigh / Height;
			return new Vector3 (transform.position.x + (position.x - Width / 2) * unit,
				transform.position.y + (position.y - Height / 2) * unit, transform.position.z + position.z);
		}
	}

	public class Animator : Component {
		public static int StringToHash (string name) {
			return name.GetHashCode ();
		}

		// Nothing is animated on this host.
		public void SetBool (int id, bool value) {
		}
	}
}
