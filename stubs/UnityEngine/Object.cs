// Stand-in for Unity's engine (UnityEngine): objects, components and the scene they live in.
// Only what the game's scripts and the player call; it draws nothing.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a GameObject can be copied in this stub, whereas Unity also takes a single
		/// component and copies it with its object.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object> ();
			GameObject copy = ((GameObject)original).Copy (null, map);
			copy.name += "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			// References to the original's own objects and components point to the clone's copies.
			foreach (Component c in map.Values.OfType<Component> ().ToList ())
				for (System.Type t = c.GetType (); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (c);
						if (v != null && map.TryGetValue (v, out object m))
							f.SetValue (c, m);
						else if (v is Object[] items && items.Any (i => i != null && map.ContainsKey (i))) {
							System.Array a = (System.Array)items.Clone ();
							for (int i = 0; i < a.Length; i++)
								if (items [i] != null && map.TryGetValue (items [i], out m))
									a.SetValue (m, i);
							f.SetValue (c, a);
						}
					}
			return copy;
		}

		/// <summary>
		/// Destroy in this stub takes only a GameObject and drops it and its children from the
		/// scene at once; Unity also destroys single components and waits until the end of the
		/// frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			go.Remove ();
		}

		/// <summary>The components of type T on objects active in the hierarchy.</summary>
		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return Loop.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Loop.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>Only objects active in the hierarchy are found.</summary>
		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Loop.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}

		internal GameObject Copy (Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			map [this] = g;
			map [transform] = g.transform;
			g.transform.Link (parent);
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.localRotation = transform.localRotation;
			foreach (Component c in components) {
				Component k = c.Copy ();
				k.gameObject = g;
				g.components.Add (k);
				map [c] = k;
			}
			foreach (Transform child in transform.children.ToList ())
				child.gameObject.Copy (g.transform, map);
			return g;
		}

		internal void Remove ()
		{
			Loop.objects.Remove (this);
			foreach (Transform child in transform.children)
				child.gameObject.Remove ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component Copy ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool isStarted;

		internal override Component Copy ()
		{
			MonoBehaviour b = (MonoBehaviour)base.Copy ();
			b.isStarted = false;
			return b;
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}
}
