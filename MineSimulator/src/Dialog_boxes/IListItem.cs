using System;
using System.Windows.Forms;
using System.Drawing;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Interface for node in activity times list.
    /// </summary>
    internal interface IListItem
    {
        /// <summary>
        /// If an activity or event should be simulated.
        /// </summary>
        bool Active { get; set; }
        /// <summary>
        /// Name of the node.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// The ID of the event ot activity
        /// </summary>
        Guid GUID { get; }
        /// <summary>
        /// Active check box on the list item.
        /// </summary>
        CheckBox chActive { get; set; }	//Check box for aktiv/ikke.
        /// <summary>
        /// Whether the list item's text is drawn in bold.
        /// </summary>
        bool Bold { get; set; }
        /// <summary>
        /// Colour of the item's text; read-only, so implementers work it out themselves.
        /// </summary>
        Color TextColor { get; }
    }
}
