/*
 * Modal message box of the main menu: Show puts the message in the label and opens the dialog;
 * its OK button calls Close.
 */
using TMPro;
using UnityEngine;

public class formError : MonoBehaviour
{
    public TextMeshProUGUI labelMessage;

    public void Show(string message)
    {
        labelMessage.text = message;
        Dialogs.ShowDialog(gameObject);
    }

    public void Close()
    {
        Dialogs.CloseDialog(gameObject);
    }
}
