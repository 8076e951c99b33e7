using System.ComponentModel;
using System.Windows.Forms;

namespace MineSimulator.Dialog_boxes
{
  /// <summary>
  /// The base user control for all property controls
  /// </summary>
	public class BasePropertyControl : UserControl
	{
		/// <summary>
    /// bool value indicating that data has changed and need to be saved
    /// </summary>
    public bool Dirty;

		private System.ComponentModel.IContainer components;

    /// <summary>
    /// Derived property controls set Dirty when their data changes and override SaveData to store
    /// it.
    /// </summary>
    public BasePropertyControl()
		{
			InitializeComponent();
		}

    /// <summary>
    /// Used to save the changed data. 
    /// </summary>
    /// <param name="error">
    /// An error message that will be shown if the save 
    /// operation fails after the return.
    /// </param>
    /// <returns>
    /// true if data has been saved successfully otherwise false.
    /// </returns>
		public virtual bool SaveData(out string error)
    {
      // The base implementation saves nothing. It reports failure with an empty error, so a
      // control that does not override SaveData never counts as saved.
      error = "";
      return false;
    }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
