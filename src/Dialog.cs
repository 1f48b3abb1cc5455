/*
 * Marks a GameObject as a modal dialog for Dialogs. Escape and Return press EscapeButton and
 * OkButton (see MainBase.Update); BlackCanvasGroup is the dark backdrop shown behind it. Close is
 * what a dialog's own close button calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    public Button EscapeButton;
    public Button OkButton;
    public CanvasGroup BlackCanvasGroup;

    public void Close()
    {
        Dialogs.CloseDialog(this);
    }
}
