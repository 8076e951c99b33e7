/*
 * Provides a property tab that edits the loading-and-transport activity of one or more locations
 * through a single ActivityControl. On construction the control shows the first location's
 * activity, and its background changes colour when another location's activity differs from it.
 * Edits mark the control's Tag. SaveData writes the control's values into the locations only when
 * that mark is set. Paste loads copied data into the tab. The copy button puts the first location
 * on the clipboard, but only when no edits are unsaved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;
using C1.Win.C1Input;
using SyvoLia;
using SimCore;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using SyvoLia.Baseclasses;
using SimDataStorage;

namespace MineSimulator.Property_boxes
{
	public class GeneralLT : PropertyTab
	{
		/// <summary>
		/// Locations edited together. Index 0 is the reference: later entries are compared with it,
		/// and it is cloned for paste and serialized for copy.
		/// </summary>
		private List<ILTobject> LocationList;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label1;
		private MineSimulator.ActivityProperties.ActivityControl activityLoadAndTransport;
		private Panel panelLT;
		private Color ColorDifferent = DataStorage.ColorDifferent;

		public GeneralLT(List<ILTobject> locList, ModelDataHolder modelData) : base(PropertyTabTypeEnum.Production, modelData)
		{
			InitializeComponent();
			this.Init();
			this.LocationList = locList;
			LoadData(LocationList, false);
		}
		private void Init()
		{
			this.Caption = MineSim.LoadingAndTransportCaption;
			this.BackColor = DataStorage.Instance.BackgroundColor;
			this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;
			this.Visible = true;
		}
		public override bool SaveData(out string error)
		{
			error = "";
			List<ILTobject> saveLocList = new List<ILTobject>();
			saveLocList.AddRange(this.LocationList.GetRange(0, LocationList.Count));
			// to avoid crossreferences in the clone!
			saveLocList.Insert(0, (ILTobject)((LocationData)this.LocationList[0]).Clone());
			ILTobject loc = null;
			// A dirty activity control is marked through Tag, because the save loop below writes
			// only when Tag is non-null.
			if(this.activityLoadAndTransport.Dirty)
				this.activityLoadAndTransport.Tag = 1;

			try
			{

				for (int i = 0; i < saveLocList.Count; i++)
				{
					loc = (ILTobject)saveLocList[i];
					string error1 = null;

					if ((this.activityLoadAndTransport.Tag != null) &&
						(activityLoadAndTransport.SaveData(loc.LoadingAndTransportActivity, out error1) == false))
					{
						error += error1;
						// The first failed save stops the loop, and the catch turns the message
						// into the returned error and false, so later locations stay unwritten.
						throw new Exception(error);
					}
				}
			}
			catch (Exception ex)
			{
				error = ex.Message;
				return false;
			}
			return true;
		}
		public override void Paste(object dataObject)
		{
			ILTobject data = (ILTobject)dataObject;
			// Pasted data is applied to a clone of the first location, and the tab's locations
			// stay untouched until SaveData runs.
			ILTobject loc = (ILTobject)((LocationData)this.LocationList[0]).Clone();
			loc.LoadingAndTransportActivity = (Activity)SyvoLia.Baseclasses.Cloner.Clone(data.LoadingAndTransportActivity);
			List<ILTobject> pasteList = new List<ILTobject>();
			pasteList.Add(loc);
			LoadData(pasteList, true);
			// Set after LoadData, because LoadData clears every Tag and the dirty flag; this mark
			// makes the next SaveData write the pasted activity.
			this.activityLoadAndTransport.Tag = 1;
			dirty = true;
		}
		private void LoadData(List<ILTobject> locList, bool paste)
		{
			ILTobject prevLoc = null;
			ILTobject loc = null;
			for (int i = 0; i < locList.Count; i++)
			{
				loc = locList[i];
				if (prevLoc != null)
				{
					// Differing activities only change the background colour, and the control
					// keeps the activity loaded for the first location.
					if (prevLoc.LoadingAndTransportActivity != loc.LoadingAndTransportActivity)
						this.activityLoadAndTransport.BackColor = this.ColorDifferent;
					else
					{
						int tempHeight = this.activityLoadAndTransport.Height;
						this.activityLoadAndTransport.LoadData(null,
							loc.LoadingAndTransportActivity, (LocationData)loc, ModelData);
							tempHeight = this.activityLoadAndTransport.Height - tempHeight;
					}
				}
				else
				{
					int tempHeight = this.activityLoadAndTransport.Height;
					this.activityLoadAndTransport.LoadData(null,
						loc.LoadingAndTransportActivity, (LocationData)loc, ModelData);
					tempHeight = this.activityLoadAndTransport.Height - tempHeight;
				}
				// prevLoc is fixed to the first location, so every later location is compared with
				// the first rather than with its neighbour.
				if (i == 0) prevLoc = loc;
			}
			this.dirty = false;
			// Clearing the Tags means values shown by loading do not count as edits for SaveData.
			ResetTAG(this.Controls);
		}

		/// <summary>
		/// Recurses into containers and clears Tag only on leaf controls, which are the ones
		/// ControlValueChanged marks.
		/// </summary>
		private void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control c in ctr)
			{
				if (c.Controls.Count > 0)
				{
					ResetTAG(c.Controls);
				}
				else
				{
					c.Tag = null;
				}
			}
		}

		private static LoadingBayLocationData LocConverter(LocationData loc)
		{
			return (LoadingBayLocationData)loc;
		}

		public override bool Dirty
		{
			get 
			{
				// Edits inside the activity control count as well as the tab's own dirty flag;
				// this blocks copying and is what the save path checks.
				return activityLoadAndTransport.Dirty || base.Dirty;
			}
		}

		private void ControlValueChanged(object sender, EventArgs e)
		{
			// Ignores changes made while EnableEvents is off, so programmatic updates are not
			// recorded as user edits.
			if(!(this.EnableEvents))
				return;
			((Control)sender).Tag = 1;
			dirty = true;
		}

		private void checkBoxDevelopment_CheckedChanged(object sender, System.EventArgs e)
		{
			ControlValueChanged(sender, e);
		}

		private void checkBoxUnlimitedCapacity_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void buttonCopy_Click(object sender, System.EventArgs e)
		{
			// Copy serializes the stored first location, so unsaved edits would be left out;
			// copying is therefore refused until they are saved.
			if(this.Dirty)
			{
				MessageBox.Show("The copy function is only working on saved data. Reopen this dialog and click this button again!");
				return;
			}
			MemoryStream stream = null;
			BinaryFormatter serializer = new BinaryFormatter();
			try
			{
				byte[] buffer = null;
				stream = new MemoryStream();
				serializer.Serialize(stream, this.LocationList[0]);
				buffer = stream.GetBuffer();
				stream.Close();
				// The serialized bytes go on the clipboard under the "LoadingBay" format name.
				// Serialization errors are swallowed, and the clipboard is left unchanged.
				Clipboard.SetData("LoadingBay", buffer);
			}
			catch(Exception)
			{
			if(stream != null)
				if(stream.CanRead)
					stream.Close();
			}
		}

		private void buttonPaste_Click(object sender, System.EventArgs e)
		{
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralLT));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.panelLT = new System.Windows.Forms.Panel();
			this.activityLoadAndTransport = new MineSimulator.ActivityProperties.ActivityControl();
			this.panelMain.SuspendLayout();
			this.panelLT.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "delete.ico");
			this.imageList1.Images.SetKeyName(1, "Properties.ico");
			// 
			// activityLoadAndTransport
			// 
			this.activityLoadAndTransport.ActivityTypeToShow = SyvoLia.Baseclasses.ActivityTypeEnum.LoadingTransport;
			this.activityLoadAndTransport.BackColor = System.Drawing.Color.Transparent;
			this.activityLoadAndTransport.Dirty = false;
			this.activityLoadAndTransport.GlobalEdit = false;
			this.activityLoadAndTransport.Location = new System.Drawing.Point(6, 19);
			this.activityLoadAndTransport.MaximumHeight = -1;
			this.activityLoadAndTransport.MinimumSize = new System.Drawing.Size(288, 0);
			this.activityLoadAndTransport.Name = "activityLoadAndTransport";
			this.activityLoadAndTransport.PanelColor = System.Drawing.SystemColors.Control;
			this.activityLoadAndTransport.RoundCornersForPanels = true;
			this.activityLoadAndTransport.RoundedCorners = true;
			this.activityLoadAndTransport.ShowMode = MineSimulator.ActivityProperties.ActivityControl.ShowModeEnum.Normal;
			this.activityLoadAndTransport.ShowNothing = false;
			this.activityLoadAndTransport.ShowRoundInterval = false;
			this.activityLoadAndTransport.Size = new System.Drawing.Size(402, 345);
			this.activityLoadAndTransport.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(13, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Loading and transport parameters";
			// 
			// panelLT
			// 
			this.panelLT.AutoScroll = true;
			this.panelLT.Controls.Add(this.label1);
			this.panelLT.Controls.Add(this.activityLoadAndTransport);
			this.panelLT.Location = new System.Drawing.Point(3, 3);
			this.panelLT.Name = "panelLT";
			this.panelLT.Size = new System.Drawing.Size(436, 276);
			this.panelLT.TabIndex = 3;
			// 
			// GeneralLT
			// 
			this.panelMain.Controls.Add(this.panelLT);

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GeneralLT";
			this.panelMain.ResumeLayout(false);
			this.panelLT.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
