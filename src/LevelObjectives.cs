/*
 * Singleton container for the objective HUD. UpdateObjectives checks the board objectives in a
 * fixed order and adds a LevelObjective prefab as a child for each one with a positive Qtde. The
 * order of the checks therefore sets the order of the children. GetSpecialObjective maps a
 * BoardObjective back to its HUD entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelObjectives : MonoBehaviour
{
    public List<LevelObjective> Objectives = new List<LevelObjective>();

    /// <summary>
    /// Set in Awake so that Level.Start can reach it. If several instances exist, the last one to
    /// wake is kept.
    /// </summary>
    public static LevelObjectives instance;



    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Entries are only ever appended, so each call adds a full new set alongside any existing
    /// ones.
    /// </summary>
    public void UpdateObjectives()
    {
        // A Qtde of zero or less adds no entry for that objective.
        if (Board.board.Objectives.SpecialToken1.Qtde > 0)
        {
            AddObjective("hud", "gold_tile", Board.board.Objectives.SpecialToken1);
        }
        if (Board.board.Objectives.Chest.Qtde > 0)
        {
            AddObjective("hud", "chest_closed", Board.board.Objectives.Chest);
        }
        if (Board.board.Objectives.Stone.Qtde > 0)
        {
            AddObjective("hud", "stone_01", Board.board.Objectives.Stone);
        }
        if (Board.board.Objectives.Metal.Qtde > 0)
        {
            AddObjective("hud", "metal1", Board.board.Objectives.Metal);
        }
        if (Board.board.Objectives.Lava.Qtde > 0)
        {
            AddObjective("hud", "lava_01", Board.board.Objectives.Lava);
        }
        if (Board.board.Objectives.Thing.Qtde > 0)
        {
            AddObjective("hud", "thing_01", Board.board.Objectives.Thing);
        }
        if (Board.board.Objectives.Chain.Qtde > 0)
        {
            AddObjective("hud", "chain", Board.board.Objectives.Chain);
        }
        if (Board.board.Objectives.Ice.Qtde > 0)
        {
            AddObjective("hud", "ice_01", Board.board.Objectives.Ice);
        }

        if (Board.board.Objectives.Crystal.Qtde > 0)
        {
            AddObjective("hud", "crystal", Board.board.Objectives.Crystal);
        }

        // Token objectives supply their own spriteID instead of a fixed sprite name.
        if (Board.board.Objectives.Token1.Qtde>0)
        {
            AddObjective("", Board.board.Objectives.Token1.spriteID, Board.board.Objectives.Token1);
        }

        if (Board.board.Objectives.Token2.Qtde > 0)
        {
            AddObjective("", Board.board.Objectives.Token2.spriteID, Board.board.Objectives.Token2);
        }
        if (Board.board.Objectives.Token3.Qtde > 0)
        {
            AddObjective("", Board.board.Objectives.Token3.spriteID, Board.board.Objectives.Token3);
        }
        if (Board.board.Objectives.Token4.Qtde > 0)
        {
            AddObjective("", Board.board.Objectives.Token4.spriteID, Board.board.Objectives.Token4);
        }
        if (Board.board.Objectives.Token5.Qtde > 0)
        {
            AddObjective("", Board.board.Objectives.Token5.spriteID, Board.board.Objectives.Token5);
        }
    }


    private void AddObjective(string image, string spriteId, BoardObjective _objective)
    {
        // Loads the prefab from Resources on every call; the cast requires that resource to be a
        // GameObject.
        var entry = (GameObject)Instantiate(Resources.Load("Prefabs/LevelObjective"));
        entry.transform.SetParent(transform);
        // Set links the objective to this entry before it is stored in the list.
        entry.GetComponent<LevelObjective>().Set(spriteId, _objective);


        Objectives.Add(entry.GetComponent<LevelObjective>());
    }

    /// <summary>
    /// Linear search by reference. It returns the first match, or null when the objective got no
    /// entry because its Qtde was not positive.
    /// </summary>
    public LevelObjective GetSpecialObjective(BoardObjective _qual)
    {
        foreach (var lvlobj in Objectives)
        {
            if (lvlobj.Objective == _qual)
            {
                return lvlobj;
            }
        }

        return null;
    }
}
