/*
 * Menu entries as fixed integer values, with None meaning no choice.
 */
#region Using Statements

#endregion

namespace PearlMania
{
    public enum MainMenuType
    {
        Options = 0,
        Dash = 1,
        PlayGame = 2,
        Awards = 3,
        None = 4
    }
}
