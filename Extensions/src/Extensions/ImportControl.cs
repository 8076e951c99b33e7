/*
 * Shows the layers of an import as a checklist with an "all layers" box, along with sectioning,
 * auto-attach and unit options, and records the chosen layers when accepted. Init fills the list
 * and stores each ImportOption in its item's Tag. The check handlers keep the "all layers" box in
 * step with the items. Accept, reached from the OK button or Return, copies the selection into
 * LayersToImport. The option properties read the controls directly, so they always give the
 * current state.
 */
using System;
using System.Windows.Forms;
using PelviNor;

namespace Extensions
{
    public partial class ImportControl : UserControl, DualBackgroundControl
    {
		/// <summary>
		/// Length of one unit in meters, returned by UnitLength.
		/// </summary>
		const float unitFoot = 0.3048f;
		const float unitMeter = 1.0f;

		/// <summary>
		/// Empty until Accept runs, so a caller who reads it after Cancel, or without accepting,
		/// gets zero layers.
		/// </summary>
		public ImportOption[] LayersToImport = new ImportOption[0];
        private ActionListener eventHandler;
        /// <summary>
        /// False until the Load event, so the item checks that Init makes do not run CheckedLayer.
        /// </summary>
        private bool eventsEnabled;
		
        public ImportControl()
        {
            InitializeComponent();
        }
        
        public void Init(ActionListener manager, ImportOption[] layerList)
        {
        	this.eventHandler = manager;
        	
        	int layerCount = layerList.Length;
        	// With no layers the list stays empty and the "all layers" box stays unchecked. With
        	// any layers, the box starts checked whatever each layer's Enabled value is.
        	if(layerCount>0)
        	{
        		this.checkBoxAllLayers.Checked = true;
        		for(int i=0;i<layerCount;i++)
        		{
	        		ImportOption layer = layerList[i];
        			ListViewItem lvi = listViewLayers.Items.Add(layer.Name);
        			lvi.Checked = layer.Enabled;
        			lvi.Tag = layer;
        		}
        	}
        	// Index 0 is meters, so UnitLength returns 1.0 unless the user picks feet.
        	this.comboBoxUnits.SelectedIndex = 0;
        }
        
        /// <summary>
        /// When all layers is checked, or any layer is checked, each entry's Enabled is overwritten
        /// with its item's check state. With nothing checked, the result is
        /// an empty array.
        /// </summary>
        private ImportOption[] selectedLayers
        {
        	get
        	{
	        	if(checkBoxAllLayers.Checked == true)
	        	{
	        		// Each item's Tag holds the ImportOption that Init stored for it.
	        		int count = listViewLayers.Items.Count;
	        		ImportOption[] layers = new ImportOption[count];
	        		
	        		for(int i = 0; i < count; i++)
	        		{
	        			layers[i] = (ImportOption) listViewLayers.Items[i].Tag;
	        			layers[i].Enabled = listViewLayers.Items[i].Checked;
	        		}
	        		return layers;
	        	}
	        	
	        	if(isAnyLayerSelected == true)
	        	{
	        		int count = listViewLayers.Items.Count;
	        		ImportOption[] layers = new ImportOption[count];
	        		
	        		for(int i = 0; i < count; i++)
	        		{
	        			layers[i] = (ImportOption) listViewLayers.Items[i].Tag;
	        			layers[i].Enabled = listViewLayers.Items[i].Checked;
	        		}
	        		return layers;
	        	}
	        	else
	        		return new ImportOption[0];
        	}
        }
        
        private bool isAnyLayerSelected
        {
        	get
        	{
				int count = listViewLayers.Items.Count;
        		
        		for(int i = 0; i < count; i++)
        			if(listViewLayers.Items[i].Checked == true)
        				return true;
        		return false;
        	}
        }
        
        private void CheckAllLayers(bool selected)
        {
        	// Setting each item's Checked raises ItemChecked. With the flag off, CheckedLayer does
        	// not recompute the box halfway through the loop, which could clear it while items are
        	// still being set.
        	eventsEnabled = false;
        	this.checkBoxAllLayers.Checked = selected;
        	int count = listViewLayers.Items.Count;
        	
        	for(int i = 0; i < count; i++)
        		listViewLayers.Items[i].Checked = selected;
        	
        	eventsEnabled = true;
        }
        
        private void CheckLayer(int layerIndex, bool selected)
        {
        	if(selected == true)
        	{
	        	int count = listViewLayers.Items.Count;
	        	bool allSelected = true;
	        	
	        	// The item at layerIndex is skipped and treated as selected, and the loop stops at
	        	// the first other unchecked item. For example, with three items where item 2 is
	        	// being checked and items 0 and 1 are already checked, the box becomes checked.
	        	for(int i = 0; i < count && allSelected != false; i++)
	        		if(i != layerIndex) allSelected &= listViewLayers.Items[i].Checked;
	        	
	        	this.checkBoxAllLayers.Checked = allSelected;
        	}
        	else
        	{
        		if(this.checkBoxAllLayers.Checked == true)
        			this.checkBoxAllLayers.Checked = false;
        	}
        }
        
        private void CheckedLayer(ListViewItem layerItem)
        {
        	bool allSelected = true;
        	
        	// The box is checked only when this item and every other item are checked; unchecking
        	// any item clears it.
        	if(layerItem.Checked == true)
        	{
	        	int count = listViewLayers.Items.Count;
	        	
	        	for(int i = 0; i < count && allSelected != false; i++)
	        		allSelected &= listViewLayers.Items[i].Checked;
        	}
        	else allSelected = false;
        	
        	this.checkBoxAllLayers.Checked = allSelected;
        }
        
        public bool SectionByLayer
        {
        	get { return this.radioButtonSectionByLayer.Checked; }
        }
        
        public bool AutoAttach
        {
        	get { return this.checkBoxAutoAttach.Checked; }
        }
        
        public float UnitLength
        {
        	get
        	{
        		// Index 1 gives 0.3048 (feet). Every other index, including -1 when nothing is
        		// selected, gives 1.0.
        		switch(comboBoxUnits.SelectedIndex)
        		{
        			case 0: return unitMeter;
        			case 1: return unitFoot;
        			default: return unitMeter;
        		}
        	}
        }
        
        public new System.Drawing.Color PanelBackColor
        {
            get { return extendedPanelLayers.BackColor; }
            set
            {
                extendedPanelLayers.BackColor = value;
                // The borderless list view takes the same colour so it blends into its panel.
                listViewLayers.BackColor = value;
                extendedPanelSections.BackColor = value;
            }
        }
        
        public ExtendedPanel.CornerStyle PanelCornerStyle
        {
            get { return extendedPanelLayers.CornerStyle; }
            set
            {
                extendedPanelLayers.CornerStyle = value;
                extendedPanelSections.CornerStyle = value;
            }
        }
        
        void checkBoxAllLayers_MouseClick(object sender, MouseEventArgs e)
        {
        	// AutoCheck is off, so the click does not toggle the box itself. The handler inverts
        	// the box's current state and applies it to the box and to all items.
        	CheckAllLayers(!((CheckBox) sender).Checked);
        }
        
        void listViewLayers_ItemCheck(object sender, ItemCheckEventArgs e)
        {
        	CheckLayer(e.Index, e.NewValue == CheckState.Checked);
        }
        
        void listViewLayers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
        	if(this.eventsEnabled == true)
	        	CheckedLayer(e.Item);
        }
        
        void buttonAccept_Click(object sender, EventArgs e)
        {
			Accept();
        }
        
        void buttonCancel_Click(object sender, EventArgs e)
        {
        	Cancel();
        }
        
	    public void Accept()
	    {
	        LayersToImport = this.selectedLayers;
	    }

	    public void Cancel()
	    {
	       if (eventHandler != null)
        	eventHandler = null;
	    }

        void ImportControl_KeyPress(object sender, KeyPressEventArgs e)
        {
          	// Code 13 is Return and 27 is Escape, and upper-casing leaves these control characters
          	// unchanged. Setting Handled stops further processing of the key.
          	switch(char.ToUpper(e.KeyChar))
        	{
	        	case (char) 13: // RETURN
	        		e.Handled = true;
	        		Accept();
	        		break;
				case (char) 27: // ESC
					e.Handled = true;
					Cancel();
					break;
        	}
        }

		void ImportControl_Load(object sender, EventArgs e)
		{
			this.eventsEnabled = true;
		}
}
}
