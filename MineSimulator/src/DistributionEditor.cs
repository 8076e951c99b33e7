/*
 * Drop-down property-grid editor for DistributionInfo values. EditValue gets the editor service
 * from the provider and loads the current value into one DistributionControl, using a new Uniform
 * distribution when the value is null. It then shows the control as a drop-down, saves the
 * control's data once the drop-down closes and returns the control's distribution. The
 * ModelDataHolder given at construction is passed to the control on every edit.
 */
using SyvoLia.Baseclasses;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using MineSimulator.Controls;

namespace MineSimulator
{
    public class DistributionEditor : UITypeEditor
    {
        private IWindowsFormsEditorService editorService;
        private DistributionControl DistrControl;
        private ModelDataHolder ModelData;

        private System.ComponentModel.IContainer components;

        public DistributionEditor(ModelDataHolder modelData)
        {
            InitializeComponent();
            ModelData = modelData;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(
            ITypeDescriptorContext ctx, IServiceProvider provider, object value)
        {
            // editorService is a field, so a service found in an earlier call stays in use when
            // provider is null; if none was ever found, value is returned unchanged.
            if (provider != null)
            {
                editorService = provider.GetService(
                    typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            }

            if (editorService != null)
            {
                DistributionInfo di = null;
                if (value != null)
                {
                    di = (DistributionInfo)value;
                }
                else
                {
                    di = new DistributionInfo(DistributionInfo.DistributionEnum.Uniform);
                }
                // The control is built on the first edit only and reused afterwards, so LoadData
                // below must refill it every time.
                if (DistrControl == null)
                {
                    DistrControl = new DistributionControl(di, ModelData, editorService);

                    DistrControl.Title = "Time (min):";
                }
                DistrControl.LoadData(di, ModelData, 60, null, null);
                DistrControl.Visible = true;

                // DropDownControl returns only when the drop-down closes, so the save below runs
                // after the user has finished editing.
                editorService.DropDownControl(DistrControl);

                String errorMessage;
                // errorMessage is not inspected, and the result depends only on what
                // TheDistribution holds after the save.
                DistrControl.SaveData(out errorMessage);

                // A null distribution from the control clears the property value.
                if (DistrControl.TheDistribution == null)
                {
                    value = null;
                }
                else
                {
                    value = DistrControl.TheDistribution;
                }

                DistrControl.Visible = false;
                
            }

            return value;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
