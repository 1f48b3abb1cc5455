/*
 * The level tools, in the order they unlock (Sword, Mace, Hammer, Staff), plus Switch. Saved as a
 * number in PowerUpSave.
 */
public enum LevelPowerUps
{
    Sword,
    Mace,
    Hammer,
    Staff,
    Switch
}
