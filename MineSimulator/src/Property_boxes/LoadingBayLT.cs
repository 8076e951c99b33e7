/*
 * Shows and edits the loading-and-transport activity and the "do not load from this" flag for one
 * or more loading-bay locations. The constructor casts the given locations and LoadData fills the
 * controls from them, marking values that differ from the first location with ColorDifferent, then
 * clears the Tag of every control without children. Edits set a control's Tag to 1 and raise the
 * dirty flag. SaveData writes back only tagged settings. Paste loads one edited copy and tags both
 * controls, so a later save applies it to every location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ExtendedPanel;
using SimDataStorage;
using SyvoLia.Baseclasses;

namespace MineSimulator.Property_boxes
{
	public partial class LoadingBayLT: PropertyTab
	{
		private List<LoadingBayLocationData> LocationList;

		Color ColorDifferent = DataStorage.ColorDifferent;

		public LoadingBayLT(List<LocationData> locList, ModelDataHolder modelData): base(PropertyTabTypeEnum.Production, modelData)
		{
			InitializeComponent();
			Init();

			this.LocationList = locList.ConvertAll(LocConverter);
			LoadData(LocationList, false);
		}

		public override bool Dirty
		{
			get
			{
				// Unsaved changes held inside the activity editor count as well as this tab's own
				// flag.
				return (activityLoadAndTransport.Dirty | base.Dirty);
			}
		}

		void Init()
		{
			Caption = MineSim.LoadingAndTransportCaption;
			this.BackColor = DataStorage.Instance.BackgroundColor;
			panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor; 
			this.Visible = true;
		}

		public override bool SaveData(out string error)
		{
			error = "";
			List<LoadingBayLocationData> list = new List<LoadingBayLocationData>();
			LoadingBayLocationData template = null;
			string errText;
			// The working list holds every location plus, at index 0, a clone of the first one,
			// which receives the same values but is not part of LocationList.
			list.AddRange(this.LocationList.GetRange(0, this.LocationList.Count));	// hack!
			list.Insert(0, (LoadingBayLocationData)LocationList[0].Clone());

			// An edited activity editor is tagged here so the loop below writes it even if no
			// change event tagged it.
			if (activityLoadAndTransport.Dirty)
			{
				activityLoadAndTransport.Tag = 1;
			}
			try
			{
				for (int i = 0; i < list.Count; i++)
				{
					template = list[i];
					if (activityLoadAndTransport.Tag != null)
						if (!activityLoadAndTransport.SaveData(template.LoadingAndTransportActivity, out errText))
						{
							error += errText;
							// Throwing stops the loop, so locations before the failing one keep
							// the values already written.
							throw (new Exception(error));
						}
					if (checkBoxDoNotLoadFromThis.Tag != null)
						template.AllowLoadingFromThis = !checkBoxDoNotLoadFromThis.Checked;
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
			LoadingBayLocationData loadingBay = (LoadingBayLocationData)dataObject;
			// Cloning the first location keeps its other fields, and only the activity, the
			// loading flag and the visibility come from the pasted data.
			LoadingBayLocationData locTemplate = (LoadingBayLocationData)LocationList[0].Clone();
			locTemplate.SetLTActivity(loadingBay.LoadingAndTransportActivity);
			locTemplate.AllowLoadingFromThis = loadingBay.AllowLoadingFromThis;

			locTemplate.Visible = loadingBay.Visible;
			locTemplate.VisibleByUser = loadingBay.VisibleByUser;

			List<LoadingBayLocationData> list = new List<LoadingBayLocationData>();
			list.Add(locTemplate);

			LoadData(list, true);
			this.activityLoadAndTransport.Tag = 1;
			this.checkBoxDoNotLoadFromThis.Tag = 1;

			dirty = true;
		}

		void LoadData(List<LoadingBayLocationData> locList, bool paste)
		{
			LoadingBayLocationData template = null;
			LoadingBayLocationData loc = null;

			for (int i = 0; i < locList.Count; i++)
			{
				loc = locList[i];
				// Example: flags true then false give Checked = false from the first location,
				// then the checkbox turns ColorDifferent and keeps that value.
				if ((template != null) && (template.AllowLoadingFromThis != loc.AllowLoadingFromThis))
				{
					checkBoxDoNotLoadFromThis.BackColor = ColorDifferent;
				}
				else
				{
					checkBoxDoNotLoadFromThis.Checked = !loc.AllowLoadingFromThis;
				}

				if ((template != null) && (template.LoadingAndTransportActivity != (loc.LoadingAndTransportActivity)))
				{
					activityLoadAndTransport.BackColor = ColorDifferent;
				}
				else
				{
					int dynamicHeight = activityLoadAndTransport.Height;
					activityLoadAndTransport.LoadData(null, loc.LoadingAndTransportActivity, loc, this.ModelData);
					dynamicHeight = activityLoadAndTransport.Height - dynamicHeight;
				}

				// Every later location is compared against the first one only.
				if (i == 0)
					template = loc;
			}

			dirty = false;
			ResetTAG(this.Controls);
		}

		void ResetTAG(Control.ControlCollection ctr)
		{
			foreach (Control rt in ctr)
			{
				// Only controls without children are cleared, so a container such as panelLT keeps
				// its own Tag.
				if (rt.Controls.Count > 0)
				{
					ResetTAG(rt.Controls);
				}
				else
				{
					rt.Tag = null;
				}
			}
		}

		static LoadingBayLocationData LocConverter(LocationData loc)
		{
			return (LoadingBayLocationData)loc;
		}

		void ControlValueChanged(object sender, EventArgs e)
		{
			// With EnableEvents false, a change leaves both the Tag and the dirty flag as they
			// were.
			if (EnableEvents)
			{
				((Control)sender).Tag = 1;
				dirty = true;
			}
		}

		void checkBoxDevelopment_CheckedChanged(object sender, EventArgs e)
		{
			ControlValueChanged(sender, e);
		}

		void checkBoxUnlimitedCapacity_CheckedChanged(object sender, EventArgs e)
		{
		}

		void buttonCopy_Click(object sender, EventArgs e)
		{
			// Copying works only on stored data, so unsaved edits block it.
			if (Dirty)
			{
				MessageBox.Show("The copy function is only working on saved data. Reopen this dialog and click this button again!");
				return;
			}

			System.IO.MemoryStream ms = null;
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			try
			{
				byte[] buffer = null;
				ms = new System.IO.MemoryStream();
				bf.Serialize(ms, LocationList[0]);
				buffer = ms.GetBuffer();
				ms.Close();

				Clipboard.SetData("LoadingBay", buffer);
			}
			catch (Exception)
			{
				// A failed serialization is swallowed, and nothing is put on the clipboard.
				if (ms != null)
				{
					if (ms.CanRead)
						ms.Close();
				}
			}
		}

		void buttonPaste_Click(object sender, EventArgs e)
		{
		}

		void checkBoxDoNotLoadFromThis_CheckedChanged(object sender, EventArgs e)
		{
			// A checked box disables the activity editor, including when LoadData sets the box.
			activityLoadAndTransport.Enabled = !checkBoxDoNotLoadFromThis.Checked;
			ControlValueChanged(sender, e);
		}
	}
}
