namespace PelviNor
{
    /// <summary>
    /// Listener/dispatch of commands.
    /// 
    /// This interface defines the method calls required to post commands to the 
    /// command factory and handle all UI events.  This interface must be defined
    /// for tools to interact with the UI.
    /// </summary>
    public interface ActionListener
    {
        void Enable(CommandsAndStates command, bool enable);
        void ActionPerformed();
        void ActionPerformed(CommandsAndStates command);
        /// <summary>
        /// Carries whether the user accepted or rejected an interactive command.
        /// </summary>
        void ActionPerformed(CommandsAndStates command, bool accept);
        void ActionPerformed(CommandsAndStates command, int selected);        
    }
}
