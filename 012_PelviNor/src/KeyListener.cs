using System.Windows.Forms;


namespace PelviNor
{
	/// <summary>
	/// Receives both KeyDown-style and KeyPress-style events through overloads. Implementers must
	/// handle both signatures and accept the active key set.
	/// </summary>
	public interface KeyListener
	{
        void keyPressed(object sender, KeyEventArgs e);
        void keyPressed(object sender, KeyPressEventArgs e);
        void setActiveKeys(CommandKeySet active_keys);
	}
}
