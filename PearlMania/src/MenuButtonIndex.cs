namespace PearlMania
{
    /// <summary>
    /// The two answers of a yes/no box, numbered as PauseMenu numbers them: index 0 is No, 1 is Yes.
    /// </summary>
    public enum MenuButtonIndex
    {
        No = 0,
        Yes = 1
    }
}
