/*
 * Marks a GameObject as a modal dialog for Dialogs. Escape and Return press EscapeButton and
 * OkButton (see MainBase.Update); BlackCanvasGroup is the dark backdrop shown behind it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    public Button EscapeButton;
    public Button OkButton;
    public CanvasGroup BlackCanvasGroup;
}
