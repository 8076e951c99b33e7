/*
 * Edits the flow settings of one or more recipient locations at once on a property tab. The
 * constructor builds the controls and fills the next-location list, then LoadData shows the first
 * location's values and colours controls whose values differ among the locations. While loading,
 * events are off, and afterwards every leaf control's Tag is cleared; ControlValueChanged then
 * sets a control's Tag to 1 on each user edit. SaveData writes back only the values of controls
 * that carry a Tag, so untouched fields keep each location's own value. Paste loads another
 * location's values and tags all five value controls so they are all saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using SyvoLia.Baseclasses;
using SyvoLia.Core;
using SimDataStorage;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace MineSimulator.Property_boxes
{
    /// <summary>
    /// Property tab with the flow settings of recipient locations.
    /// </summary>
    public class RecipientFlow : PropertyTab
	{


		/// <summary>
		/// The locations edited together. Index 0 supplies the values shown and the clones made by
		/// SaveData and Paste, so the list must not be empty when either runs.
		/// </summary>
		private List<RecipientLocationData> LocationList;

       
       
		
        /// <summary>
        /// Background colour for a control whose value is not the same in every location of
        /// LocationList.
        /// </summary>
        Color ColorDifferent = DataStorage.ColorDifferent;
      


        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
      
		private ComboBox comboBoxNextLocation;
		private Label labelNextLocation;
		/// <summary>
		/// Capacity in tonnes, typed as int, with a post-validation minimum of 1. It starts
		/// disabled because the unlimited-buffer box starts checked.
		/// </summary>
		private C1NumericEdit textBoxOutgoingBufferCapacity;
		private CheckBox checkBoxProcessIncomingRock;
		private Label labelOutgoingBufferCapacity;
		/// <summary>
		/// Empty speed in tonnes per hour, with a post-validation minimum of 1.
		/// </summary>
		private C1NumericEdit textBoxOutgoingBufferEmptySpeed;
		public Label labelOutgoingBufferEmptySpeed;
		private CheckBox checkBoxUnlimitedOutgoingBuffer;
		/// <summary>
		/// Container for the buffer and next-location controls. It starts disabled and follows the
		/// state of checkBoxProcessIncomingRock.
		/// </summary>
		private Panel panelPostProcessRock;
        private Controls.ScreenPropertiesControl screenPropertiesControl1;


		public RecipientFlow(List<LocationData> locList, ModelDataHolder modelData)
            : base(PropertyTabTypeEnum.Production, modelData)
		{
			//Required to initialize variables
			InitializeComponent();

			// Init has to run before LoadData, because LoadData selects the next location by
			// searching the combo box items that Init adds.
			Init();


			// Each location must be a RecipientLocationData, or the cast in LocConverter throws
			// InvalidCastException.
			LocationList = locList.ConvertAll<RecipientLocationData>(LocConverter);
			// LoadData runs after InitializeComponent has attached the change handlers. It
			// switches events off itself and clears all Tags at the end, so building the tab
			// counts as no edit.
			LoadData(LocationList, false);

		}


        /// <summary>
        /// Fills the next-location list. Index 0 is the empty entry, followed by the surface and
        /// underground locations in the order FindLocations returns them. LoadData and SaveData
        /// both rely on index 0 being the empty entry.
        /// </summary>
        private void Init()
        {
            Caption = MineSim.RecipientFlow_Caption;
            this.BackColor = DataStorage.Instance.BackgroundColor;
            this.panelMain.BackColor = DataStorage.Instance.FrameBackgroundColor;

            //Add empty location
            comboBoxNextLocation.Items.Add(new LocationInfo(DestinationEnum.Unknown, null));

            //Add possible locations to the locations box
            List<LocationData> locs = ModelData.Layout.FindLocations(LocationEnum.Surface, LocationEnum.Underground);
            // Hoist locations that are top locations are never offered as a next location. Any
            // other location type passes this filter without a cast.
            locs = locs.Where(o => (o.Type != BaseLocation.LocationTypeEnum.Hoist || !((HoistLocationData)o).IsTopLocation)).ToList();
            if (locs != null && locs.Count > 0)
            {
                for (int i = 0; i < locs.Count; i++)
                {
                    // Each entry wraps one location. LoadData matches these entries to a saved
                    // ConnectedLocationId through LocID.
                    comboBoxNextLocation.Items.Add(new LocationInfo(locs[i]));
                }
            }

            this.Visible = true;
        }

		#region PropetyTab implementation methods
		/// <summary>
		/// A control takes part only if its Tag is non-null, which means it was edited after
		/// LoadData or tagged by Paste. For example, if only the empty-speed box was edited, only
		/// OutputBufferEmptySpeedPerHoud changes, and each location keeps its own capacity even
		/// when the capacities differ. On success it returns true with an empty error.
		/// </summary>
		public override bool SaveData(out string error)
		{
			error = "";
            List<RecipientLocationData> ConList = new List<RecipientLocationData>();
            // GetRange returns a new list that holds the same location objects. Inserting into it
            // leaves LocationList unchanged, and the values written in the loop still reach the
            // real locations.
            ConList.AddRange(LocationList.GetRange(0,LocationList.Count));
            // The list starts with a clone of the first location followed by all the locations, so
            // the loop writes each edited value to that copy and to every location.
            ConList.Insert(0, (RecipientLocationData)LocationList[0].Clone());
            RecipientLocationData data = null;

			
			// An exception stops the loop part way, so locations already visited keep the values
			// written to them; the message is returned through error.
			try
			{
                for (int i = 0; i < ConList.Count; i++)
                {
                    data = ConList[i];

                    // A null Tag means the control was not edited, so the location keeps its
                    // current value for this field.
                    if (checkBoxProcessIncomingRock.Tag != null)
                    {
                        data.ProcessAndSendIncomingRockFurther = checkBoxProcessIncomingRock.Checked;
                    }

                    if (checkBoxUnlimitedOutgoingBuffer.Tag != null)
                    {
                        data.UnlimitedOutputBuffer = checkBoxUnlimitedOutgoingBuffer.Checked;
                    }

                    if (textBoxOutgoingBufferCapacity.Tag != null)
                    {
                        // The control shows tonnes and the data holds kilos. The result is cast to
                        // int, so a large tonnage can exceed the int range.
                        data.OutputBufferCapacity = (int)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToInt32(textBoxOutgoingBufferCapacity.Value));
                    }

                    if (textBoxOutgoingBufferEmptySpeed.Tag != null)
                    {
                        data.OutputBufferEmptySpeedPerHoud = (int)ModelData.Settings.Convert2KilosFromTonnes(Convert.ToDouble(textBoxOutgoingBufferEmptySpeed.Value));
                    }

                    if (comboBoxNextLocation.Tag != null)
                    {
                        // Index 0 is the empty entry added in Init, and choosing it saves the
                        // LocID that entry was built with.
                        LocationInfo cb = (LocationInfo)comboBoxNextLocation.SelectedItem;
                        data.ConnectedLocationId = cb.LocID;
                    }
				}
			}
			catch (Exception ee)
			{
				// The caller gets false and the exception's message.
				error = ee.Message;
				return false;
			}
			return true;
            
		}

        /// <summary>
        /// dataObject must be a RecipientLocationData; any other type throws InvalidCastException
        /// here, because this method has no try block.
        /// </summary>
        public override void Paste(object dataObject)
        {
            RecipientLocationData data = (RecipientLocationData)dataObject;

            // Only the five flow fields are taken from the pasted object; everything else comes
            // from a clone of the first location.
            RecipientLocationData newLoc = (RecipientLocationData)LocationList[0].Clone();
            newLoc.ProcessAndSendIncomingRockFurther = data.ProcessAndSendIncomingRockFurther;
            newLoc.UnlimitedOutputBuffer = data.UnlimitedOutputBuffer;
            newLoc.OutputBufferCapacity = data.OutputBufferCapacity;
            newLoc.OutputBufferEmptySpeedPerHoud = data.OutputBufferEmptySpeedPerHoud;
            newLoc.ConnectedLocationId = data.ConnectedLocationId;
           
         


            List<RecipientLocationData> list = new List<RecipientLocationData>();
            list.Add(newLoc);
            // LoadData clears every Tag, so the marks must be set after it. Otherwise none of the
            // pasted values would be saved.
            LoadData(list, true);
            this.checkBoxUnlimitedOutgoingBuffer.Tag = 1;
            this.comboBoxNextLocation.Tag = 1;
            this.checkBoxProcessIncomingRock.Tag = 1;
            this.textBoxOutgoingBufferCapacity.Tag = 1;
            this.textBoxOutgoingBufferEmptySpeed.Tag = 1;

            // Both LoadData and the disabled events leave dirty false, so the paste must mark the
            // tab as changed here.
            dirty = true;
        }
		#endregion

        /// <summary>
        /// The first location fills the controls; every later one is only compared with the first,
        /// and any mismatch colours that control's background with ColorDifferent instead of
        /// changing its value.
        /// </summary>
        private void LoadData(List<RecipientLocationData> locList, bool paste)
		{
            // first stays null until the end of the first pass, which is how the loop tells the
            // filling pass apart from the comparing passes.
            RecipientLocationData first = null;
            RecipientLocationData second = null;
         
            // Events stay off while the controls are filled, so ControlValueChanged neither marks
            // them as edited nor sets dirty.
            EnableEvents = false;

            // With an empty list nothing is filled or coloured and the controls keep their current
            // values, but Tags are still cleared.
            for (int i = 0; i < locList.Count; i++)
            {
                second = locList[i];
                if (first != null && first.ProcessAndSendIncomingRockFurther != second.ProcessAndSendIncomingRockFurther)
                {
                    checkBoxProcessIncomingRock.BackColor = ColorDifferent;
                }
                else if (first == null)
                {
                    // Changing Checked raises CheckedChanged even while events are off. The
                    // handler updates panelPostProcessRock.Enabled before it checks EnableEvents,
                    // so the panel still follows the loaded value.
                    checkBoxProcessIncomingRock.Checked = second.ProcessAndSendIncomingRockFurther;
                }

                if (first != null && first.UnlimitedOutputBuffer != second.UnlimitedOutputBuffer)
                {
                    checkBoxUnlimitedOutgoingBuffer.BackColor = ColorDifferent;
                }
                else if (first == null)
                {
                    // The handler for this box enables or disables the capacity controls here even
                    // though events are off.
                    checkBoxUnlimitedOutgoingBuffer.Checked = second.UnlimitedOutputBuffer;
                }

                // Example with capacities 10000, 10000 and 20000 kilos: the first location fills
                // the box, the second matches it, and the third colours the box but leaves the
                // first value shown.
                if (first != null && first.OutputBufferCapacity != second.OutputBufferCapacity)
                {
                    textBoxOutgoingBufferCapacity.BackColor = ColorDifferent;
                }
                else if (first == null)
                {
                    // Stored kilos are shown as tonnes.
                    textBoxOutgoingBufferCapacity.Value = ModelData.Settings.Convert2TonneFromKilos(second.OutputBufferCapacity);
                }

                if (first != null && first.OutputBufferEmptySpeedPerHoud != second.OutputBufferEmptySpeedPerHoud)
                {
                    textBoxOutgoingBufferEmptySpeed.BackColor = ColorDifferent;
                }
                else if (first == null)
                {
                    textBoxOutgoingBufferEmptySpeed.Value = ModelData.Settings.Convert2TonneFromKilos(second.OutputBufferEmptySpeedPerHoud);
                }

                // ConnectedLocationId is compared by value with Equals.
                if (first != null && !first.ConnectedLocationId.Equals(second.ConnectedLocationId))
                {
                    comboBoxNextLocation.BackColor = ColorDifferent;
                }
                else if (first == null)
                {
                    // Guid.Empty selects the empty entry at index 0. An id not found in the list
                    // leaves the current selection unchanged.
                    if (second.ConnectedLocationId == Guid.Empty)
                        comboBoxNextLocation.SelectedIndex = 0;
                    else
                    {
                        for (int j = 0; j < comboBoxNextLocation.Items.Count; j++)
                        {
                            if (((LocationInfo)comboBoxNextLocation.Items[j]).LocID.Equals(second.ConnectedLocationId))
                            {
                                comboBoxNextLocation.SelectedIndex = j;
                                break;
                            }
                        }
                    }
                }

                // Later locations are always compared with the first, never with the one before
                // them.
                if (i == 0)
                {
                    first = second;
                }
            }
         

			// Filling the controls leaves dirty false, so an untouched tab reports no changes.
			dirty = false;
			EnableEvents = true;

            // Tags are cleared only after loading, so nothing counts as edited until the user
            // changes it. Only controls without children are cleared; panels keep their Tag.
            ResetTAG(this.Controls);    
		}


        /// <summary>
        /// Sets TAG property to null.
        /// </summary>
        /// <param name="ctr"></param>
        private void ResetTAG(ControlCollection ctr)
        {
            // Containers are searched recursively and only their leaf controls are cleared.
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

        #region Converters

        [ExcludeFromCodeCoverage]
        private static RecipientLocationData LocConverter(LocationData loc)
		{
            // A null location casts to null, and any other type that is not a
            // RecipientLocationData throws.
            return (RecipientLocationData)loc;
		}

        #endregion Converters

        #region ChangeEvents
	
        [ExcludeFromCodeCoverage]
        private void ControlValueChanged(object sender, EventArgs e)
        {
            // EnableEvents is false while LoadData fills the controls, so programmatic changes are
            // neither tagged nor make the tab dirty.
            if (EnableEvents)
            {
                ((Control)sender).Tag = 1;
                // Handlers for the combo box and the two numeric boxes lead here, as do both check
                // box handlers after they update the enabled state.
                dirty = true;
            }
        }
		
		#endregion 

        [ExcludeFromCodeCoverage]
		private void checkBoxProcessIncomingRock_CheckedChanged(object sender, EventArgs e)
		{
			// The buffer and next-location settings can be edited only while incoming rock is sent
			// further.
			panelPostProcessRock.Enabled = checkBoxProcessIncomingRock.Checked;
			// The enabled state is set before ControlValueChanged, and ControlValueChanged tags
			// the box only when events are on.
			ControlValueChanged(sender, e);
		}

        [ExcludeFromCodeCoverage]
		private void checkBoxUnlimitedOutgoingBuffer_CheckedChanged(object sender, EventArgs e)
		{
            // A capacity can be entered only for a limited buffer. The designer starts with
            // Unlimited checked and the capacity controls disabled to match.
            labelOutgoingBufferCapacity.Enabled = textBoxOutgoingBufferCapacity.Enabled
                = !checkBoxUnlimitedOutgoingBuffer.Checked;

			ControlValueChanged(sender, e);
		}

        [ExcludeFromCodeCoverage]
		protected override void Dispose( bool disposing )
		{
			// components holds designer-created components such as imageList1, so they are
			// released together with the tab.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        [ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipientFlow));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.comboBoxNextLocation = new System.Windows.Forms.ComboBox();
            this.labelNextLocation = new System.Windows.Forms.Label();
            this.textBoxOutgoingBufferCapacity = new C1.Win.C1Input.C1NumericEdit();
            this.checkBoxProcessIncomingRock = new System.Windows.Forms.CheckBox();
            this.labelOutgoingBufferCapacity = new System.Windows.Forms.Label();
            this.textBoxOutgoingBufferEmptySpeed = new C1.Win.C1Input.C1NumericEdit();
            this.labelOutgoingBufferEmptySpeed = new System.Windows.Forms.Label();
            this.checkBoxUnlimitedOutgoingBuffer = new System.Windows.Forms.CheckBox();
            this.panelPostProcessRock = new System.Windows.Forms.Panel();
            this.screenPropertiesControl1 = new MineSimulator.Controls.ScreenPropertiesControl();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxOutgoingBufferCapacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxOutgoingBufferEmptySpeed)).BeginInit();
            this.panelPostProcessRock.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.screenPropertiesControl1);
            this.panelMain.Controls.Add(this.panelPostProcessRock);
            this.panelMain.Controls.Add(this.checkBoxProcessIncomingRock);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "delete.ico");
            this.imageList1.Images.SetKeyName(1, "Properties.ico");
            // 
            // comboBoxNextLocation
            // 
            this.comboBoxNextLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNextLocation.FormattingEnabled = true;
            this.comboBoxNextLocation.Location = new System.Drawing.Point(91, 79);
            this.comboBoxNextLocation.Name = "comboBoxNextLocation";
            this.comboBoxNextLocation.Size = new System.Drawing.Size(179, 21);
            this.comboBoxNextLocation.TabIndex = 4;
            this.comboBoxNextLocation.SelectedIndexChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelNextLocation
            // 
            this.labelNextLocation.Location = new System.Drawing.Point(-2, 82);
            this.labelNextLocation.Name = "labelNextLocation";
            this.labelNextLocation.Size = new System.Drawing.Size(152, 16);
            this.labelNextLocation.TabIndex = 32;
            this.labelNextLocation.Text = "Next location:";
            // 
            // textBoxOutgoingBufferCapacity
            // 
            this.textBoxOutgoingBufferCapacity.DataType = typeof(int);
            this.textBoxOutgoingBufferCapacity.Enabled = false;
            this.textBoxOutgoingBufferCapacity.Location = new System.Drawing.Point(206, 24);
            this.textBoxOutgoingBufferCapacity.Name = "textBoxOutgoingBufferCapacity";
            this.textBoxOutgoingBufferCapacity.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(1L, null, true, true)});
            this.textBoxOutgoingBufferCapacity.Size = new System.Drawing.Size(64, 20);
            this.textBoxOutgoingBufferCapacity.TabIndex = 6;
            this.textBoxOutgoingBufferCapacity.Tag = null;
            this.textBoxOutgoingBufferCapacity.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxOutgoingBufferCapacity.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // checkBoxProcessIncomingRock
            // 
            this.checkBoxProcessIncomingRock.Location = new System.Drawing.Point(17, 12);
            this.checkBoxProcessIncomingRock.Name = "checkBoxProcessIncomingRock";
            this.checkBoxProcessIncomingRock.Size = new System.Drawing.Size(168, 16);
            this.checkBoxProcessIncomingRock.TabIndex = 5;
            this.checkBoxProcessIncomingRock.Text = "Send incoming rock further";
            this.checkBoxProcessIncomingRock.CheckedChanged += new System.EventHandler(this.checkBoxProcessIncomingRock_CheckedChanged);
            // 
            // labelOutgoingBufferCapacity
            // 
            this.labelOutgoingBufferCapacity.Enabled = false;
            this.labelOutgoingBufferCapacity.Location = new System.Drawing.Point(21, 27);
            this.labelOutgoingBufferCapacity.Name = "labelOutgoingBufferCapacity";
            this.labelOutgoingBufferCapacity.Size = new System.Drawing.Size(128, 16);
            this.labelOutgoingBufferCapacity.TabIndex = 36;
            this.labelOutgoingBufferCapacity.Text = "Buffer capacity (t):";
            // 
            // textBoxOutgoingBufferEmptySpeed
            // 
            this.textBoxOutgoingBufferEmptySpeed.Location = new System.Drawing.Point(206, 56);
            this.textBoxOutgoingBufferEmptySpeed.Name = "textBoxOutgoingBufferEmptySpeed";
            this.textBoxOutgoingBufferEmptySpeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
                        1,
                        0,
                        0,
                        0}), null, true, true)});
            this.textBoxOutgoingBufferEmptySpeed.Size = new System.Drawing.Size(64, 20);
            this.textBoxOutgoingBufferEmptySpeed.TabIndex = 7;
            this.textBoxOutgoingBufferEmptySpeed.Tag = null;
            this.textBoxOutgoingBufferEmptySpeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxOutgoingBufferEmptySpeed.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelOutgoingBufferEmptySpeed
            // 
            this.labelOutgoingBufferEmptySpeed.Location = new System.Drawing.Point(-3, 59);
            this.labelOutgoingBufferEmptySpeed.Name = "labelOutgoingBufferEmptySpeed";
            this.labelOutgoingBufferEmptySpeed.Size = new System.Drawing.Size(203, 17);
            this.labelOutgoingBufferEmptySpeed.TabIndex = 35;
            this.labelOutgoingBufferEmptySpeed.Text = "Outgoing buffer empty speed/hour (t):";
            // 
            // checkBoxUnlimitedOutgoingBuffer
            // 
            this.checkBoxUnlimitedOutgoingBuffer.Checked = true;
            this.checkBoxUnlimitedOutgoingBuffer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUnlimitedOutgoingBuffer.Location = new System.Drawing.Point(0, 0);
            this.checkBoxUnlimitedOutgoingBuffer.Name = "checkBoxUnlimitedOutgoingBuffer";
            this.checkBoxUnlimitedOutgoingBuffer.Size = new System.Drawing.Size(242, 24);
            this.checkBoxUnlimitedOutgoingBuffer.TabIndex = 37;
            this.checkBoxUnlimitedOutgoingBuffer.Text = "Crusher has unlimited outgoing buffer";
            this.checkBoxUnlimitedOutgoingBuffer.CheckedChanged += new System.EventHandler(this.checkBoxUnlimitedOutgoingBuffer_CheckedChanged);
            // 
            // panelPostProcessRock
            // 
            this.panelPostProcessRock.Controls.Add(this.textBoxOutgoingBufferEmptySpeed);
            this.panelPostProcessRock.Controls.Add(this.comboBoxNextLocation);
            this.panelPostProcessRock.Controls.Add(this.checkBoxUnlimitedOutgoingBuffer);
            this.panelPostProcessRock.Controls.Add(this.labelNextLocation);
            this.panelPostProcessRock.Controls.Add(this.labelOutgoingBufferEmptySpeed);
            this.panelPostProcessRock.Controls.Add(this.textBoxOutgoingBufferCapacity);
            this.panelPostProcessRock.Controls.Add(this.labelOutgoingBufferCapacity);
            this.panelPostProcessRock.Enabled = false;
            this.panelPostProcessRock.Location = new System.Drawing.Point(35, 34);
            this.panelPostProcessRock.Name = "panelPostProcessRock";
            this.panelPostProcessRock.Size = new System.Drawing.Size(273, 103);
            this.panelPostProcessRock.TabIndex = 38;
            // 
            // screenPropertiesControl1
            // 
            this.screenPropertiesControl1.Location = new System.Drawing.Point(17, 143);
            this.screenPropertiesControl1.Name = "screenPropertiesControl1";
            this.screenPropertiesControl1.Size = new System.Drawing.Size(232, 118);
            this.screenPropertiesControl1.TabIndex = 39;
            // 
            // RecipientFlow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RecipientFlow";
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxOutgoingBufferCapacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxOutgoingBufferEmptySpeed)).EndInit();
            this.panelPostProcessRock.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
