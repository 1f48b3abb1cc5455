/*
 * A quest from a story dialog: find Qtde of the level item named Ingred (its sprite is
 * "Level Item/<Ingred>"), which is the quest's own name. New until the quest list has shown it,
 * Completed once the list has marked it done.
 */
using System;

[Serializable]
public class Quest
{
    public string Name;
    public string Ingred;
    public int Qtde;
    public int QtdeFound;
    public bool Completed;
    public bool New;

    public Quest(string name, int qtde)
    {
        Name = name;
        Ingred = name;
        Qtde = qtde;
        New = true;
    }
}
