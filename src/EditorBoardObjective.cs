/*
 * Drives one goal counter in the editor's objectives panel. On every physics step, FixedUpdate
 * fetches the board's objective that matches ObjectiveType, writes its count into the label, and
 * shrinks the counter to zero scale when the goal does not apply. The panel layout uses that zero
 * scale to skip the counter. Plus and Minus change the count of whichever objective FixedUpdate
 * fetched last.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EditorBoardObjective : MonoBehaviour
{
    public BoardObjective Objective;
    public BoardObjectiveType ObjectiveType;
    /// <summary>
    /// Filled in Start from the first TextMeshProUGUI on this object or its children.
    /// </summary>
    public TextMeshProUGUI label;

    // Use this for initialization
    void Start()
    {
       label = gameObject.GetComponentInChildren<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        // Refreshed on every physics step rather than by callback, so changes made elsewhere to
        // the board's goals or statistics show up here on their own.
        switch (ObjectiveType)
        {
            case BoardObjectiveType.SpecialToken1:
                Objective = Board.board.Objectives.SpecialToken1;
                label.text = "x " + Objective.Qtde;
                // Special-token and chest goals are shown only while their count is above zero.
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Token1:
                
                    Objective = Board.board.Objectives.Token1;
                    // Token goals leave the label blank at zero but stay visible whenever a sprite
                    // ID is set, and the image is swapped to that level item's sprite.
                    label.text = Objective.Qtde > 0 ? "x "+Objective.Qtde : "";
                    transform.localScale = Objective.spriteID != "" ? Vector3.one : Vector3.zero;
                    if (Objective.spriteID != "") 
                        gameObject.GetComponent<Image>().sprite = Board.board.getLevelItemSprite(Objective.spriteID);
                    break;        
            case BoardObjectiveType.Token2:
                
                Objective = Board.board.Objectives.Token2;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : "";
                transform.localScale = Objective.spriteID != "" ? Vector3.one : Vector3.zero;
                if (Objective.spriteID != "")
                    gameObject.GetComponent<Image>().sprite = Board.board.getLevelItemSprite(Objective.spriteID);
                break;
            case BoardObjectiveType.Token3:
                
                Objective = Board.board.Objectives.Token3;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : "";
                transform.localScale = Objective.spriteID != "" ? Vector3.one : Vector3.zero;
                if (Objective.spriteID != "")
                    gameObject.GetComponent<Image>().sprite = Board.board.getLevelItemSprite(Objective.spriteID);
                break;
             case BoardObjectiveType.Token4:
                
                Objective = Board.board.Objectives.Token4;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : "";
                transform.localScale = Objective.spriteID != "" ? Vector3.one : Vector3.zero;
                if (Objective.spriteID != "")
                    gameObject.GetComponent<Image>().sprite = Board.board.getLevelItemSprite(Objective.spriteID);
                break;
            case BoardObjectiveType.Token5:
                
                Objective = Board.board.Objectives.Token5;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : "";
                transform.localScale = Objective.spriteID != "" ? Vector3.one : Vector3.zero;
                if (Objective.spriteID != "")
                    gameObject.GetComponent<Image>().sprite = Board.board.getLevelItemSprite(Objective.spriteID);
                break;

            case BoardObjectiveType.Chest:
                Objective = Board.board.Objectives.Chest;
                label.text = "x " + Objective.Qtde;
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Ice:
                // Obstacle goals cap the held count at the number of such pieces in the board
                // statistics: a count of 12 with 8 ice pieces drops to 8. The counter shows only
                // when the board has at least one.
                Objective = Board.board.Objectives.Ice;
                if (Objective.Qtde > Board.board.Statistics.Ice)
                    Objective.Qtde = Board.board.Statistics.Ice;

                label.text = "x " + Objective.Qtde;
                transform.localScale = Board.board.Statistics.Ice  > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Crystal:
                // Crystal goals are bounded by the Box statistic.
                Objective = Board.board.Objectives.Crystal;
                if (Objective.Qtde > Board.board.Statistics.Box)
                    Objective.Qtde = Board.board.Statistics.Box;

                label.text = "x " + Objective.Qtde;
                transform.localScale = Board.board.Statistics.Box > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Stone:
                Objective = Board.board.Objectives.Stone;
                if (Objective.Qtde > Board.board.Statistics.Stone)
                    Objective.Qtde = Board.board.Statistics.Stone;

                label.text = "x " + Objective.Qtde;
                transform.localScale = Board.board.Statistics.Stone > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Metal:
                Objective = Board.board.Objectives.Metal;
                if (Objective.Qtde > Board.board.Statistics.Metal)
                    Objective.Qtde = Board.board.Statistics.Metal;

                label.text = "x " + Objective.Qtde;
                transform.localScale = Board.board.Statistics.Metal > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Lava:
                Objective = Board.board.Objectives.Lava;
                if (Objective.Qtde > Board.board.Statistics.Lava)
                    Objective.Qtde = Board.board.Statistics.Lava;

                label.text = "x " + Objective.Qtde;
                transform.localScale = Board.board.Statistics.Lava > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Thing:
                // Thing goals are bounded by the Virus statistic.
                Objective = Board.board.Objectives.Thing;
                if (Objective.Qtde > Board.board.Statistics.Virus)
                    Objective.Qtde = Board.board.Statistics.Virus;

                label.text = "x " + Objective.Qtde;
                transform.localScale = Board.board.Statistics.Virus > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Chain:
                Objective = Board.board.Objectives.Chain;
                if (Objective.Qtde > Board.board.Statistics.Chain)
                    Objective.Qtde = Board.board.Statistics.Chain;

                label.text = "x " + Objective.Qtde;
                transform.localScale = Board.board.Statistics.Chain > 0 ? Vector3.one : Vector3.zero;
                break;
        }
    }

    /// <summary>
    /// The step is 100 with left Alt, 10 with left Shift and 1 otherwise; Alt wins when both are
    /// held. There is no upper limit.
    /// </summary>
    public void Plus()
    {
        Objective.Qtde += Input.GetKey(KeyCode.LeftAlt) ? 100 : Input.GetKey(KeyCode.LeftShift) ? 10 : 1;
    }

    public void Minus()
    {
        Objective.Qtde -= Input.GetKey(KeyCode.LeftAlt) ? 100 : Input.GetKey(KeyCode.LeftShift) ? 10 : 1;
        // Clamped at zero: a count of 5 minus a Shift step of 10 ends at 0, not -5.
        if (Objective.Qtde < 0)
            Objective.Qtde = 0;
    }

}
