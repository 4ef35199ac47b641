/*
 * Builds playable levels from Resources assets: either a maze map from a binary file, or a
 * composite level. The composite's easy, medium and hard pools are filled from numbered XML module
 * files. Each pool first loads old-asset modules, unless GameCore limits play to new modules, then
 * the matching newModules files. The list is shuffled after each pass.
 */
using System.Collections.Generic;

using UnityEngine;

public class LevelInterpreter
{
    public const int NUM_BLANK_START = 4;

	public static CompositeMap GenerateMazeLevel(string mapPath)
	{
        CompositeMap newMazeLevel = new CompositeMap();
        newMazeLevel.LoadMap("Maze Binary/" + mapPath);
        return newMazeLevel;
	}

    public static CompositeLevel GenerateCompositeLevel(string XMLPath, string easyPath, string mediumPath, string hardPath, bool isEasy)
    {
		CompositeLevel compLevel = new CompositeLevel();
        compLevel.isEasy = isEasy;

		// The same empty module object is added NUM_BLANK_START times, so all four start entries
		// share one instance.
		LevelModule empty = LevelInterpreter.DeserializeModule("Level XML/singleEmptyModule");
		for(int i=0;i<NUM_BLANK_START;i++)
		{
			compLevel.emptyModules.Add (empty);
		}
		
        //---OLD ASSETS------------------------
        if (!GameCore.Instance.onlyUseNewModules)
        {
            LevelInterpreter.AddModules(compLevel.easyModules, XMLPath + easyPath, compLevel);
        }

        LevelInterpreter.AddModules(compLevel.easyModules, "newModules/" + easyPath, compLevel);
        //-------------------------------------

        //---OLD ASSETS--------------------------
        if (!GameCore.Instance.onlyUseNewModules)
        {
            LevelInterpreter.AddModules(compLevel.mediumModules, XMLPath + mediumPath, compLevel);
        }

        LevelInterpreter.AddModules(compLevel.mediumModules, "newModules/" + mediumPath, compLevel);
        //---------------------------------------

        //---OLD ASSETS--------------------------------
        if (!GameCore.Instance.onlyUseNewModules)
        {
            LevelInterpreter.AddModules(compLevel.hardModules, XMLPath + hardPath, compLevel);
        }

        LevelInterpreter.AddModules(compLevel.hardModules, "newModules/" + hardPath, compLevel);
        //----------------------------------------------

        return compLevel;
    }

    public static LevelModule DeserializeModule(string path)
    {
        TextAsset levelAsset = (TextAsset)Resources.Load(path);
        // A missing resource returns null, which AddModules uses as its signal to stop.
        if (levelAsset == null)
        {
            return null;
        }

        LevelModule module = (LevelModule)XmlStorage.LoadFromString(levelAsset.text, typeof(LevelModule));

        if(module == null)
        {
            return null;
        }

        return module;
    }

    private static void AddModules(List<LevelModule> list, string XMLPath, CompositeLevel level)
    {
        // Numbering starts at 1 and is zero-padded below 10, so a path X reads "Level XML/X01",
        // "X02" and so on up to "X10" and beyond.
        int i = 1;
        string ending = string.Empty;
        LevelModule module = null;
        while(true)
        {
            ending = i < 10 ? "0" + i.ToString() : i.ToString();
            string path = "Level XML/" + XMLPath + ending;

            module = DeserializeModule(path);
            // Loading stops at the first missing number, so any files after a gap in the numbering
            // are never read.
            if (module == null)
            {
                break;
            }
            else
            {
                list.Add(module);
                i++;
            }
        }
        // The whole list is shuffled, including modules added by an earlier pass into the same
        // pool.
        level.ShuffleModules(list);
    }
}
