/*
 * Singleton holding the map ID, map config ID and eight progress counters, stored as ten Int32
 * values whose order Save and Load must share.
 */
using UnityEngine;

using System.IO;

public class MapData : Singleton<MapData>{

    public int mapID = 1;
    public int mapConfigID = 0;


    public int[] mapProgress = new int[8];
    public MapData()
    {
    }
    public void ReInit()
    {
        // Clears progress only; the IDs are left for callers to set.
        mapProgress = new int[8];
    }
    public void Save(BinaryWriter w)
    {
        w.Write(mapID);
        w.Write(mapConfigID);
        for (int i = 0; i < 8; i++)
        {
            w.Write(mapProgress[i]);
        }
    }
    public void Load(BinaryReader r)
    {
        mapID = r.ReadInt32();
        mapConfigID = r.ReadInt32();
        for (int i=0; i < 8; i++) {
            mapProgress[i]=r.ReadInt32();
        }
    }
}
