/*
 * Lets the user set the drawing unit and choose which layers to import, then reports to an
 * ActionListener with EXPORT. init must run first: it stores the listener and file name, lists the
 * layers all ticked, and resets the scale to 1.0. OK stores the unit, which getScale then returns.
 * Cancel unticks every layer and sends EXPORT once. The "all layers" box and the item ticks are
 * kept in step by checkAllLayers and checkLayer, and getLayers reads the result.
 */
namespace Extensions
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1Input;
	using ExtendedPanel;
	using PelviNor;
	/// <summary>
	/// Summary description for ScaleControl.
	/// </summary>
	public class ScaleControl : UserControl, DualBackgroundControl
	{
		private System.ComponentModel.Container components;
		private C1.Win.C1Input.C1NumericEdit textBoxUnit;
		private System.Windows.Forms.Label labelUnit;
		private System.Windows.Forms.Button buttonAccept;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelUnitTitle;
		private System.Windows.Forms.Label labelLayerTitle;
		private System.Windows.Forms.CheckBox checkBoxAllLayers;
		private global::ExtendedPanel.ExtendedPanel extendedPanelUnits;
		private global::ExtendedPanel.ExtendedPanel extendedPanelLayers;
		private System.Windows.Forms.ListView listViewLayers;
		private System.Windows.Forms.Label labelUnitDescription;		
		/// <summary>
		/// Set by init. close sets it back to null, so the EXPORT sent by Cancel goes out at most
		/// once per init.
		/// </summary>
		private ActionListener manager;
		private string file_name;		
		/// <summary>
		/// Metres per drawing unit, for example 0.001 for a drawing in millimetres. reset sets it
		/// to 1.0, and only accept changes it.
		/// </summary>
		private float unit_length;

		public ScaleControl()
		{ InitializeComponent(); }

		/// <summary>
		/// The getter reads only the units panel. The setter paints both panels and the layer list.
		/// </summary>
		public Color PanelBackColor
		{
			get { return extendedPanelUnits.BackColor; }
			set { extendedPanelUnits.BackColor = value; extendedPanelLayers.BackColor = value; this.listViewLayers.BackColor = value; }
		}

		public CornerStyle PanelCornerStyle
		{
			get { return extendedPanelUnits.CornerStyle; }
			set { extendedPanelUnits.CornerStyle = value; extendedPanelLayers.CornerStyle = value; }
		}

		public void accept()
		{
			// Items past this line throw on a non-numeric Value, so the scale is only replaced
			// when the conversion succeeds; until then getScale keeps the value set by reset().
			unit_length = Convert.ToSingle(this.textBoxUnit.Value);
			// The listener is kept, so OK can be pressed again; close() is what detaches it.
			manager.ActionPerformed(CommandsAndStates.EXPORT); }

		/// <summary>
		/// Because both the box and every item end up unticked, getLayers called after Cancel
		/// returns all false, for example { false, false } for two layers.
		/// </summary>
		public void close()
		{
			if (manager != null)
			{
				// if the application is aborted, all filters are reset.
				checkAllLayers(false);
				// The field is cleared before notifying, so a close() re-entered from the
				// listener, or a later one, does nothing.
				ActionListener tmp = manager;
				manager = null;
				tmp.ActionPerformed(CommandsAndStates.EXPORT);
			}
		}

		public string getFile()
			{ return file_name; }

		public bool[] getLayers()
		{
			// A null result means "all layers"; otherwise entry i matches the i-th graph passed to
			// init.
			if (checkBoxAllLayers.Checked)
				return null;
			else
			{
				// With three layers, only the second ticked and the box clear, the result is {
				// false, true, false }.
				int list = this.listViewLayers.Items.Count;
				bool[] layers = new bool[list];

				for (int i = 0; i < list; ++i)
					layers[i] = this.listViewLayers.Items[i].Checked;
				return layers;
			}
		}
		
		public float getScale()
			{ return unit_length; }
		
		/// <summary>
		/// layers holds Graph objects. Each one's layerID is matched by ID in layerList, and that
		/// entry's LayerName becomes the item, so item order follows layers and not layerList.
		/// </summary>
		public void init(ActionListener manager, string file, ArrayList layers, List<SyvoLia.Baseclasses.LayerInfo> layerList)
		{
			this.manager = manager;
			this.file_name = file;
			int list_size = layers.Count;

			if (list_size > 0)
			{
				for (int i = 0; i < list_size; ++i)
				{
					int j = 0;
					// only the layer IDs are stored
					while(j < layerList.Count && layerList[j].ID != ((SyvoLia.Baseclasses.Graph) layers[i]).layerID)
						j++;
					ListViewItem lview = this.listViewLayers.Items.Add(layerList[j].LayerName);
					lview.Checked = true;
				}

				// Every item starts ticked and so does the box, so getLayers returns null until
				// the user changes something.
				this.checkBoxAllLayers.Checked = true;
			}
			this.MouseEnter += new EventHandler(mouseEntered);
			// Each init puts the scale back to 1.0, which drops any value from an earlier accept.
			reset();
		}

		private void checkAllLayers(bool selected)
		{
			// The box has AutoCheck off, so its state changes only here and in checkLayer. It is
			// set before the items so their ItemCheck events leave it as it is.
			checkBoxAllLayers.Checked = selected;
			int list = listViewLayers.Items.Count;
			for (int i = 0; i < list; ++i)
				listViewLayers.Items[i].Checked = selected;
		}

		private void checkLayer(int layer_index, bool selected)
		{
			if (!selected)
			{
				// ItemCheck fires before the item changes, so the item at layer_index still shows
				// its old state; the loop below skips it for that reason.
				if (checkBoxAllLayers.Checked)
					checkBoxAllLayers.Checked = false;
			}
			else
			{
				if (!checkBoxAllLayers.Checked)
				{
					// For example, with three items where 0 and 2 are ticked and the box is clear,
					// ticking item 1 skips index 1, finds the rest ticked and sets the box.
					int list_size = listViewLayers.Items.Count;

					bool all_selected = true;
					for (int i = 0; i < list_size && all_selected != false; ++i)
						if (i != layer_index && !listViewLayers.Items[i].Checked)
							all_selected = false;
					checkBoxAllLayers.Checked = all_selected;
				}
			}
		}
	
		private void reset()
		{
			unit_length = 1.0f;
			this.textBoxUnit.Value = unit_length;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonAccept = new System.Windows.Forms.Button();
			this.labelUnit = new System.Windows.Forms.Label();
			this.textBoxUnit = new C1.Win.C1Input.C1NumericEdit();
			this.labelUnitDescription = new System.Windows.Forms.Label();
			this.extendedPanelUnits = new global::ExtendedPanel.ExtendedPanel();
			this.labelUnitTitle = new System.Windows.Forms.Label();
			this.extendedPanelLayers = new global::ExtendedPanel.ExtendedPanel();
			this.listViewLayers = new System.Windows.Forms.ListView();
			this.checkBoxAllLayers = new System.Windows.Forms.CheckBox();
			this.labelLayerTitle = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.textBoxUnit)).BeginInit();
			this.extendedPanelUnits.SuspendLayout();
			this.extendedPanelLayers.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonAccept
			// 
			this.buttonAccept.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonAccept.Location = new System.Drawing.Point(128, 280);
			this.buttonAccept.Name = "buttonAccept";
			this.buttonAccept.Size = new System.Drawing.Size(75, 23);
			this.buttonAccept.TabIndex = 19;
			this.buttonAccept.Text = "OK";
			this.buttonAccept.Click += new System.EventHandler(this.accept);
			// 
			// labelUnit
			// 
			this.labelUnit.Location = new System.Drawing.Point(112, 40);
			this.labelUnit.Name = "labelUnit";
			this.labelUnit.Size = new System.Drawing.Size(40, 20);
			this.labelUnit.TabIndex = 18;
			this.labelUnit.Text = "meter";
			this.labelUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.textBoxUnit.Label = this.labelUnit;
			this.textBoxUnit.Location = new System.Drawing.Point(20, 40);
			this.textBoxUnit.Name = "textBoxUnit";
			this.textBoxUnit.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
																									  new C1.Win.C1Input.ValueInterval(new System.Decimal(new int[] {0, 0, 0, 0}), null, false, true)});
			this.textBoxUnit.Size = new System.Drawing.Size(88, 20);
			this.textBoxUnit.TabIndex = 16;
			this.textBoxUnit.Tag = null;
			this.textBoxUnit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.textBoxUnit.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
			// 
			// labelUnitDescription
			// 
			this.labelUnitDescription.Location = new System.Drawing.Point(16, 72);
			this.labelUnitDescription.Name = "labelUnitDescription";
			this.labelUnitDescription.Size = new System.Drawing.Size(240, 40);
			this.labelUnitDescription.TabIndex = 17;
			this.labelUnitDescription.Text = "Enter the unit used in the original drawing, expressed in meter. For instance 1.0" +
				" for meter, or 0.001 for millimeter.";
			// 
			// extendedPanelUnits
			// 
			this.extendedPanelUnits.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.extendedPanelUnits.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelUnits.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelUnits.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanelUnits.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelUnits.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelUnits.Controls.Add(this.labelUnitTitle);
			this.extendedPanelUnits.Controls.Add(this.labelUnit);
			this.extendedPanelUnits.Controls.Add(this.textBoxUnit);
			this.extendedPanelUnits.Controls.Add(this.labelUnitDescription);
			this.extendedPanelUnits.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelUnits.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelUnits.Location = new System.Drawing.Point(16, 152);
			this.extendedPanelUnits.Name = "extendedPanelUnits";
			this.extendedPanelUnits.ShowCaption = false;
			this.extendedPanelUnits.Size = new System.Drawing.Size(264, 120);
			this.extendedPanelUnits.TabIndex = 19;
			// 
			// labelUnitTitle
			// 
			this.labelUnitTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelUnitTitle.Location = new System.Drawing.Point(16, 16);
			this.labelUnitTitle.Name = "labelUnitTitle";
			this.labelUnitTitle.Size = new System.Drawing.Size(100, 23);
			this.labelUnitTitle.TabIndex = 20;
			this.labelUnitTitle.Text = "Drawing units";
			// 
			// extendedPanelLayers
			// 
			this.extendedPanelLayers.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.extendedPanelLayers.BorderColor = System.Drawing.Color.Gray;
			this.extendedPanelLayers.CaptionColorOne = System.Drawing.Color.White;
			this.extendedPanelLayers.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.extendedPanelLayers.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.extendedPanelLayers.CaptionTextColor = System.Drawing.Color.Black;
			this.extendedPanelLayers.Controls.Add(this.listViewLayers);
			this.extendedPanelLayers.Controls.Add(this.checkBoxAllLayers);
			this.extendedPanelLayers.Controls.Add(this.labelLayerTitle);
			this.extendedPanelLayers.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.extendedPanelLayers.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.extendedPanelLayers.Location = new System.Drawing.Point(16, 16);
			this.extendedPanelLayers.Name = "extendedPanelLayers";
			this.extendedPanelLayers.ShowCaption = false;
			this.extendedPanelLayers.Size = new System.Drawing.Size(264, 128);
			this.extendedPanelLayers.TabIndex = 20;
			// 
			// listViewLayers
			// 
			this.listViewLayers.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewLayers.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.listViewLayers.BackColor = System.Drawing.SystemColors.Control;
			this.listViewLayers.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listViewLayers.CheckBoxes = true;
			this.listViewLayers.Location = new System.Drawing.Point(16, 60);
			this.listViewLayers.Name = "listViewLayers";
			this.listViewLayers.Size = new System.Drawing.Size(240, 64);
			this.listViewLayers.TabIndex = 23;
			this.listViewLayers.UseCompatibleStateImageBehavior = false;
			this.listViewLayers.View = System.Windows.Forms.View.List;
			this.listViewLayers.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkLayer);
			// 
			// checkBoxAllLayers
			// 
			this.checkBoxAllLayers.AutoCheck = false;
			this.checkBoxAllLayers.AutoSize = true;
			this.checkBoxAllLayers.Checked = true;
			this.checkBoxAllLayers.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxAllLayers.Location = new System.Drawing.Point(18, 40);
			this.checkBoxAllLayers.Name = "checkBoxAllLayers";
			this.checkBoxAllLayers.Size = new System.Drawing.Size(98, 17);
			this.checkBoxAllLayers.TabIndex = 22;
			this.checkBoxAllLayers.Text = "Import all layers";
			this.checkBoxAllLayers.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkAllLayers);
			// 
			// labelLayerTitle
			// 
			this.labelLayerTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLayerTitle.Location = new System.Drawing.Point(16, 16);
			this.labelLayerTitle.Name = "labelLayerTitle";
			this.labelLayerTitle.Size = new System.Drawing.Size(100, 23);
			this.labelLayerTitle.TabIndex = 20;
			this.labelLayerTitle.Text = "Layers";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.Location = new System.Drawing.Point(208, 280);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 21;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.close);
			// 
			// ScaleControl
			// 
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.extendedPanelLayers);
			this.Controls.Add(this.extendedPanelUnits);
			this.Controls.Add(this.buttonAccept);
			this.Name = "ScaleControl";
			this.Size = new System.Drawing.Size(296, 312);
			((System.ComponentModel.ISupportInitialize)(this.textBoxUnit)).EndInit();
			this.extendedPanelUnits.ResumeLayout(false);
			this.extendedPanelLayers.ResumeLayout(false);
			this.extendedPanelLayers.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// With AutoCheck off, Checked still holds the state from before the click, so negating it
		/// toggles the box and all items together.
		/// </summary>
		private void checkAllLayers(object sender, MouseEventArgs e)
			{ checkAllLayers(!((CheckBox) sender).Checked); }

		private void checkLayer(object sender, ItemCheckEventArgs e)
			{ checkLayer(e.Index, e.NewValue == CheckState.Checked); }

		private void checkLayer(object sender, ItemCheckedEventArgs e) { }

		public void close(object sender, EventArgs e)
			{ close(); }

		private void accept(object sender, EventArgs e)
			{ accept(); }

		private void accept(object sender, KeyPressEventArgs e)
		{
			// Keys.Escape and Keys.Enter cast to char are the escape and carriage-return
			// characters, which ToUpper leaves unchanged.
			switch(System.Char.ToUpper(e.KeyChar))
			{
				case ((char) Keys.Escape): close(); break;
				case ((char) Keys.Enter): accept(); break;
			}
		}

		public void mouseEntered(object sender, EventArgs e)
		{ this.Focus(); }
	}
}
