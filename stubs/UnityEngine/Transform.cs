// Stand-in for Unity's engine (UnityEngine): the transform, with positions added up along the parents.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Transform pParent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3 (1, 1, 1);
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		/// <summary>
		/// World position here is only the sum of local positions up the parents; unlike Unity, the
		/// parents' rotation and scale are ignored.
		/// </summary>
		public Vector3 position {
			get {
				Vector3 p = localPosition;
				for (Transform t = pParent; t != null; t = t.pParent)
					p = new Vector3 (p.x + t.localPosition.x, p.y + t.localPosition.y, p.z + t.localPosition.z);
				return p;
			}
		}

		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent {
			get { return pParent; }
			set {
				Vector3 world = position;
				Vector3 origin = value == null ? new Vector3 (0, 0, 0) : value.position;
				Link (value);
				localPosition = new Vector3 (world.x - origin.x, world.y - origin.y, world.z - origin.z);
			}
		}

		internal void Link (Transform newParent)
		{
			if (pParent != null)
				pParent.children.Remove (this);
			pParent = newParent;
			if (pParent != null)
				pParent.children.Add (this);
		}

		public void Rotate (Vector3 eulers)
		{
			Vector3 e = localRotation.eulerAngles;
			localRotation = new Quaternion { eulerAngles = new Vector3 (e.x + eulers.x, e.y + eulers.y, e.z + eulers.z) };
		}
	}
}
