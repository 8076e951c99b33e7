/*
 * Edits the model's defined attributes. LoadData clones ModelDataHolder.DefinedAttributes into a
 * working list and shows it in a sorted list box. Selecting an entry builds a new property control
 * inside the group box. New, Rename and Remove change both the working list and the list box, and
 * pending edits in the property control are saved before the selection moves, in Verify and in
 * SaveData. SaveData passes the working list to the callback given to the constructor. With the
 * run-time feature, the editing buttons are hidden and the property control is disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyvoLia.Baseclasses;
using MineSimulator.Controls;
using ExtendedPanel;


namespace MineSimulator.Forms
{
	public class AttributeForm : SubScreenBase 
	{
		public delegate void SaveAttributeDelegate(AttributeList list);
		/// <summary>
		/// Working copy of the attributes. It is null when none are defined, until New creates a
		/// list.
		/// </summary>
		AttributeList Attributes;
		/// <summary>
		/// Last selection the handler processed, or -1 for none. It lets a failed save put the old
		/// selection back and skips rebuilding when the index has not really changed.
		/// </summary>
		int SelectedIndex = -1;
		/// <summary>
		/// Cleared only while the catch block restores the old selection, so any nested
		/// SelectedIndexChanged raised by that restore does not save again.
		/// </summary>
		bool ShallSaveItem = true;

		UserDefinedAttributeControl CurrentAttributeControl = null;
		bool RunTime = false;
		SaveAttributeDelegate SaveAttributeCallback;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonRename;
		private System.Windows.Forms.ListBox listBoxAttributes;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Label labelAttributes;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.GroupBox groupBoxProperties;
		private System.Windows.Forms.Label labelInfotext;
		private ExtendedPanel.ExtendedPanel panelControls;

		/// <summary>
		/// InitializeComponent must run before Init and LoadData, because both use the controls.
		/// LoadData does not use the callback, so it is set last.
		/// </summary>
		public AttributeForm(ModelDataHolder modelData,SaveAttributeDelegate callback):base(FormTypeEnum.Attributes)
		{
			InitializeComponent();
			Init();
			LoadData(modelData);
			SaveAttributeCallback = callback;
		}

		void Init()
		{
			// In run-time mode attributes can only be viewed: the buttons are hidden here and
			// PrintAttributeProperties disables each property control.
			if(CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.RunTime))
			{
				buttonNew.Visible = buttonRemove.Visible = buttonRename.Visible = false;
				RunTime = true;
			}
			this.formName = MineSim.AttributeForm_MainCaption_Text;
            this.BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
            panelControls.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;
		}

		public override void LoadData(ModelDataHolder modelData)
		{
			base.LoadData(modelData);

			// The clone keeps edits away from the defined attributes until SaveData hands the copy
			// to the callback.
			if(ModelDataHolder.DefinedAttributes != null )
			{
				Attributes = (AttributeList)SyvoLia.Baseclasses.Cloner.Clone(ModelDataHolder.DefinedAttributes);
				FillDefinedAttributes(Attributes);

				if(listBoxAttributes.Items.Count > 0)
				{
					// Setting the selection raises SelectedIndexChanged, which builds the property
					// control for the first item.
					listBoxAttributes.SelectedIndex = 0;
				}
			}
			else
			{
				Attributes = null;
			}
			// Reset after filling and selecting, since both can mark the form dirty.
			dirty = false;
			EnableEvents = true;
		}

		public override bool Verify(out string error)
		{
			error = "";

			if(Dirty)
			{
				string error1 = "";
				try
				{
					// Pending edits in the open property control are written into its definition
					// before the form reports success.
					if(CurrentAttributeControl != null && CurrentAttributeControl.Dirty)
					{
						if(!CurrentAttributeControl.SaveData(out error1))
						{
							error += "Error when saving current attribute:" + error1;
							return false;
						}
					}

					for(int i=0;i<listBoxAttributes.Items.Count;i++)
					{
						// Casts each list item. An item that is not an AttributeDefinition throws,
						// and the catch turns that into an error.
						AttributeDefinition d = (AttributeDefinition)listBoxAttributes.Items[i];
					}
				}
				catch(Exception e)
				{
					error += "Error in verify for attributes form:" + e.Message;
				}
			}
			// Success depends only on error staying empty, so an exception caught above also
			// returns false.
			if(error == "")
			{
				return true;
			}
			return false;
		}

		public override void SaveData()
		{
			// Pending edits in the property control are written first; MainForm saves a screen
			// through SaveData alone.
			string error;
			// Any error from the control's SaveData is ignored here, and its dirty flag is cleared
			// either way.
			if(CurrentAttributeControl != null && CurrentAttributeControl.Dirty)
			{
				CurrentAttributeControl.SaveData(out error);
				CurrentAttributeControl.Dirty = false;
			}
			base.SaveData();

			// The callback receives the working copy, which is null if nothing was defined and
			// nothing was added.
			SaveAttributeCallback(Attributes);
		}

		UserDefinedAttributeControl GetPropertyWindow(SyvoLia.Baseclasses.AttributeDefinition la)
		{
			return new UserDefinedAttributeControl(la);
		}

		void PrintAttributeProperties(AttributeDefinition la)
		{
			// Building and adding a control marks the form dirty, so the earlier state is captured
			// to restore afterwards.
			bool wasDirty = dirty;
			if(CurrentAttributeControl != null)
			{
				groupBoxProperties.Controls.Remove(CurrentAttributeControl);
			}
			CurrentAttributeControl = GetPropertyWindow(la);

			// Set the attribute control to a zero pos at the properties-control, clientpos...
			CurrentAttributeControl.Location =  new Point(2,15);

			if(RunTime)
				CurrentAttributeControl.Enabled = false;

			groupBoxProperties.Controls.Add(CurrentAttributeControl);
			if(wasDirty == false)dirty = false; // Everything you do in code will set it to dirty...
		}

		void FillDefinedAttributes(AttributeList list)
		{
			for(int i=0;i<list.Count;i++)
			{
				listBoxAttributes.Items.Add(list[i]);
			}
		}

		#region dirty

		public override bool Dirty
		{
			get
			{
				// A dirty property control makes the form dirty, and the flag stays set until
				// something clears it.
				if(CurrentAttributeControl != null && CurrentAttributeControl.Dirty)
					dirty = true;

				return base.Dirty;
			}
			set
			{
				base.Dirty = value;
			}
		}
		#endregion

		#region eventhandlers

		private void listBoxAttributes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool enabled = (listBoxAttributes.SelectedIndex >= 0);
			// Setting the same index again, as the restore steps do, skips the save and rebuild.
			if(listBoxAttributes.SelectedIndex >= 0 && listBoxAttributes.SelectedIndex != SelectedIndex)
			{
				bool ok = true;

				string error;
				try
				{
					if(CurrentAttributeControl != null && CurrentAttributeControl.Dirty && ShallSaveItem)
					{
						error = "";
						if(!CurrentAttributeControl.SaveData(out error))
						{
							MessageBox.Show("Error when saving attribute:" + error,"Attribute error",
								MessageBoxButtons.OK,MessageBoxIcon.Error);
							// Restore the old selection
							listBoxAttributes.SelectedIndex = SelectedIndex;
							// Returning before SelectedIndex is updated keeps the old index
							// recorded. The restored selection then equals it, so the nested event
							// rebuilds nothing.
							return;
						}
					}
				}
				catch
				{
					ShallSaveItem = false;
					// Restore the old selection
					listBoxAttributes.SelectedIndex = SelectedIndex;
					ShallSaveItem = true;
					return;
				}

				AttributeDefinition la = (AttributeDefinition)listBoxAttributes.Items[listBoxAttributes.SelectedIndex];
				if(ok)
				{
					PrintAttributeProperties(la);
				}
			}
			else if(listBoxAttributes.SelectedIndex < 0)
			{
				// -1 Or similar
				if(CurrentAttributeControl != null)
				{
					groupBoxProperties.Controls.Remove(CurrentAttributeControl);
				}
			}
			// Recorded on every normal path, including -1 after the property control is removed.
			SelectedIndex = listBoxAttributes.SelectedIndex;

			buttonRemove.Enabled = buttonRename.Enabled = enabled;
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			AttributeDefinition la = new AttributeDefinition(Guid.Empty,"New attribute");

			bool ok = true;
			DialogResult d = DialogResult.Cancel;
			InputForm f = new InputForm(la.Name, "Enter a new name for the attribute.", "Attribute name", InputForm.InputModeEnum.Normal);
			// The dialog reopens until the user enters a name that CHelper.CheckString accepts, or
			// cancels.
			do
			{
				ok = true;
				d = f.ShowDialog(this);
				if(d == DialogResult.OK)
				{
					if(!SimCore.CHelper.Instance.CheckString(f.Answer))
					{
						MessageBox.Show(string.Format("The name {0} isn't a valid attribute name!",f.Answer),"Name error",
							MessageBoxButtons.OK,MessageBoxIcon.Warning);
						ok = false;
					}
				}
			}while(!ok);
			
			if(d == DialogResult.OK)
			{
				int selected = listBoxAttributes.SelectedIndex;
				la.Name = f.Answer;
				if(Attributes == null)
				{
					Attributes = new AttributeList();
				}
				Attributes.Add(la);

				// Items.Add returns the sorted position. For example, adding "Beta" to "Alpha" and
				// "Gamma" returns 1.
				int newPos = listBoxAttributes.Items.Add(la);

				if(selected != newPos)
				{
					listBoxAttributes.SelectedIndex = newPos;
				}
				else 		// the construction is sorted, so the selectedindex wont change if newPos = Selectedindex = -1
				{
					listBoxAttributes.SelectedIndex = newPos;			// Calls setselection
					PrintAttributeProperties(la);
				}
				dirty = true;
			}
		}

		private void buttonRename_Click(object sender, System.EventArgs e)
		{
			AttributeDefinition la = (AttributeDefinition)listBoxAttributes.Items[listBoxAttributes.SelectedIndex];

			string error;
			// Unsaved edits are written first, because PrintAttributeProperties below replaces the
			// control holding them. A failed save cancels the rename.
			if(CurrentAttributeControl != null && CurrentAttributeControl.Dirty)
			{
				if(!CurrentAttributeControl.SaveData(out error))
				{
					MessageBox.Show("Error when saving current attribute:" + error,"Attribute error",
						MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
			}

			InputForm f = new InputForm(la.Name, "Enter a new name for the attribute.", "Attribute name", InputForm.InputModeEnum.Normal);
			if(f.ShowDialog(this) == DialogResult.OK)
			{
				if(!SimCore.CHelper.Instance.CheckString(f.Answer))
				{
					MessageBox.Show(string.Format("The name {0} isn't a valid attribute name!",f.Answer),"Name error",
						MessageBoxButtons.OK,MessageBoxIcon.Warning);
					return;
				}

				la.Name = f.Answer;
				// Removing and re-adding the item lets the sorted list box move the renamed entry.
				// The index returned by Add becomes the selection.
				listBoxAttributes.Items.RemoveAt(listBoxAttributes.SelectedIndex);
				listBoxAttributes.SelectedIndex = listBoxAttributes.Items.Add(la);
				listBoxAttributes.Refresh();
				// The control is rebuilt explicitly so it shows the renamed definition.
				PrintAttributeProperties(la);
				dirty = true;
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			AttributeDefinition la = (AttributeDefinition)listBoxAttributes.Items[listBoxAttributes.SelectedIndex];

			string m = string.Format("Do you want to remove the attribute {0}?\nThis will affect all simulation which uses this attribute!",la.Name);
			if(MessageBox.Show(m, "Remove attribute", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
			{
				// The definition is removed from both the working list and the list box.
				// Afterwards the first remaining item is selected; if none remain, nothing is
				// selected.
				Attributes.Remove(la);
				listBoxAttributes.Items.RemoveAt(listBoxAttributes.SelectedIndex); 
				dirty = true;

				if(listBoxAttributes.Items.Count > 0)
				{
					listBoxAttributes.SelectedIndex = 0; 
				}
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only when disposing is true. The base class then
			// releases its own resources.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.buttonRename = new System.Windows.Forms.Button();
			this.listBoxAttributes = new System.Windows.Forms.ListBox();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.labelAttributes = new System.Windows.Forms.Label();
			this.buttonNew = new System.Windows.Forms.Button();
			this.groupBoxProperties = new System.Windows.Forms.GroupBox();
			this.labelInfotext = new System.Windows.Forms.Label();
			this.panelControls = new ExtendedPanel.ExtendedPanel();
			this.groupBoxProperties.SuspendLayout();
			this.panelControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonRename
			// 
			this.buttonRename.Enabled = false;
			this.buttonRename.Location = new System.Drawing.Point(12, 65);
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.Size = new System.Drawing.Size(64, 23);
			this.buttonRename.TabIndex = 5;
			this.buttonRename.Text = "Rename...";
			this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
			// 
			// listBoxAttributes
			// 
			this.listBoxAttributes.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left));
			this.listBoxAttributes.Location = new System.Drawing.Point(82, 35);
			this.listBoxAttributes.Name = "listBoxAttributes";
			this.listBoxAttributes.Size = new System.Drawing.Size(120, 290);
			this.listBoxAttributes.Sorted = true;
			this.listBoxAttributes.TabIndex = 8;
			this.listBoxAttributes.SelectedIndexChanged += new System.EventHandler(this.listBoxAttributes_SelectedIndexChanged);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Enabled = false;
			this.buttonRemove.Location = new System.Drawing.Point(12, 97);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(64, 23);
			this.buttonRemove.TabIndex = 6;
			this.buttonRemove.Text = "Remove...";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// labelAttributes
			// 
			this.labelAttributes.Location = new System.Drawing.Point(84, 9);
			this.labelAttributes.Name = "labelAttributes";
			this.labelAttributes.Size = new System.Drawing.Size(100, 16);
			this.labelAttributes.TabIndex = 7;
			this.labelAttributes.Text = "Attributes";
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(12, 33);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(64, 23);
			this.buttonNew.TabIndex = 4;
			this.buttonNew.Text = "New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// groupBoxProperties
			// 
			this.groupBoxProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxProperties.Controls.Add(this.labelInfotext);
			this.groupBoxProperties.Location = new System.Drawing.Point(210, 33);
			this.groupBoxProperties.Name = "groupBoxProperties";
			this.groupBoxProperties.Size = new System.Drawing.Size(238, 292);
			this.groupBoxProperties.TabIndex = 9;
			this.groupBoxProperties.TabStop = false;
			this.groupBoxProperties.Text = "Attribute properties";
			// 
			// labelInfotext
			// 
			this.labelInfotext.Location = new System.Drawing.Point(55, 64);
			this.labelInfotext.Name = "labelInfotext";
			this.labelInfotext.Size = new System.Drawing.Size(200, 64);
			this.labelInfotext.TabIndex = 2;
			this.labelInfotext.Text = "No attribute selected";
			this.labelInfotext.Visible = false;
			// 
			// panelControls
			// 
			((ExtendedPanel.CornerCtrl)this.panelControls).BorderColor = System.Drawing.Color.Gray;
			this.panelControls.CaptionColorOne = System.Drawing.Color.White;
			this.panelControls.CaptionColorTwo = System.Drawing.Color.FromArgb(((System.Byte)(155)), ((System.Byte)(255)), ((System.Byte)(165)), ((System.Byte)(0)));
			this.panelControls.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelControls.CaptionTextColor = System.Drawing.Color.Black;
			this.panelControls.Controls.Add(this.groupBoxProperties);
			this.panelControls.Controls.Add(this.buttonNew);
			this.panelControls.Controls.Add(this.buttonRename);
			this.panelControls.Controls.Add(this.labelAttributes);
			this.panelControls.Controls.Add(this.listBoxAttributes);
			this.panelControls.Controls.Add(this.buttonRemove);
			this.panelControls.DirectionCtrlColor = System.Drawing.Color.DarkGray;
			this.panelControls.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
			this.panelControls.Location = new System.Drawing.Point(8, 8);
			this.panelControls.Name = "panelControls";
			this.panelControls.ShowCaption = false;
			this.panelControls.Size = new System.Drawing.Size(468, 328);
			this.panelControls.TabIndex = 10;
			// 
			// AttributeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControls);
			this.Name = "AttributeForm";
			this.Size = new System.Drawing.Size(487, 350);
			this.groupBoxProperties.ResumeLayout(false);
			this.panelControls.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
