using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class Serializer
{
	/// <summary>
	/// Reads the text asset at path (under Resources, without its extension) as XML of type T.
	/// </summary>
	public static T DeserializeTextAsset<T> (string path)
	{
		TextAsset asset = (TextAsset)Resources.Load (path, typeof(TextAsset));
		XmlSerializer serializer = new XmlSerializer (typeof(T));
		using (StringReader reader = new StringReader (asset.text)) {
			return (T)serializer.Deserialize (reader);
		}
	}
}
