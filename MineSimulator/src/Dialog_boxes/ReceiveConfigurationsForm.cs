/*
 * Puts a ReceiveConfigurationListControl in an OK/Cancel dialog. LoadData has to run before the
 * dialog is shown, and it hands the control a copy made by Cloner rather than the caller's list.
 * Accept lets the control validate and save; on failure the message is shown and the dialog stays
 * open, otherwise Dirty and Configurations are copied out for the caller.
 */
using System.Windows.Forms;
using MineSimulator.Controls;
using SyvoLia.Baseclasses;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// Edits a copy of the receive configurations of a location; OK hands the edited list over in
    /// Configurations (null when no configuration is left).
    /// </summary>
    public class ReceiveConfigurationsForm : OkCancelForm
    {
        public bool Dirty = false;
        public ReceiveConfigurationList Configurations;
        private ModelDataHolder ModelData;
        private ReceiveConfigurationListControl listControl;

        public ReceiveConfigurationsForm(ModelDataHolder modelData)
            : base("Receive configurations", 520, 260)
        {
            ModelData = modelData;
            listControl = new ReceiveConfigurationListControl();
            listControl.Dock = DockStyle.Fill;
            panelContent.Controls.Add(listControl);
        }

        public void LoadData(ReceiveConfigurationList list)
        {
            listControl.LoadData(ModelData, (ReceiveConfigurationList)Cloner.Clone(list));
        }

        protected override bool Accept()
        {
            string error;
            if (!listControl.SaveData(out error))
            {
                MessageBox.Show(this, error, Text);
                return false;
            }
            // Both are set only here, so the caller reads them after OK; after Cancel they keep
            // their initial values.
            Dirty = listControl.Dirty;
            Configurations = listControl.TheList;
            return true;
        }
    }
}
