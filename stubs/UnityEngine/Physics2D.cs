// Stand-in for Unity's engine (UnityEngine): box colliders and the point test over them.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);
	}

	public static class Physics2D
	{
		/// <summary>The first enabled box collider, active in the hierarchy, that holds the point; else null.</summary>
		public static Collider2D OverlapPoint (Vector2 point)
		{
			foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D> ()) {
				Vector3 p = box.transform.position;
				if (box.enabled && System.Math.Abs (point.x - p.x) <= box.size.x * 0.5f && System.Math.Abs (point.y - p.y) <= box.size.y * 0.5f)
					return box;
			}
			return null;
		}
	}
}
