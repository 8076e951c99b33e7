/*
 * Shows a dependency link's delay and link type for editing, converting the stored seconds to
 * days, and writes both back only when OK is pressed after a control changed. Every value-changed
 * event sets Dirty.
 */
using System;
using System.Windows.Forms;
using SimDataStorage;
using SyvoLia.Core;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    public partial class LinkPropertyForm : Form
    {
        private DependentObject DependentMaster;
        public bool Dirty;

        public LinkPropertyForm(DependentObject dependentMaster)
        {
            InitializeComponent();

            BackColor = DataStorage.Instance.BackgroundColor;
            panelCommon.BackColor = DataStorage.Instance.FrameBackgroundColor;

            DependentMaster = dependentMaster;
            LoadData();
        }

        private void LoadData()
        {
            textBoxTime.Value = DependentMaster.TimeFromEvent / (3600 * 24);
            if (DependentMaster.LinkType == DependentObject.LinkTypeEnum.EndToStart)
                radioButtonEndToStart.Checked = true;
            else
                radioButtonStartToStart.Checked = true;

            // Setting the value and radio buttons above raises ControlValueChanged, so Dirty is
            // cleared only after loading.
            Dirty = false;
        }

        private void ControlValueChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (Dirty)
            {
                // The day value is converted to a whole number before scaling, so 1.4 days is
                // stored as 1 day, 86400 seconds.
                DependentMaster.TimeFromEvent = Convert.ToInt32(textBoxTime.Value) * 3600 * 24;
                if (radioButtonEndToStart.Checked)
                    DependentMaster.LinkType = DependentObject.LinkTypeEnum.EndToStart;
                else
                    DependentMaster.LinkType = DependentObject.LinkTypeEnum.StartToStart;

            }
        }
    }
}
