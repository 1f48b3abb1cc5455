/*
 * Turns the live board into a plain save object and back again. The constructor copies the board's
 * info, configuration and objectives and keeps only its visible tiles, and Save writes that object
 * as UTF-8 JSON to a zero-padded level file. Load reads either that file (in editor mode) or a
 * bundled text resource and pushes the data onto the shared Board.board. FinishLoading then
 * rebuilds the tile grid, so Board.board must exist before any load.
 */
using System.IO;
using UnityEngine;
using PathologicalGames;

using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;

public class BoardSaveLoad 
{
	public BoardInfo Info;
	public BoardConfiguration Configuration;
	public List<BoardTabSave> BoardTabs;
    public BoardObjectives Objetives;

	public BoardSaveLoad()
	{
		
	}

	public BoardSaveLoad( Board _board )
	{
		Info = _board.Info;
		Configuration = _board.Configuration;
		BoardTabs = new List<BoardTabSave>();
        Objetives = _board.Objectives;

		BoardTab[,] tabs = _board.Tabs;
		// GetUpperBound is inclusive, which is why both loops use <=; tiles are visited column by
		// column.
		int maxColumn = tabs.GetUpperBound( 0 );
		int maxRow = tabs.GetUpperBound( 1 );
		for( int c = tabs.GetLowerBound(0); c <= maxColumn; c++ )
		{
			for( int r = tabs.GetLowerBound(1); r <= maxRow; r++ )
			{
				BoardTab tab = tabs[ c, r ];
				// Only visible tiles are stored; on load, hidden ones stay as the freshly spawned
				// defaults from FinishLoading.
				if( tab.Visible )
					BoardTabs.Add( new BoardTabSave( tab ) );
			}
		}
	}

	public void Save()
	{
		// Pads the level to three digits: 7 becomes 007.txt, 42 becomes 042.txt and 123 stays
		// 123.txt. The levels folder must already exist, and an existing file is overwritten.
		string path = Path.Combine(Main.main.SaveFolder, "levels/") + (Info.Level < 10 ? "00" : (Info.Level < 100 ? "0" : "")) + Info.Level + ".txt";

		string json = JsonConvert.SerializeObject(this);
		byte[] serializedData = Encoding.UTF8.GetBytes(json);
		File.WriteAllBytes(path, serializedData);
	}

    /// <summary>
    /// Parses the whole stored level but returns only its goals, or null when the editor file or
    /// the bundled level is missing.
    /// </summary>
    public static BoardObjectives LoadObjectives(int _level)
    {
        byte[] serializedData = null;
        string path = "";

        if (Main.main.Config.LevelEditor)
        {
            path = Path.Combine(Main.main.SaveFolder, "levels/") + (_level < 10 ? "00" : (_level < 100 ? "0" : "")) + _level + ".txt";
            if (!File.Exists(path))
                return null;
            else
                serializedData = File.ReadAllBytes(path);
        }
        else
        {
            path = "Levels/" + (_level < 10 ? "00" : (_level < 100 ? "0" : "")) + _level;
            serializedData = (Resources.Load(path, typeof(TextAsset)) as TextAsset)?.bytes;
        }

        if (serializedData != null)
        {
            string json = Encoding.UTF8.GetString(serializedData, 0, serializedData.Length);
            return JsonConvert.DeserializeObject<BoardSaveLoad>(json).Objetives;
        }
        return null;
    }


    public static bool Load(int _level)
	{
        byte[] serializedData = null;
        string path = "";

        // Set before anything is read, so the player's level changes even when the file is missing
        // and false is returned.
        Main.main.Player.SaveData.Level = _level;
        
        if (Main.main.Config.LevelEditor)
        {
            path = Path.Combine(Main.main.SaveFolder, "levels/") + (_level < 10 ? "00" : (_level < 100 ? "0" : "")) + _level + ".txt";
            if (!File.Exists(path))
                return false;
            else
                serializedData = File.ReadAllBytes(path);
        }
        else
        {
            path = "Levels/" + (_level < 10 ? "00" : (_level < 100 ? "0" : "")) + _level;
            serializedData = (Resources.Load(path, typeof(TextAsset)) as TextAsset)?.bytes;
        }

        if (serializedData != null)
        {

            string json = Encoding.UTF8.GetString(serializedData, 0, serializedData.Length);
            BoardSaveLoad save = JsonUtility.FromJson<BoardSaveLoad>(json);

            Board.board.Info = save.Info;
            Board.board.Configuration = save.Configuration;
            Board.board.Objectives = save.Objetives;            

            // Replaces any tile size read from the file with a fixed 60 by 60.
            Board.board.Info.TabWidth = 60;
            Board.board.Info.TabHeight = 60;

            
            // Tiles are rebuilt before LoadAvailableTokens runs, so the editor works against the
            // new board.
            save.FinishLoading();

            if (Board.board.EditorMode && Board.board.Editor)
                Board.board.Editor.LoadAvailableTokens();

            return true;
        }
        return false;
    }

	public void FinishLoading()
	{
		///lets clean all
		if(Board.board.Tabs != null)
		{
			BoardTab[,] tabs = Board.board.Tabs;
			int maxColumn = tabs.GetUpperBound( 0 );
			int maxRow = tabs.GetUpperBound( 1 );
			for( int c = tabs.GetLowerBound(0); c <= maxColumn; c++ )
			{
				for( int r = tabs.GetLowerBound(1); r <= maxRow; r++ )
				{
					BoardTab tab = tabs[ c, r ];
					// Each token goes back to the BoardItems pool along with its tile, so no
					// pooled item from the old layout stays spawned.
					if(tab.Token) PoolManager.Pools["BoardItems"].Despawn(tab.Token.transform);
					PoolManager.Pools["BoardItems"].Despawn(tab.transform);
				}
			}
            Board.board.Tabs = null;			
		}
		
		//Create tab holders
		Board.board.Tabs = new BoardTab[Info.TotalColunas,Info.TotalLinhas];
		for( int c = 0; c <= Info.TotalColunas -1; c++)
		{
			for( int r = 0; r <= Info.TotalLinhas -1; r++)
			{
				BoardTab tabLoad = PoolManager.Pools["BoardItems"].Spawn("Tab").GetComponent<BoardTab>();
				tabLoad.transform.parent = Board.board.transform;
				tabLoad.Init(Board.board, c, r);
                Board.board.Tabs[c,r] = tabLoad;
            }
		}	


		//Attribute Character and Power to Tabs
		foreach(BoardTabSave tabSave in BoardTabs)
		{
			// Saved coordinates must fall inside the new grid, or this indexer throws.
			BoardTab tab = Board.board.Tabs[tabSave.Coluna, tabSave.Linha];
			tabSave.Load( tab );
		}
        
        // Borders and background are built only after every tile has its saved content.
        Board.board.CreateBorders();
        Board.board.LoadBackground();
	}
}
