/*
 * Bundles a display text with a plugin Guid and an integer ID, all three filled in by the
 * constructor.
 */
using System;

namespace MineSimulator.Forms
{
    public class WorkModeItem
    {
        public int ID;
        public string Text = "";
        public Guid PluginID = Guid.Empty;
        public WorkModeItem(string text, Guid pluginID, int id) 
        {
            this.Text = text;
            this.ID = id;
            this.PluginID = pluginID;
        }
        /// <summary>
        /// Returns only Text, so the item's string form leaves out PluginID and ID.
        /// </summary>
        public override string ToString() 
        {
            return Text;
        }
    }
}
