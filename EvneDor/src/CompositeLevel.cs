/*
 * Holds level modules in four lists, one per difficulty, and answers queries by chunk index and
 * segment index. Each query switches on the difficulty; a value outside the four cases gives null,
 * -1, Cave or no change. GetNextSegment first hands out four padding segments from the first empty
 * module, then reads a module's segments from the end toward the start. CurrentPosTerrain and
 * SetSegmentDarkness index segments from the start. Indexes are not range-checked, so an index out
 * of range throws.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CompositeLevel
{
    public bool isEasy;
    public List<LevelModule> emptyModules;
    public List<LevelModule> easyModules;
    public List<LevelModule> mediumModules;
    public List<LevelModule> hardModules;
    /// <summary>
    /// Counts the padding segments served so far; it starts at 0, and ForcePadding sets it back to
    /// 0 so the next four segments are padding again.
    /// </summary>
    protected int _padded;
    /// <summary>
    /// Starts at -1, so the first GetNextSegment call brings it to 0.
    /// </summary>
    private int _segmentsPassed = -1;

    public CompositeLevel()
    {
        emptyModules = new List<LevelModule>();
        easyModules = new List<LevelModule>();
        mediumModules = new List<LevelModule>();
        hardModules = new List<LevelModule>();
        _segmentsPassed = -1;
    }

    public void ForcePadding()
    {
        _padded = 0;
    }

    /// <summary>
    /// Swaps each position with a random index from 0 to Count - 1 (the int Range upper bound is
    /// exclusive), working in place; an empty list is left as it is.
    /// </summary>
    public void ShuffleModules(List<LevelModule> modules)
    {
        for (int i = 0; i < modules.Count; ++i)
        { 
            LevelModule temp = modules[i];
            int index = UnityEngine.Random.Range(0 , modules.Count);
            modules[i] = modules[index];
            modules[index] = temp;
        }
    }

    /// <summary>
    /// Maps the segment's Type string by exact, case-sensitive match: CAVE/CAVE2 give Cave,
    /// CAVE3/CAVE4 Lava, CAVE5/CAVE6 Stone and CAVE7/CAVE8 Ice; any other value falls back to Cave.
    /// </summary>
    public virtual GameSession.Terrain CurrentPosTerrain(int chunkIndex, int segmentIndex, GameSession.Difficulty difficulty)
    {
        string Terr = string.Empty;
        switch (difficulty)
        {
            case GameSession.Difficulty.Empty:
                Terr = emptyModules[chunkIndex].segments[segmentIndex].Type;
                break;
            case GameSession.Difficulty.Easy:
                Terr = easyModules[chunkIndex].segments[segmentIndex].Type;
                break;
            case GameSession.Difficulty.Medium:
                Terr = mediumModules[chunkIndex].segments[segmentIndex].Type;
                break;
            case GameSession.Difficulty.Hard:
                Terr = hardModules[chunkIndex].segments[segmentIndex].Type;
                break;
        }

        if (Terr == "CAVE" || Terr == "CAVE2")
        {
            return GameSession.Terrain.Cave;
        }
        if (Terr == "CAVE3" || Terr == "CAVE4")
        {
            return GameSession.Terrain.Lava;
        }
        if (Terr == "CAVE5" || Terr == "CAVE6")
        {
            return GameSession.Terrain.Stone;
        }
        if (Terr == "CAVE7" || Terr == "CAVE8")
        {
            return GameSession.Terrain.Ice;
        }

        return GameSession.Terrain.Cave;
    }

    /// <summary>
    /// Returns the module at index in the list for the difficulty, or null when the difficulty
    /// matches none of the four cases.
    /// </summary>
    public virtual LevelModule GetNextModule(int index, GameSession.Difficulty difficulty)
    {
        switch (difficulty)
        {
            case GameSession.Difficulty.Empty:
                return emptyModules[index];
            case GameSession.Difficulty.Easy:
                return easyModules[index];
            case GameSession.Difficulty.Medium:
                return mediumModules[index];
            case GameSession.Difficulty.Hard:
                return hardModules[index];
        }
        return null;
    }

    /// <summary>
    /// The first four calls return emptyModules[0].segments[0] whatever the arguments, so at least
    /// one empty module must exist. After that the index is reversed: with 5 segments, segmentIndex
    /// 0 returns segments[4] and segmentIndex 4 returns segments[0].
    /// </summary>
    public virtual Segment GetNextSegment(int chunkIndex, int segmentIndex, GameSession.Difficulty difficulty)
    {
        _segmentsPassed++;
        if(_padded < 4)
        {
            _padded++;
            return emptyModules[0].segments[0];
        }

        switch (difficulty)
        {
            case GameSession.Difficulty.Empty:
                return emptyModules[chunkIndex].segments[emptyModules[chunkIndex].segments.Length - (segmentIndex + 1)];
            case GameSession.Difficulty.Easy:
                return easyModules[chunkIndex].segments[easyModules[chunkIndex].segments.Length - (segmentIndex + 1)];
            case GameSession.Difficulty.Medium:
                return mediumModules[chunkIndex].segments[mediumModules[chunkIndex].segments.Length - (segmentIndex + 1)];
            case GameSession.Difficulty.Hard:
                return hardModules[chunkIndex].segments[hardModules[chunkIndex].segments.Length - (segmentIndex + 1)];
        }
        return null;       
    }

    /// <summary>
    /// Gives the module count for the difficulty, or -1 for an unmatched difficulty.
    /// </summary>
    public virtual int GetModuleLength(GameSession.Difficulty difficulty)
    {
        switch (difficulty)
        {
            case GameSession.Difficulty.Empty:
                return emptyModules.Count;
            case GameSession.Difficulty.Easy:
                return easyModules.Count;
            case GameSession.Difficulty.Medium:
                return mediumModules.Count;
            case GameSession.Difficulty.Hard:
                return hardModules.Count; 
        }
        return -1;
    }

    /// <summary>
    /// Gives the segment count of one module, or -1 for an unmatched difficulty.
    /// </summary>
    public virtual int GetSegmentLength(GameSession.Difficulty difficulty, int chunkIndex)
    {
        switch (difficulty)
        {
            case GameSession.Difficulty.Empty:
                return emptyModules[chunkIndex].segments.Length;
            case GameSession.Difficulty.Easy:
                return easyModules[chunkIndex].segments.Length;
            case GameSession.Difficulty.Medium:
                return mediumModules[chunkIndex].segments.Length;
            case GameSession.Difficulty.Hard:
                return hardModules[chunkIndex].segments.Length; 
        }
        return -1;
    }

    /// <summary>
    /// Sets Darkness on the segment at the given index, counted from the start of the array.
    /// </summary>
    public void SetSegmentDarkness(bool dark, int chunkIndex, int segmentIndex, GameSession.Difficulty difficulty)
    {
        switch (difficulty)
        {
            case GameSession.Difficulty.Empty:
                emptyModules[chunkIndex].segments[segmentIndex].Darkness = dark;
                break;
            case GameSession.Difficulty.Easy:
                easyModules[chunkIndex].segments[segmentIndex].Darkness = dark;
                break;
            case GameSession.Difficulty.Medium:
                mediumModules[chunkIndex].segments[segmentIndex].Darkness = dark;
                break;
            case GameSession.Difficulty.Hard:
                hardModules[chunkIndex].segments[segmentIndex].Darkness = dark;
                break;
        }
    }
}
