/*
 * Describes the XML shape that XmlSerializer maps a level file onto. A map root holds repeated
 * tileset and objectgroup elements, and each group holds object elements that carry gid, x and y.
 * Tilesets carry their first gid, name and tile size.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("map")]
public class XMLLevelReader
{
    [XmlElement("tileset")]
    public List<XMLTileset> tileset = new List<XMLTileset>();
    
    [XmlElement("objectgroup")]
    public List<XMLObjectGroup> xmlObjectGroup = new List<XMLObjectGroup>();
}

public class XMLObjectGroup{
    [XmlAttribute("name")]
    public string name;

    [XmlElement("object")]
    public List<XMLObject> xmlObject = new List<XMLObject>();
}

public class XMLObject{
    /// <summary>
    /// These attributes must parse as integers; a non-numeric value makes deserialization fail.
    /// </summary>
    [XmlAttribute("gid")]
    public int gid;

    [XmlAttribute("x")]
    public int x;
    
    [XmlAttribute("y")]
    public int y;
}

public class XMLTileset{

    [XmlAttribute("firstgid")]
    public int firstgid;
    
    [XmlAttribute("name")]
    public string name;
    
    [XmlAttribute("tilewidth")]
    public int tilewidth;

    [XmlAttribute("tileheight")]
    public int tileheight;
}
