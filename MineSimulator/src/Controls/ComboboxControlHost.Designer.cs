namespace MineSimulator.Controls
{
    partial class ComboboxControlHost
    {
        private ComboBoxControl comboBoxControl1;

        void InitializeComponent()
        {
            this.comboBoxControl1 = new ComboBoxControl();

            // 
            // comboBoxControl1
            // 
            this.comboBoxControl1.Location = new System.Drawing.Point(0, 0);
            this.comboBoxControl1.Name = "comboBoxControl1";
            this.comboBoxControl1.Size = new System.Drawing.Size(213, 22);
            this.comboBoxControl1.TabIndex = 0;
        }
   }
}
