/*
 * How Dialogs brings a dialog in: Move slides it into its place.
 */
public enum ShowDialogEffect
{
    Move
}
