using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MineSimulator.Dialog_boxes
{
  /// <summary>
  /// A property grid implementation that adds additional features such as read only behavior to the grid.
  /// </summary>
	public class CustomPropertyGrid : PropertyGrid
	{
		private bool readOnly;
		private System.ComponentModel.IContainer components;

    /// <summary>
    /// Constructor
    /// </summary>
		public CustomPropertyGrid()
		{
			InitializeComponent();
		}

    /// <summary>
    /// bool value for read only behavior
    /// </summary>
    public bool ReadOnly
    {
      get { return readOnly; }
      set 
      { 
        readOnly = value;
        // Changing the flag re-marks the object already shown, so no reselect is needed.
        SetObjectAsReadOnly(SelectedObject, readOnly);
      }
    }

    protected override void OnSelectedObjectsChanged(EventArgs e)
    {
      // The object is marked before the base raises the event, so handlers see the new read-only
      // state.
      SetObjectAsReadOnly(SelectedObject, readOnly);
      base.OnSelectedObjectsChanged (e);
    }

    /// <summary>
    /// Used to set read only behavior to all entrie properties in the selected object
    /// </summary>
    private void SetObjectAsReadOnly(object selectedObject, bool isReadOnly)
    {
      if (SelectedObject != null)
      {
      // A ReadOnlyAttribute added to the instance's type description makes the grid show every
      // property as read-only. Refresh redraws the grid so the change shows.
      System.ComponentModel.TypeDescriptor.AddAttributes(SelectedObject,
        new System.ComponentModel.ReadOnlyAttribute(readOnly));
      Refresh();
      }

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
