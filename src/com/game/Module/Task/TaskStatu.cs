namespace com.game.module.Task
{
    /// <summary>
    /// Where the player stands with a task: not taken yet, taken (CanCommit once its goal is met), or
    /// handed in.
    /// </summary>
    public enum TaskStatu : byte
    {
        StatuUnAccept = 0,
        StatuAccepted = 1,
        StatuFinished = 2
    }
}
