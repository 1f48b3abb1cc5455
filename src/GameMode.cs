/*
 * How a player plays: Challenge limits the moves of each level, Relaxed does not.
 */
public enum GameMode
{
    gmChallenge,
    gmRelaxed
}
