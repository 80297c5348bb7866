namespace CaltaDex.System
{
    /// <summary>
    /// Holds the one SetCommandManager, the command state that a save slot stores and a load
    /// restores.
    /// </summary>
    public class SetCommandWrapper
    {
        public SetCommandWrapper()
        {
            this.CommandManager = new SetCommandManager();
        }

        public SetCommandManager CommandManager { get; private set; }
    }
}
