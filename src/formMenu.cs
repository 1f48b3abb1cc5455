/*
 * Menu behaviour whose Update does nothing each frame.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class formMenu : MonoBehaviour
{
    void Update()
    {
        
    }
}
