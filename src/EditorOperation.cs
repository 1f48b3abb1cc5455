/*
 * Painting tool of the level editor. CreateTab, the first, is the tool before any is picked;
 * Special1 must end in the digit of the special it paints.
 */
public enum EditorOperation
{
    CreateTab,
    Special1,
    Box,
    Ice,
    Lava,
    Chest,
    Virus,
    Metal,
    NoSpawn,
    EmptyAtStart,
    Stone,
    Chain,
    Potion,
    Bomb,
    Token,
    RocketLeftRight,
    RocketUpDown
}
