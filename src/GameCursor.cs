/*
 * The game's own mouse cursor: a UI image that follows the pointer every frame.
 */
using UnityEngine;

public class GameCursor : MonoBehaviour
{
    void Update()
    {
        transform.position = Input.mousePosition;
    }
}
