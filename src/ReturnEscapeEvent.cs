/*
 * Flags set by MainBase when Escape or Return finds no modal button to press.
 */
public static class ReturnEscapeEvent
{
    public static bool EscapePressed;
    public static bool OkPressed;
}
