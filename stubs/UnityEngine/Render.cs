// Stand-in for Unity's engine (UnityEngine): sprites, the sprite renderer and an orthographic camera.
// Nothing is drawn; sprites are blank and keep only their name and size.
namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width;
		public int height;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Bounds bounds { get; private set; }

		/// <summary>The size is the rectangle's pixels over pixelsPerUnit; the pivot is the centre.</summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Bounds b = new Bounds { size = new Vector3 (rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0) };
			return new Sprite { bounds = b };
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);
		public int sortingOrder;
	}

	/// <summary>Orthographic; the aspect comes from Screen.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			float w = h * Screen.width / Screen.height;
			return new Vector3 (c.x + (position.x / Screen.width * 2 - 1) * w, c.y + (position.y / Screen.height * 2 - 1) * h, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			float w = h * Screen.width / Screen.height;
			return new Vector3 (((position.x - c.x) / w + 1) * 0.5f * Screen.width, ((position.y - c.y) / h + 1) * 0.5f * Screen.height, position.z - c.z);
		}
	}
}
