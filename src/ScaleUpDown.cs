/*
 * Pulses its object's scale gently around 1 while Active; a dying token switches it off.
 */
using UnityEngine;

public class ScaleUpDown : MonoBehaviour
{
    public bool Active;

    void Update()
    {
        if (Active)
            transform.localScale = Vector3.one * (1f + 0.05f * Mathf.Sin(Time.time * 6f));
    }
}
