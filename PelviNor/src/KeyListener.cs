/*
 * Contract for taking Windows Forms key down, key press and key up events, and for being told
 * which command keys are active.
 */
using System.Windows.Forms;


namespace PelviNor
{
	public interface KeyListener
	{
        void KeyPressed(object sender, KeyEventArgs e);
        /// <summary>
        /// Overload for character input, since KeyPressEventArgs carries the typed character rather
        /// than the key code.
        /// </summary>
        void KeyPressed(object sender, KeyPressEventArgs e);
        void KeyReleased(object sender, KeyEventArgs e);
        void SetActiveKeys(CommandKeySet active_keys);
	}
}
