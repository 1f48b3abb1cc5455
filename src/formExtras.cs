/*
 * Extras dialog of the main menu. ShowMoreGames leaves for the cross-promotion screen.
 */
using UnityEngine;

public class formExtras : MonoBehaviour
{
    public static void ShowMoreGames()
    {
        LoadingScreen.LoadLevel("crosspromotion");
    }
}
