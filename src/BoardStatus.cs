/*
 * Phase of the board: showing, playing, waiting for the final effects, completed or left.
 */
public enum BoardStatus
{
    bsShowing,
    bsPlaying,
    bsCompletedWaitFinish,
    bsCompleted,
    bsNotCompleted
}
