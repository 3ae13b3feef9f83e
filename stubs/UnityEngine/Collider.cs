// Stand-in for UnityEngine.Collider, BoxCollider, CapsuleCollider, Rigidbody and Light (Unity
// engine): settings kept as set; no physics or lighting runs.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class CapsuleCollider : Collider
	{
		public float height { get; set; } = 2f;
	}

	public class Rigidbody : Component
	{
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}
}
