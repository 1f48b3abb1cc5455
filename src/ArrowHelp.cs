/*
 * Pointer arrow of the tutorial hints. While shown it bobs from where it was placed toward Offset
 * and back, once a second.
 */
using UnityEngine;

public class ArrowHelp : MonoBehaviour
{
    public Vector2 Offset;

    Vector3 start;

    void OnEnable()
    {
        start = transform.localPosition;
    }

    void Update()
    {
        transform.localPosition = start + (Vector3)Offset * Mathf.PingPong(Time.time * 2f, 1f);
    }
}
