using System.Windows.Forms;

using SyvoLia.Baseclasses;

using PelviNor;

using static Extensions.DeveloperGUI;

namespace Extensions
{
    /// <summary>
    /// Contract for the main window: it hands out its view, object and command panels, switches
    /// layouts by mode or by manager display option, and raises GUI commands.
    /// </summary>
    public interface UserInterface
    {
        /// <summary>
        /// returns the current manager
        /// </summary>
        /// <returns>the current manager</returns>
        DevManager GetManager();
        /// <summary>
        /// sets a new mode
        /// </summary>
        /// <param name="mode">new display mode</param>
        void SetDisplayMode(DisplayLayoutMode mode);
        /// <summary>
        /// sets a new mode
        /// </summary>
        /// <param name="option">new display option</param>
        void SetDisplayMode(DevManager.Display option);
        /// <summary>
        /// Returns the Panel to draw in
        /// </summary>
        /// <returns></returns>
        Panel GetViewArea();
        /// <summary>
        /// gets the object area panel
        /// </summary>
        /// <returns>Panel containing the object area</returns>
        Panel GetObjectArea();
        /// <summary>
        /// Gets the Panel displaying the commands for this window
        /// </summary>
        /// <returns>Panel displaying the commands</returns>
        Panel GetCommandArea();
        /// <summary>
        /// Adds new objects to the object area
        /// </summary>
        /// <param name="objects">new object to add</param>
        void AddObjects(string[] objects);
        /// <summary>
        /// Assigns the Panels to this View
        /// </summary>
        /// <param name="panels">Panels to display</param>        
        void SetViewPanels(ViewPanel[] panels);
        /// <summary>
        /// repaints the screen
        /// </summary>
        void Repaint();
        /// <summary>
        /// Triggers a GUI event
        /// </summary>
        /// <param name="command">the command to trigger</param>
        void TriggerEvent(CommandsAndStates command);
    }
}
