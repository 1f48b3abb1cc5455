/*
 * Quit dialog buttons: QuitGame ends the application, and CloseQuitGame closes this dialog through
 * Dialogs.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class formQuitGame : MonoBehaviour
{

    void Start()
    {
       
    }

    void Update()
    {
        
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void CloseQuitGame()
    {
        Dialogs.CloseDialog(gameObject);
    }

    private void OnDestroy()
    {
       
    }
}
