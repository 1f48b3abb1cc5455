/*
 * Speakers of the story dialogs; the order is the index into formDialog.SpineChars.
 */
public enum Personagem
{
    Peasant_01,
    Peasant_02,
    Peasant_03a,
    Peasant_03b,
    Peasant_04,
    Peasant_05,
    Peasant_06
}
