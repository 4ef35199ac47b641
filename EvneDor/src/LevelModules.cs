/*
 * Data types that XmlSerializer maps to and from level XML: a LevelModule or Map root holds
 * Segment elements, and each Segment holds Track elements. CompositeMap also builds these objects
 * directly from binary map data.
 */
using System.Xml.Serialization;

[System.Serializable]
[XmlRootAttribute("LevelModule")]
public class LevelModule {
    public LevelModule() {}
    [XmlArrayAttribute("Segments")]
    [XmlArrayItemAttribute("Segment", typeof(Segment))]
    public Segment[] segments { get; set; }
}

[System.Serializable]
[XmlRootAttribute("Segment")]
public class Segment {
    public Segment() {}
    [XmlElementAttribute("inUse")]
    public bool inUse { get; set; }
    [XmlElementAttribute("Darkness")]
    public bool Darkness { get; set; }
    [XmlElementAttribute("Type")]
    public string Type { get; set; }
    
    [XmlArrayAttribute("Tracks")]
    [XmlArrayItemAttribute("Track", typeof(Track))]
    public Track[] tracks { get; set; }
    /// <summary>
    /// Fields that CompositeMap sets while loading and stepping. Having no XmlIgnore, they are
    /// still written and read by XmlSerializer as elements named after the fields.
    /// </summary>
    public bool finalSegment;
    public bool door;
    public bool padding;
    public int index;
}

[System.Serializable]
[XmlRootAttribute("Track")]
public class Track
{
    public Track() { }
    [XmlElementAttribute("Type")]
    public string Type { get; set; }
    public bool dontSpawn;
}

[System.Serializable]
[XmlRootAttribute("Map")]
public class LevelModuleMap : LevelModule {
    [XmlElementAttribute("CompletionTime")]
    public int CompletionTime;
    [XmlElementAttribute("Width")]
    public int Width;
    [XmlElementAttribute("Height")]
    public int Height;
    [XmlElementAttribute("BeginX")]
    public int BeginX;
    [XmlElementAttribute("BeginY")]
    public int BeginY;
    [XmlElementAttribute("GoalX")]
    public int GoalX;
    [XmlElementAttribute("GoalY")]
    public int GoalY;
    /// <summary>
    /// Stored in an element named Export, not Header.
    /// </summary>
    [XmlElementAttribute("Export")]
    public string Header;
    [XmlElementAttribute("Name")]
    public string Name;
}
