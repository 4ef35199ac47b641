/*
 * Builds a grid of Segment cells from a binary map resource and then walks it one cell per call.
 * LoadMap decodes the header and a run-length cell list into the row-major p_segments array. It
 * also sets the start position and heading, builds a shared padding segment and sets the GameCore
 * terrain. nextSegment then hands out padding, then the start cell, then steps along
 * p_miderelDirection, which ChooseDirection turns. The turn queries compare that heading with the
 * in-use neighbours found by GetAllDirections. All position state is the hugox/hugoy pair, read
 * and written through miderelIndex.
 */
using System.IO;
using UnityEngine;

public class CompositeMap : CompositeLevel {
    public CompositeMap()
        {}
    public int segmentsLength {
        get {
            if(p_segments==null)
                return 0;
            return p_segments.Length;
        }
    }

    /// <summary>
    /// Returns null for any index outside 0..length-1 and for slots LoadMap left unused, so
    /// off-grid and empty cells look alike. Only the flat range is checked: one past a row's end is
    /// the first cell of the next row.
    /// </summary>
    public Segment GetSegment(int lIndex) {
        if(p_segments==null)
            return null;
        if(lIndex<0)
            return null;
        if(lIndex>=p_segments.Length)
            return null;
        return p_segments[lIndex];
    }
    
    /// <summary>
    /// Row-major grid: cell (x, y) sits at y*p_width+x, and slots for unused cells stay null.
    /// </summary>
    private Segment[] p_segments;
    /// <summary>
    /// One shared instance handed out by nextSegment; each padding read returns the same object, so
    /// its index changes under anyone still holding it.
    /// </summary>
    private Segment p_paddingSegment;
    private int p_width;
    private int p_height;
    private string p_name;
    private int p_goalx;
    private int p_goaly;
    private float p_completionTime;
    private DPoint.Direction p_miderelDirection;
    private int p_hugox;
    private int p_hugoy;
    private bool p_firstSegment;

    public int width { get { return p_width; } }
    public int height { get { return p_height; } }
    public string name { get { return p_name; } }
    public float completionTime { get { return p_completionTime; } }
    public DPoint.Direction currentDirection { get { return p_miderelDirection; } set { p_miderelDirection=value; } }
    public int hugox { get { return p_hugox; } }
    public int hugoy { get { return p_hugoy; } }
    /// <summary>
    /// Any Type name not in these pairs falls to Cave. Needs an in-use current cell, since a null
    /// one throws on .Type.
    /// </summary>
    public GameSession.Terrain currentTerrain {
        get {
            switch(p_miderelSegment.Type)
            {
            case "CAVE":
            case "CAVE2":
            default: return GameSession.Terrain.Cave;
            case "CAVE3":
            case "CAVE4": return GameSession.Terrain.Lava;
            case "CAVE5":
            case "CAVE6": return GameSession.Terrain.Stone;
            case "CAVE7":
            case "CAVE8": return GameSession.Terrain.Ice;
            }
        }
    }

    /// <summary>
    /// Flat index of the position. The setter splits it back: width 5 and value 12 give hugox 2,
    /// hugoy 2. p_width must be nonzero, so LoadMap has to run first.
    /// </summary>
    public int miderelIndex {
        get { return hugoy*p_width+hugox; }
        set { p_hugox=value%p_width; p_hugoy=value/p_width; }
    }

    /// <summary>
    /// Expected layout: a BinaryReader length-prefixed name, six bytes (width, height, start x,
    /// start y, goal x, goal y), a float completion time, then cell records in row-major order.
    /// Throws when no TextAsset is found at the path.
    /// </summary>
    public void LoadMap(string lFilePath)
    {
        TextAsset lMapFile = Resources.Load(lFilePath) as TextAsset;
        if(lMapFile==null)
            throw new System.Exception("[CompositeMap] Could not find map source binary file:\n" + lFilePath);
        Stream lStream = new MemoryStream(lMapFile.bytes);
        BinaryReader lMap = new BinaryReader(lStream);
        string lName = lMap.ReadString();
        byte lWidth = lMap.ReadByte();
        byte lHeight = lMap.ReadByte();
        byte lBeginX = lMap.ReadByte();
        byte lBeginY = lMap.ReadByte();
        byte lGoalX = lMap.ReadByte();
        byte lGoalY = lMap.ReadByte();
        float lCompletionTime = lMap.ReadSingle();
        int lCount = lWidth*lHeight;
        p_segments=new Segment[lCount];

        int lSkip=0;
        RMRType.Cave lCave=RMRType.Cave.CAVE;

        for(int i=0; i<lCount; ++i) {
            if(lSkip>0)
                lSkip--;
            else {
                // Flag byte: 0x80 marks the cell in use, 0x40 darkness, and the low six bits the
                // cave type. For example 0xC5 gives in use, dark, cave value 5.
                byte lFlags=lMap.ReadByte();
                bool lInUse=!((lFlags&0x80)==0);
                bool lDarkness=!((lFlags&0x40)==0);
                lCave=(RMRType.Cave)(lFlags&0x3F);
                // In-use cells carry three track bytes whose enum names become the Type strings.
                // An unused cell is instead followed by a run byte n covering itself and n-1 later
                // cells, which read no bytes. For example n=3 leaves this slot and the next two
                // null.
                if(lInUse) {
                    RMRType.Track lTrack0=(RMRType.Track)lMap.ReadByte();
                    RMRType.Track lTrack1=(RMRType.Track)lMap.ReadByte();
                    RMRType.Track lTrack2=(RMRType.Track)lMap.ReadByte();

                    p_segments[i]=new Segment();
                    p_segments[i].door=false;
                    p_segments[i].finalSegment=false;
                    p_segments[i].index=i;
                    p_segments[i].padding=false;
                    p_segments[i].Darkness=lDarkness;
                    p_segments[i].inUse=lInUse;
                    p_segments[i].Type=lCave.ToString();
                    p_segments[i].tracks=new Track[3];
                    p_segments[i].tracks[0]=new Track();
                    p_segments[i].tracks[0].dontSpawn=false;
                    p_segments[i].tracks[0].Type=lTrack0.ToString();
                    p_segments[i].tracks[1]=new Track();
                    p_segments[i].tracks[1].dontSpawn=false;
                    p_segments[i].tracks[1].Type=lTrack1.ToString();
                    p_segments[i].tracks[2]=new Track();
                    p_segments[i].tracks[2].dontSpawn=false;
                    p_segments[i].tracks[2].Type=lTrack2.ToString();
                }
                else
                    lSkip=lMap.ReadByte()-1;
            }
        }

        p_firstSegment=true;
        p_paddingSegment=new Segment();
        
        p_width=lWidth;
        p_height=lHeight;
        p_name=lName;
        p_goalx=lGoalX;
        p_goaly=lGoalY;
        p_completionTime=lCompletionTime;
        p_miderelDirection=DPoint.Direction.UP;
        // The start coordinates must be stored before the padding segment copies
        // p_miderelSegment.Type below, because that reads the cell at this position. A null start
        // cell throws there.
        p_hugox=lBeginX;
        p_hugoy=lBeginY;

        p_paddingSegment.door=false;
        p_paddingSegment.finalSegment=false;
        p_paddingSegment.index=0;
        p_paddingSegment.padding=true;
        p_paddingSegment.Darkness=false;
        p_paddingSegment.inUse=true;
        p_paddingSegment.Type=p_miderelSegment.Type;
        p_paddingSegment.tracks=new Track[3];
        for(int i=0; i<p_paddingSegment.tracks.Length; ++i) {
            p_paddingSegment.tracks[i]=new Track();
            p_paddingSegment.tracks[i].Type="EMPTY";
        }
        // Same name-to-terrain pairs as currentTerrain, applied once for the start cell's type.
        switch(p_paddingSegment.Type) {
        case "CAVE7":
        case "CAVE8":
            SingletonMonoBehaviour<GameCore>.Instance.SetTerrain(GameSession.Terrain.Ice);
            break;
        case "CAVE3":
        case "CAVE4":
            SingletonMonoBehaviour<GameCore>.Instance.SetTerrain(GameSession.Terrain.Lava);
            break;
        case "CAVE5":
        case "CAVE6":
            SingletonMonoBehaviour<GameCore>.Instance.SetTerrain(GameSession.Terrain.Stone);
            break;
        default:
            SingletonMonoBehaviour<GameCore>.Instance.SetTerrain(GameSession.Terrain.Cave);
            break;
        }
    }

    /// <summary>
    /// No checks: lIndex must name an in-use cell and lTrack must be 0..2, or the access throws.
    /// </summary>
    public void SetTrackDontSpawn(int lIndex, int lTrack, bool lValue) {
        p_segments[lIndex].tracks[lTrack].dontSpawn=lValue;
    }
    public bool GetTrackDontSpawn(int lIndex, int lTrack) { return p_segments[lIndex].tracks[lTrack].dontSpawn; }
    /// <summary>
    /// Each read may move the position. While _padded is below 4 it counts up and returns the
    /// padding segment tagged with the current index, without moving. The next read returns the
    /// start cell unmoved, with finalSegment and door left unset. Later reads step one cell along
    /// the heading (width 5, index 7, UP gives 2). They return null when GetSegment finds nothing
    /// there, with the position already moved.
    /// </summary>
    public Segment nextSegment {
        get {
            if(_padded<4) {
                _padded++;
                p_paddingSegment.index=miderelIndex;
                p_paddingSegment.padding=true;
                return p_paddingSegment;
            }

            if(p_firstSegment)
            {
                p_firstSegment=false;
                return p_miderelSegment;
            }
            
            switch(p_miderelDirection)
            {
            case DPoint.Direction.UP: miderelIndex=miderelIndex - p_width; break;
            case DPoint.Direction.DOWN: miderelIndex=miderelIndex + p_width; break;
            case DPoint.Direction.RIGHT: miderelIndex=miderelIndex + 1; break;
            case DPoint.Direction.LEFT: miderelIndex=miderelIndex - 1; break;
            }

            // Handle edges
            if(p_miderelSegment==null) return null;
            // Both flags are written onto the stored grid segment. finalSegment means the next
            // cell straight ahead is not in use.
            p_miderelSegment.finalSegment=!p_PeekSegment(p_miderelDirection, miderelIndex);
            p_miderelSegment.door=(hugox == p_goalx && hugoy == p_goaly);
            return p_miderelSegment;
        }
    }
    
    public void SetCurrentSegment(int lIndex) { p_hugox=lIndex%p_width; p_hugoy=lIndex/p_width; }
    
    /// <summary>
    /// Adds the turn's enum value to the heading modulo 4; for example, heading 3 plus turn 2 gives
    /// 1.
    /// </summary>
    public void ChooseDirection(DPoint.Direction lDirection) {
        int lCurrent=(int)p_miderelDirection;
        int lTurn=(int)lDirection;
        int lResult=(lCurrent+lTurn)%4;
        p_miderelDirection=(DPoint.Direction)lResult;
    }

    public DPoint.Direction backwards {
        get {
            int lCurrent=(int)p_miderelDirection;
            int lResult=(lCurrent+2)%4;
            return (DPoint.Direction)lResult;
        }
    }
    
    /// <summary>
    /// Takes the neighbours from GetAvailableDirections, passes them through RotateToFace with the
    /// current heading and reads the right flag. LeftTurnAvailable does the same for left.
    /// </summary>
    public bool RightTurnAvailable(int lIndex) {
        DPoint lAvail = GetAvailableDirections(lIndex);
        lAvail = lAvail.RotateToFace(p_miderelDirection);
        return lAvail.right;
    }

    public bool LeftTurnAvailable(int lIndex) {
        DPoint lAvail = GetAvailableDirections(lIndex);
        lAvail = lAvail.RotateToFace(p_miderelDirection);
        return lAvail.left;
    }

    /// <summary>
    /// Drops the way back. If straight ahead is then the only direction, all flags are set false,
    /// so a plain corridor reports no choice.
    /// </summary>
    public DPoint GetAvailableDirections(int lIndex) {
        DPoint availableDirections = GetAllDirections(lIndex);
        availableDirections[backwards]=false;
        if(availableDirections.count==1 && availableDirections[p_miderelDirection]) availableDirections.all=false;
        return availableDirections;
    }

    /// <summary>
    /// Left and right are read only away from the row edges, so nothing wraps across rows. For
    /// example, with width 5, index 5 is column 0 and index 4 is never examined. Up and down rely
    /// on GetSegment returning null outside the array.
    /// </summary>
    public DPoint GetAllDirections(int lIndex) {
        DPoint directions = new DPoint();
        Segment left = (lIndex%p_width>0)?GetSegment(lIndex-1):null;
        Segment right = (lIndex%p_width<p_width-1)?GetSegment(lIndex+1):null;
        Segment up = GetSegment(lIndex-p_width);
        Segment down = GetSegment(lIndex+p_width);
        directions.left=(left != null && left.inUse)?true:false;
        directions.right=(right != null && right.inUse)?true:false;
        directions.up=(up != null && up.inUse)?true:false;
        directions.down=(down != null && down.inUse)?true:false;
        return directions;
    }
    private Segment p_miderelSegment { get { return GetSegment(miderelIndex); } }
    /// <summary>
    /// True when the neighbour of index in direction dir is an in-use cell.
    /// </summary>
    private bool p_PeekSegment(DPoint.Direction dir, int index) {
        return GetAllDirections(index)[dir];
    }
}
