/*
 * Names the kinds of match the game can run, from story to replay.
 */
namespace TBGFV.DataModel
{
    public enum GameMode
    {
        Story,
        Versus,
        Online,
        Demo,
        Replay
    }
}
