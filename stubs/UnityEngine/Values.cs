// Stand-in for Unity's engine (UnityEngine): the value types the scripts use.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's, these vectors have no arithmetic operators, so sums are written out field by
	/// field.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	/// <summary>Keeps the Euler angles it is given.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles { get; set; }

		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}
}
