/*
 * Small helpers: an in-place random shuffle of a list and a position offset by x, y and z.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameUtils
{
    public static void Shuffle<T>(List<T> list)
    {
        // Fisher-Yates: each slot from the end swaps with a random one at or before it.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    public static Vector3 Translate(Vector3 position, float x, float y, float z)
    {
        return new Vector3(position.x + x, position.y + y, position.z + z);
    }
}
