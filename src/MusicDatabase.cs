/*
 * Chooses and loads background music clips. Each map has arrays of track names from MusicTrackID,
 * a shuffled index list and a pointer into that list that selects the current track.
 * CreateDatabase, which Init calls, builds every dictionary and must run before any per-map call.
 * NewArena moves a map's pointer forward by one and wraps it, and GetMapMusic and GetBattleMusic
 * read the track at the pointer. Both getters use the same index, so a map's battle track comes
 * from the same position as its map track. Clips are loaded by name from Resources/Music.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicDatabase : PersistentMonoSingleton<MusicDatabase>
{
    /// <summary>
    /// Track-name arrays per map. The battle arrays are read with indexes sized from the map
    /// arrays, so each battleMusic array must have at least as many entries as the matching
    /// mapMusic array.
    /// </summary>
    private Dictionary<HexMapId, string[]> mapMusic;
    private Dictionary<HexMapId, string[]> battleMusic;

    //the list of indexes is shuffled so that
    //music plays in a random order then loops
    //order is repeated until Init() is called again
    private Dictionary<HexMapId, List<int>> indexes;

    //we keep track of the pointer for each map
    //the list of indexes is used in order to randomize
    //which battle/level music is played
    private Dictionary<HexMapId, int> pointers;

    public override void Init()
    {
        CreateDatabase();
    }

    /// <summary>
    /// Replaces all four dictionaries with new ones, which resets every pointer to 0; because the
    /// dictionaries are new, the Add calls below cannot hit duplicate keys.
    /// </summary>
    public void CreateDatabase()
    {
        mapMusic = new Dictionary<HexMapId, string[]>();
        battleMusic = new Dictionary<HexMapId, string[]>();
        indexes = new Dictionary<HexMapId, List<int>>();
        pointers = new Dictionary<HexMapId, int>();

        //tutorial
        mapMusic.Add(HexMapId.Tutorial, MusicTrackID.tutorialMapMusic);

        //jungle
        mapMusic.Add(HexMapId.Jungle, MusicTrackID.jungleMapMusic);

        //ice
        mapMusic.Add(HexMapId.Ice, MusicTrackID.iceMapMusic);

        //desert
        mapMusic.Add(HexMapId.Desert, MusicTrackID.desertMapMusic);

        //lunar
        mapMusic.Add(HexMapId.Lunar, MusicTrackID.lunarMapMusic);

        //underwater
        mapMusic.Add(HexMapId.UnderWater, MusicTrackID.underwaterMapMusic);

        //battle music

        //tutorial
        battleMusic.Add(HexMapId.Tutorial, MusicTrackID.tutorialBattleMusic);

        //jungle
        battleMusic.Add(HexMapId.Jungle, MusicTrackID.jungleBattleMusic);

        //ice
        battleMusic.Add(HexMapId.Ice, MusicTrackID.iceBattleMusic);

        //desert
        battleMusic.Add(HexMapId.Desert, MusicTrackID.desertBattleMusic);

        //lunar
        battleMusic.Add(HexMapId.Lunar, MusicTrackID.lunarBattleMusic);

        //underwater
        battleMusic.Add(HexMapId.UnderWater, MusicTrackID.underwaterBattleMusic);

        //generate the shuffled list of indexes
        foreach (HexMapId id in System.Enum.GetValues(typeof(HexMapId)))
        {
            // None has no tracks and is skipped; any other HexMapId missing from mapMusic would
            // make the mapMusic[id] lookup throw KeyNotFoundException.
            if (id == HexMapId.None) { continue; }

            pointers.Add(id, 0);
            // Sized by the map-music array length only; after Shuffle, its entries serve as
            // indexes into both of that map's track arrays.
            List<int> indexList = ListX.GenerateListOfInts(mapMusic[id].Length);
            indexList.Shuffle();

            indexes.Add(id, indexList);
        }
    }

    /// <summary>
    /// Advances the map's pointer one step and wraps it to 0 after the last slot: with a five-entry
    /// index list, a pointer of 4 becomes 5, which is not below 5, so it resets to 0. The pointer
    /// starts at 0, so an arena played before any NewArena call uses the first shuffled slot.
    /// </summary>
    public void NewArena(HexMapId mapID)
    {
        int pointer = pointers[mapID];
        pointer++;
        List<int> indexList = indexes[mapID];

        if (pointer >= indexList.Count)
        {
            pointer = 0;
        }

        pointers[mapID] = pointer;
    }

    /// <summary>
    /// Turns the pointer into a track index by reading the shuffled list at that slot. It changes
    /// no state, so GetMapMusic and GetBattleMusic called without a NewArena in between use the
    /// same slot.
    /// </summary>
    private int currentIndex(HexMapId mapID)
    {
        int pointer = pointers[mapID];
        int randIndex = indexes[mapID][pointer];

        return randIndex;
    }

    //Title Music

    public AudioClip GetTitleMusic()
    {
        Debug.Log("GetTitleMusic: " + MusicTrackID.Title0);
        return LoadClip(MusicTrackID.Title0);
    }

    public AudioClip GetWinMusic()
    {
        Debug.Log("GetWinMusic: " + MusicTrackID.Win0);
        return LoadClip(MusicTrackID.Win0);
    }

    public AudioClip GetWinTwistMusic()
    {
        Debug.Log("GetWinMusic: " + MusicTrackID.Win1);
        return LoadClip(MusicTrackID.Win1);
    }

    public AudioClip GetMapMusic(HexMapId mapID)
    {
        string[] musicTracks = mapMusic[mapID];
        int randIndex = currentIndex(mapID);
        string trackName = musicTracks[randIndex];

        Debug.Log("GetMapMusic index " + randIndex + " for " + mapID + ": " + trackName);

        return LoadClip(trackName);
    }

    public AudioClip GetBattleMusic(HexMapId mapID)
    {
        string[] musicTracks = battleMusic[mapID];
        int randIndex = currentIndex(mapID);
        string trackName = musicTracks[randIndex];

        return LoadClip(trackName);
    }

    /// <summary>
    /// Loads by track name, with no file extension, from a Resources folder named Music;
    /// Resources.Load returns null when no asset has that path.
    /// </summary>
    private AudioClip LoadClip(string id)
    {
        return Resources.Load<AudioClip>("Music/" + id);
    }
}

/// <summary>
/// Static track-name tables read by MusicDatabase. Each string is an asset name under
/// Resources/Music, and a map's map and battle arrays are read at the same position, so their order
/// and length must line up.
/// </summary>
public class MusicTrackID
{
    //**************
    //UI TRACKS
    //**************
    public static string Title0 = "ANW2679_02_Ride-The-Wave";

    public static string Win0 = "ANW2873_37_Star-Quest-3";
    public static string Win1 = "ANW2873_02_Space-Battalions";

    //************************
    //GAMEPLAY TRACKS
    //************************

    //TUTORIAL

    public static string[] tutorialMapMusic = new string[]
    {
        "ANW1869_31_Superhighway-2_loop"
    };

    public static string[] tutorialBattleMusic = new string[]
    {
        "ANW1869_32_Superhighway-3_loop"

    };

    //JUNGLE

    public static string[] jungleMapMusic = new string[]
    {
        "ANW1760_01_Broken-Toys_loop", 
        "ANW1378_36_Atomic-Sunrise-2_loop", 
        "ANW1172_19_Pressure-3_loop",
        "ANW2825_75_Rebound-2_loop", 
        "robots map loop"
    };

    public static string[] jungleBattleMusic = new string[]
    {
        "ANW1760_08_Broken-Toys-4_loop",
        "ANW1378_06_Atomic-Sunrise_loop",
        "ANW1172_18_Pressure-2_loop",
        "ANW2825_77_Rebound-4-(60)_loop",
        "robots battle loop"
    };

    //ICE

    public static string[] iceMapMusic = new string[]
    {
        "ANW2737_02_Machines-Are-My-Only-Friends_loop",
        "ANW2577_22_Anomalies-2_loop",
        "ANW2491_67_Frozen-2_loop",
        "ANW2825_27_Mysteries-2_loop",
        "ANW2546_07_Ice-Slice-2_loop"
    };

    public static string[] iceBattleMusic = new string[]
    {
        "ANW2737_24_Machines-Are-My-Only-Friends-6-(60)_loop",
        "ANW2577_02_Anomalies_loop",
        "ANW2491_68_Frozen-3_loop",
        "ANW2825_29_Mysteries-4-(60)_loop",
        "ANW2546_11_Ice-Slice-6-(60)_loop"
    };

    //DESERT

    public static string[] desertMapMusic = new string[]
    {
        "ANW2679_20_Ride-The-Wave-2_loop",
        "ANW2568_19_World-Of-Imagination-2_loop",
        "ANW2146_02_Dancing-Horses_loop",
        "ANW2782_19_Knives-2_loop",
        "ANW2864_47_Hot-Sun-2_loop"
    };

    public static string[] desertBattleMusic = new string[]
    {
        "ANW2679_23_Ride-The-Wave-5-(60)_loop",
        "ANW2568_21_World-Of-Imagination-4-(60)_loop",
        "ANW2146_16_Dancing-Horses-4_loop",
        "ANW2782_20_Knives-3_loop",
        "ANW2864_48_Hot-Sun-3_loop"
    };

    //LUNAR

    public static string[] lunarMapMusic = new string[]
    {
        "ANW1869_31_Superhighway-2_loop",
        "ANW2737_56_Reboot-4_loop",
        "ANW1938_39_Lonely-Joe-3-(60)_loop",
        "ANW2621_01_Altered-Genetics_loop",
        "ANW2825_09_Hotshot-2_loop",
        "robots map loop"
    };

    public static string[] lunarBattleMusic = new string[]
    {
        "ANW1869_32_Superhighway-3_loop",
        "ANW2737_58_Reboot-6_loop",
        "ANW1938_40_Lonely-Joe-4-(60)_loop",
        "ANW2621_10_Altered-Genetics-4-(60)_loop",
        "ANW2825_10_Hotshot-3-(60)_loop",
        "robots battle loop 2"
    };

    //UNDERWATER

    public static string[] underwaterMapMusic = new string[]
    {
        "ANW2070_25_Paranormal-3_loop",
        "ANW1765_59_Electric-Industry-2_loop",
        "ANW1832_45_Home-By-The-Sea-2_loop",
        "ANW2782_85_Ram-Jam-5_loop",
        "ANW2577_121_Underwater-Dreaming-2_loop"       
    };

    public static string[] underwaterBattleMusic = new string[]
    {
        "ANW2070_24_Paranormal-2_loop",
        "ANW1765_60_Electric-Industry-3-(60)_loop",
        "ANW1832_47_Home-By-The-Sea-4-(60)_loop",
        "ANW2782_82_Ram-Jam-2_loop",
        "ANW2577_127_Underwater-Dreaming-8-(60)_loop"       
    };
}
