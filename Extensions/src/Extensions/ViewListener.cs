using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using PelviNor;
using static Extensions.DeveloperGUI;

namespace Extensions
{
    /// <summary>
    /// Contract for the 3D view's host: repainting one panel or all, changing layout, showing popup
    /// menus and commands without running them, and saving settings under a registry root.
    /// </summary>
    public interface ViewListener
    {
        /// <summary>
        /// Causes the view to render a new frame 
        /// </summary>
        void Repaint();
        /// <summary>
        /// Causes the view to render a new frame of a given panel
        /// </summary>
        /// <param name="panel">panel to repaint</param>
        void Repaint(ViewPanel panel);
        /// <summary>
        /// Causes the view to directly draw every single frame
        /// </summary>
        void RepaintAll();
        /// <summary>
        /// Closes all windows and ends the program
        /// </summary>
        void Close();
        /// <summary>
        /// Exits the program
        /// </summary>
        void Exit();
        /// <summary>
        /// gets the current display mode
        /// </summary>
        /// <returns>the current display  mode</returns>
        DisplayLayoutMode GetDisplayMode();
        /// <summary>
        /// Changes application layout
        /// </summary>
        /// <param name="mode">display mode</param>
        void SetDisplayMode(DisplayLayoutMode mode);
        /// <summary>
        /// Changes application layout
        /// </summary>
        /// <param name="option">display option</param>
        void SetDisplayMode(DevManager.Display option);
        /// <summary>
        /// Shows the popup menu
        /// </summary>
        /// <param name="panel">The panel</param>
        /// <param name="mousePos">the position of the mouse</param>
        /// <param name="nType">The type of the menu</param>
        void ShowPopupMenu(ViewPanel panel, Point mousePos, int nType);

        /// <summary>
        /// Shows an command, but without triggering it
        /// </summary>
        /// <param name="command">the command</param>
        void ShowCommand(CommandsAndStates command);

        /// <summary>
        /// Gets or sets the registry root 
        /// </summary>       
        string RegistryRoot { get; set; }

        /// <summary>
        /// Saves a registry value
        /// </summary>
        /// <param name="registryKey">the registry path</param>
        /// <param name="keyName">the name of the key</param>
        /// <param name="keyValue">the new value</param>
        void SetRegistryValue(RegistryKey registryKey, string keyName, object keyValue);
    }
}
