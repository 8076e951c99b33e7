using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using MineSimulator.Forms;

namespace MineSimulator.DockControls
{
    /// <summary>
    /// The document tab that holds a sub-screen of one simulation model.
    /// </summary>
    public class SubScreenContainerForm : DockContent
    {
        public Guid ModelID { get; private set; }

        public SubScreenContainerForm(SubScreenBase form, string formName)
        {
            ModelID = form.ModelData == null ? Guid.Empty : form.ModelData.ModelID;
            Text = formName;
            form.Dock = DockStyle.Fill;
            Controls.Add(form);
        }
    }
}
