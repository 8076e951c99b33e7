using System;

namespace MineSimulator
{
    /// <summary>
    /// The class where work mode definitions are stored
    /// </summary>
    public class WorkModeItem
    {
        public int ID;

        public string Text = "";
        public Guid PluginID = Guid.Empty; // PluginID is empty means it is standard plugin

        public WorkModeItem(string text, Guid pluginID, int id)
        {
            Text = text;
            ID = id;
            PluginID = pluginID;
        }

        /// <summary>
        /// Returning Text makes list controls that show the item display its text rather than the
        /// type name.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
