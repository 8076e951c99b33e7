/*
 * Callback contract: an implementer receives each SceneEvent that is passed to Notify.
 */
using System.Windows.Forms;

namespace PelviNor
{
	public interface SceneListener
	{
		void Notify(SceneEvent action);
	}
}
