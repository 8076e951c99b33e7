using System.Drawing;
using ExtendedPanel;

namespace Extensions
{
    /// <summary>
    /// Contract for controls that keep a separate panel background color and corner style from the
    /// standard control properties.
    /// </summary>
    public interface DualBackgroundControl
    {
        /// <summary>
        ///     Gets/Sets the control background color.
        /// </summary>
        Color PanelBackColor { get; set; }

        
        /// <summary>
        ///     Gets/sets the corner style for the control.
        /// </summary>
        CornerStyle PanelCornerStyle { get; set; } 
     }
}
