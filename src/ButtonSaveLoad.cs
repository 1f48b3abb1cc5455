/*
 * Handles clicks on level buttons whose GameObject name is the level number: closes the topmost
 * modal, then loads that level or sets it and asks the editor to save.
 */
using UnityEngine;

public class ButtonSaveLoad : MonoBehaviour 
{	
    public bool Expert;

	public void LoadLevel()
	{
        if(Dialogs.Modals.Count > 0)
		    Dialogs.CloseDialog(Dialogs.Modals[Dialogs.Modals.Count - 1]);

		BoardSaveLoad.Load( int.Parse(name) );
	}

	public void SaveOk()
	{
        if (Dialogs.Modals.Count > 0)
            Dialogs.CloseDialog(Dialogs.Modals[Dialogs.Modals.Count - 1]);

		Board.board.Info.Level = int.Parse(name);
        BoardEditor.instance.SaveOk();
    }
}
