using System.Windows.Forms;

namespace SimDataStorage.PropertyBoxes
{
    /// <summary>
    /// Base of the small property boxes: a panel that checks and saves its data and can show its
    /// advanced controls.
    /// </summary>
    public class PropertyBox : UserControl
    {
        /// <summary>
        /// Whether the advanced controls are shown.
        /// </summary>
        protected bool showAdvancedControls;

        /// <summary>
        /// Set by a subclass once its data is loaded; until then it neither verifies nor saves.
        /// </summary>
        protected bool DataLoaded;

        /// <summary>
        /// Shows or hides the advanced controls; a subclass resizes its panels and then sets this.
        /// </summary>
        public virtual bool ShowAdvancedControls
        {
            get { return showAdvancedControls; }
            set { showAdvancedControls = value; }
        } // ShowAdvancedControls

        /// <summary>
        /// Verifies the data.
        /// </summary>
        /// <returns>true if the data is valid; the error message, if any, is returned in error.</returns>
        public virtual bool Verify(out string error)
        {
            error = "";
            return true;
        } // Verify

        /// <summary>
        /// Saves the data of the property box to its object.
        /// </summary>
        /// <returns>true if the data was saved; the error message, if any, is returned in error.</returns>
        public virtual bool SaveData(out string error)
        {
            error = "";
            return true;
        } // SaveData
    } // Class PropertyBox
} // Namespace SimDataStorage.PropertyBoxes
