using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SyvoLia;
using SyvoLia.Baseclasses;

namespace MineSimulator.Controls
{
	/// <summary>
	/// Summary description for OptionPropertyPage.
	/// </summary>
	public class OptionPropertyPage : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Reference to the graphical image
		/// </summary>
		public System.Drawing.Bitmap Image;
		/// <summary>
		/// Reference to the model data. Here for providing it to the page.
		/// </summary>
		protected ModelDataHolder ModelData;


		/// <summary>
		/// While false, OnControlValueChanged leaves dirty untouched; keep it false while filling
		/// controls from ModelData so loading is not taken as an edit.
		/// </summary>
		protected bool EnableEvents = false;	// Flag to enable events. Do not set them on during loading of data.
		/// <summary>
		/// Set if any value in the page changes
		/// </summary>
		protected bool dirty = false;
		public string PageName = "";
		/// <summary>
		/// Get the dirty-flag
		/// </summary>
		public virtual bool Dirty
		{
			// Read-only; in this class only OnControlValueChanged sets dirty, and only ever to
			// true.
			get
			{
				return this.dirty;
			}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public OptionPropertyPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// The parameterless constructor leaves ModelData null and PageName empty, so pages that
		/// read the model need this one.
		/// </summary>
		public OptionPropertyPage(SyvoLia.Baseclasses.ModelDataHolder modelData, string pageName)
		{
			InitializeComponent();
			this.ModelData = modelData;
            this.PageName = pageName;
        }

        /// <summary>
		/// Save data in model. Overwrite in derived classes.
		/// </summary>
		/// <returns></returns>
		public virtual bool SaveData(out string error)
		{
			// A page that does not override SaveData reports failure with this message rather than
			// appearing to save.
			error = "Not implemented!";
			return false;
		}

		/// <summary>
		/// Event handler when some value changes in page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnControlValueChanged(object sender, System.EventArgs e)
		{
			if(this.EnableEvents)
				this.dirty = true;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			// 
			// OptionPropertyPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

		}
		#endregion

	}
}
