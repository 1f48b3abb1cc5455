/*
 * Saved result of one level: whether it was completed and the stars earned.
 */
using System;

[Serializable]
public class LevelInfo
{
    public int Level;
    public bool Completed;
    public int Stars;
}
