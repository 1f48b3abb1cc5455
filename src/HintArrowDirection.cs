/*
 * Way the hint arrow points: the side of the token to swap with.
 */
public enum HintArrowDirection
{
    Right,
    Left,
    Up,
    Down
}
