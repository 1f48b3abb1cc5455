/*
 * Which goal of BoardObjectives an editor counter edits, in the order of BoardObjectives' fields.
 */
public enum BoardObjectiveType
{
    SpecialToken1,
    Token1,
    Token2,
    Token3,
    Token4,
    Token5,
    Chest,
    Ice,
    Crystal,
    Stone,
    Metal,
    Lava,
    Thing,
    Chain
}
