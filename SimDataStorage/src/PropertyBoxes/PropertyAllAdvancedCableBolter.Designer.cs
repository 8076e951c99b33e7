namespace SimDataStorage.PropertyBoxes
{
    partial class PropertyAllAdvancedCableBolter
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyAllAdvancedCableBolter));
            this.panelTextbox = new System.Windows.Forms.Panel();
            this.textBoxTimeVariation = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxWorkSpan = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxNumberOfBooms = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxMaximumRodLength = new C1.Win.C1Input.C1NumericEdit();
            this.textBoxDeadLength = new C1.Win.C1Input.C1NumericEdit();
            this.labelVehicleType = new System.Windows.Forms.Label();
            this.textBoxMake = new System.Windows.Forms.TextBox();
            this.textBoxSpeed = new C1.Win.C1Input.C1NumericEdit();
            this.netFlexGridCementData = new NETFlexGrid.NETFlexGrid();
            this.labelCementData = new System.Windows.Forms.Label();
            this.netFlexGridMachineTimeData = new NETFlexGrid.NETFlexGrid();
            this.labelTimeData = new System.Windows.Forms.Label();
            this.labelPenetrationRate = new System.Windows.Forms.Label();
            this.netFlexGridPenetrationRate = new NETFlexGrid.NETFlexGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelTimeVariation = new System.Windows.Forms.Label();
            this.labelWorkSpan = new System.Windows.Forms.Label();
            this.labelDeadLength = new System.Windows.Forms.Label();
            this.labelMaximumRodLength = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelMake = new System.Windows.Forms.Label();
            this.netFlexGridMobilization = new NETFlexGrid.NETFlexGrid();
            this.labelMobilization = new System.Windows.Forms.Label();
            this.panelTextbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeVariation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWorkSpan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxNumberOfBooms)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaximumRodLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeadLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCementData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMachineTimeData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTextbox
            // 
            this.panelTextbox.Controls.Add(this.textBoxTimeVariation);
            this.panelTextbox.Controls.Add(this.textBoxWorkSpan);
            this.panelTextbox.Controls.Add(this.textBoxNumberOfBooms);
            this.panelTextbox.Controls.Add(this.textBoxMaximumRodLength);
            this.panelTextbox.Controls.Add(this.textBoxDeadLength);
            this.panelTextbox.Controls.Add(this.labelVehicleType);
            this.panelTextbox.Controls.Add(this.textBoxMake);
            this.panelTextbox.Controls.Add(this.textBoxSpeed);
            this.panelTextbox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelTextbox.Location = new System.Drawing.Point(152, 0);
            this.panelTextbox.Name = "panelTextbox";
            this.panelTextbox.Padding = new System.Windows.Forms.Padding(0, 21, 0, 0);
            this.panelTextbox.Size = new System.Drawing.Size(104, 176);
            this.panelTextbox.TabIndex = 4;
            // 
            // textBoxTimeVariation
            // 
            this.textBoxTimeVariation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxTimeVariation.FormatType = C1.Win.C1Input.FormatTypeEnum.StandardNumber;
            this.textBoxTimeVariation.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.textBoxTimeVariation.Location = new System.Drawing.Point(0, 154);
            this.textBoxTimeVariation.Name = "textBoxTimeVariation";
            this.textBoxTimeVariation.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
            0,
            0,
            0,
            0}), null, true, true)});
            this.textBoxTimeVariation.Size = new System.Drawing.Size(77, 21);
            this.textBoxTimeVariation.TabIndex = 5;
            this.textBoxTimeVariation.Tag = null;
            this.textBoxTimeVariation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxTimeVariation.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxTimeVariation.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxWorkSpan
            // 
            this.textBoxWorkSpan.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxWorkSpan.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxWorkSpan.Location = new System.Drawing.Point(0, 128);
            this.textBoxWorkSpan.Name = "textBoxWorkSpan";
            this.textBoxWorkSpan.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
            0,
            0,
            0,
            0}), null, true, true)});
            this.textBoxWorkSpan.Size = new System.Drawing.Size(77, 21);
            this.textBoxWorkSpan.TabIndex = 4;
            this.textBoxWorkSpan.Tag = null;
            this.textBoxWorkSpan.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxWorkSpan.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxWorkSpan.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxNumberOfBooms
            // 
            this.textBoxNumberOfBooms.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxNumberOfBooms.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxNumberOfBooms.Location = new System.Drawing.Point(88, 120);
            this.textBoxNumberOfBooms.Name = "textBoxNumberOfBooms";
            this.textBoxNumberOfBooms.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
            1,
            0,
            0,
            0}), new decimal(new int[] {
            2,
            0,
            0,
            0}), false, true)});
            this.textBoxNumberOfBooms.Size = new System.Drawing.Size(77, 21);
            this.textBoxNumberOfBooms.TabIndex = 16;
            this.textBoxNumberOfBooms.Tag = null;
            this.textBoxNumberOfBooms.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxNumberOfBooms.Visible = false;
            this.textBoxNumberOfBooms.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxNumberOfBooms.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxMaximumRodLength
            // 
            this.textBoxMaximumRodLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMaximumRodLength.Location = new System.Drawing.Point(0, 72);
            this.textBoxMaximumRodLength.Name = "textBoxMaximumRodLength";
            this.textBoxMaximumRodLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
            0,
            0,
            0,
            0}), null, false, true)});
            this.textBoxMaximumRodLength.Size = new System.Drawing.Size(77, 21);
            this.textBoxMaximumRodLength.TabIndex = 2;
            this.textBoxMaximumRodLength.Tag = null;
            this.textBoxMaximumRodLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxMaximumRodLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxMaximumRodLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxDeadLength
            // 
            this.textBoxDeadLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDeadLength.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxDeadLength.Location = new System.Drawing.Point(0, 99);
            this.textBoxDeadLength.Name = "textBoxDeadLength";
            this.textBoxDeadLength.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
            0,
            0,
            0,
            0}), null, true, true)});
            this.textBoxDeadLength.Size = new System.Drawing.Size(77, 21);
            this.textBoxDeadLength.TabIndex = 3;
            this.textBoxDeadLength.Tag = null;
            this.textBoxDeadLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxDeadLength.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxDeadLength.ValueChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // labelVehicleType
            // 
            this.labelVehicleType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVehicleType.Location = new System.Drawing.Point(0, 24);
            this.labelVehicleType.Name = "labelVehicleType";
            this.labelVehicleType.Size = new System.Drawing.Size(104, 16);
            this.labelVehicleType.TabIndex = 12;
            this.labelVehicleType.Text = "Type";
            // 
            // textBoxMake
            // 
            this.textBoxMake.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxMake.Location = new System.Drawing.Point(0, 0);
            this.textBoxMake.Name = "textBoxMake";
            this.textBoxMake.Size = new System.Drawing.Size(96, 21);
            this.textBoxMake.TabIndex = 0;
            this.textBoxMake.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // textBoxSpeed
            // 
            this.textBoxSpeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxSpeed.FormatType = C1.Win.C1Input.FormatTypeEnum.GeneralNumber;
            this.textBoxSpeed.Location = new System.Drawing.Point(0, 48);
            this.textBoxSpeed.Name = "textBoxSpeed";
            this.textBoxSpeed.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
            new C1.Win.C1Input.ValueInterval(new decimal(new int[] {
            0,
            0,
            0,
            0}), null, false, true)});
            this.textBoxSpeed.Size = new System.Drawing.Size(77, 21);
            this.textBoxSpeed.TabIndex = 1;
            this.textBoxSpeed.Tag = null;
            this.textBoxSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSpeed.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.textBoxSpeed.TextChanged += new System.EventHandler(this.ControlValueChanged);
            // 
            // netFlexGridCementData
            // 
            this.netFlexGridCementData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridCementData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridCementData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridCementData.AutoAdjustSize = false;
            this.netFlexGridCementData.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:162;Name:\"Type\";Caption:\"Data\";}\t1{Name:\"Value\"" +
                ";Caption:\"Value\";Style:\"Format:\"\"F1\"\";DataType:System.Double;\";}\t";
            this.netFlexGridCementData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridCementData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridCementData.Location = new System.Drawing.Point(0, 264);
            this.netFlexGridCementData.Name = "netFlexGridCementData";
            this.netFlexGridCementData.Rows.Count = 4;
            this.netFlexGridCementData.Rows.DefaultSize = 18;
            this.netFlexGridCementData.Size = new System.Drawing.Size(256, 76);
            this.netFlexGridCementData.StyleInfo = resources.GetString("netFlexGridCementData.StyleInfo");
            this.netFlexGridCementData.TabIndex = 1;
            this.netFlexGridCementData.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridCementData_CellChanged);
            // 
            // labelCementData
            // 
            this.labelCementData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCementData.Location = new System.Drawing.Point(0, 248);
            this.labelCementData.Name = "labelCementData";
            this.labelCementData.Size = new System.Drawing.Size(100, 16);
            this.labelCementData.TabIndex = 11;
            this.labelCementData.Text = "Cement data";
            // 
            // netFlexGridMachineTimeData
            // 
            this.netFlexGridMachineTimeData.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridMachineTimeData.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMachineTimeData.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMachineTimeData.AutoAdjustSize = false;
            this.netFlexGridMachineTimeData.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:193;Name:\"TimeType\";Caption:\"Time data\";}\t1{Width:75" +
                ";Name:\"Time\";Caption:\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCente" +
                "r;\";}\t";
            this.netFlexGridMachineTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridMachineTimeData.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridMachineTimeData.Location = new System.Drawing.Point(264, 16);
            this.netFlexGridMachineTimeData.Name = "netFlexGridMachineTimeData";
            this.netFlexGridMachineTimeData.Rows.Count = 11;
            this.netFlexGridMachineTimeData.Rows.DefaultSize = 18;
            this.netFlexGridMachineTimeData.Size = new System.Drawing.Size(272, 202);
            this.netFlexGridMachineTimeData.StyleInfo = resources.GetString("netFlexGridMachineTimeData.StyleInfo");
            this.netFlexGridMachineTimeData.TabIndex = 2;
            this.netFlexGridMachineTimeData.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMachineTimeData_CellChanged);
            // 
            // labelTimeData
            // 
            this.labelTimeData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeData.Location = new System.Drawing.Point(264, 0);
            this.labelTimeData.Name = "labelTimeData";
            this.labelTimeData.Size = new System.Drawing.Size(127, 13);
            this.labelTimeData.TabIndex = 13;
            this.labelTimeData.Text = "Machine time data";
            // 
            // labelPenetrationRate
            // 
            this.labelPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPenetrationRate.Location = new System.Drawing.Point(264, 224);
            this.labelPenetrationRate.Name = "labelPenetrationRate";
            this.labelPenetrationRate.Size = new System.Drawing.Size(100, 16);
            this.labelPenetrationRate.TabIndex = 15;
            this.labelPenetrationRate.Text = "Penetration rates";
            // 
            // netFlexGridPenetrationRate
            // 
            this.netFlexGridPenetrationRate.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridPenetrationRate.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridPenetrationRate.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridPenetrationRate.AutoAdjustSize = false;
            this.netFlexGridPenetrationRate.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:98;Name:\"DrillBit\";Caption:\"Drill bit\";}\t1{Width:8" +
                "2;Name:\"PenetrationRate\";Caption:\"Rate (m/min)\";}\t";
            this.netFlexGridPenetrationRate.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridPenetrationRate.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridPenetrationRate.Location = new System.Drawing.Point(264, 240);
            this.netFlexGridPenetrationRate.Name = "netFlexGridPenetrationRate";
            this.netFlexGridPenetrationRate.Rows.Count = 1;
            this.netFlexGridPenetrationRate.Rows.DefaultSize = 18;
            this.netFlexGridPenetrationRate.Size = new System.Drawing.Size(208, 104);
            this.netFlexGridPenetrationRate.StyleInfo = resources.GetString("netFlexGridPenetrationRate.StyleInfo");
            this.netFlexGridPenetrationRate.TabIndex = 3;
            this.netFlexGridPenetrationRate.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridPenetrationRate_AfterEdit);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelTimeVariation);
            this.panel1.Controls.Add(this.labelWorkSpan);
            this.panel1.Controls.Add(this.labelDeadLength);
            this.panel1.Controls.Add(this.labelMaximumRodLength);
            this.panel1.Controls.Add(this.labelSpeed);
            this.panel1.Controls.Add(this.labelType);
            this.panel1.Controls.Add(this.labelMake);
            this.panel1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(152, 176);
            this.panel1.TabIndex = 16;
            // 
            // labelTimeVariation
            // 
            this.labelTimeVariation.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTimeVariation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeVariation.Location = new System.Drawing.Point(0, 155);
            this.labelTimeVariation.Name = "labelTimeVariation";
            this.labelTimeVariation.Size = new System.Drawing.Size(152, 26);
            this.labelTimeVariation.TabIndex = 27;
            this.labelTimeVariation.Text = "Time variation (%):";
            // 
            // labelWorkSpan
            // 
            this.labelWorkSpan.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWorkSpan.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWorkSpan.Location = new System.Drawing.Point(0, 129);
            this.labelWorkSpan.Name = "labelWorkSpan";
            this.labelWorkSpan.Size = new System.Drawing.Size(152, 26);
            this.labelWorkSpan.TabIndex = 26;
            this.labelWorkSpan.Text = "Work span (m):";
            // 
            // labelDeadLength
            // 
            this.labelDeadLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelDeadLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDeadLength.Location = new System.Drawing.Point(0, 103);
            this.labelDeadLength.Name = "labelDeadLength";
            this.labelDeadLength.Size = new System.Drawing.Size(152, 26);
            this.labelDeadLength.TabIndex = 25;
            this.labelDeadLength.Text = "Dead length (m)";
            // 
            // labelMaximumRodLength
            // 
            this.labelMaximumRodLength.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMaximumRodLength.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMaximumRodLength.Location = new System.Drawing.Point(0, 77);
            this.labelMaximumRodLength.Name = "labelMaximumRodLength";
            this.labelMaximumRodLength.Size = new System.Drawing.Size(152, 26);
            this.labelMaximumRodLength.TabIndex = 24;
            this.labelMaximumRodLength.Text = "Maximum rod length (m):";
            // 
            // labelSpeed
            // 
            this.labelSpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelSpeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSpeed.Location = new System.Drawing.Point(0, 51);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(152, 26);
            this.labelSpeed.TabIndex = 23;
            this.labelSpeed.Text = "Speed:";
            // 
            // labelType
            // 
            this.labelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelType.Location = new System.Drawing.Point(0, 25);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(152, 26);
            this.labelType.TabIndex = 22;
            this.labelType.Text = "Type:";
            // 
            // labelMake
            // 
            this.labelMake.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMake.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMake.Location = new System.Drawing.Point(0, 0);
            this.labelMake.Name = "labelMake";
            this.labelMake.Size = new System.Drawing.Size(152, 25);
            this.labelMake.TabIndex = 21;
            this.labelMake.Text = "Make:";
            // 
            // netFlexGridMobilization
            // 
            this.netFlexGridMobilization.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.netFlexGridMobilization.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.netFlexGridMobilization.AllowToolTip = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.netFlexGridMobilization.AutoAdjustSize = false;
            this.netFlexGridMobilization.ColumnInfo = "2,1,0,0,0,90,Columns:0{Width:162;Name:\"Type\";Caption:\"Data\";}\t1{Name:\"Value\"" +
                ";Caption:\"Time\";Style:\"DataType:System.Int32;TextAlign:RightCenter;ImageAlign" +
                ":CenterCenter;\";}\t";
            this.netFlexGridMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netFlexGridMobilization.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.netFlexGridMobilization.Location = new System.Drawing.Point(0, 192);
            this.netFlexGridMobilization.Name = "netFlexGridMobilization";
            this.netFlexGridMobilization.Rows.Count = 3;
            this.netFlexGridMobilization.Rows.DefaultSize = 18;
            this.netFlexGridMobilization.Size = new System.Drawing.Size(256, 58);
            this.netFlexGridMobilization.StyleInfo = resources.GetString("netFlexGridMobilization.StyleInfo");
            this.netFlexGridMobilization.TabIndex = 0;
            this.netFlexGridMobilization.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.netFlexGridMobilization_CellChanged);
            // 
            // labelMobilization
            // 
            this.labelMobilization.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMobilization.Location = new System.Drawing.Point(0, 176);
            this.labelMobilization.Name = "labelMobilization";
            this.labelMobilization.Size = new System.Drawing.Size(136, 16);
            this.labelMobilization.TabIndex = 11;
            this.labelMobilization.Text = "Mob / demobilization";
            // 
            // PropertyAllAdvancedCableBolter
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelPenetrationRate);
            this.Controls.Add(this.netFlexGridPenetrationRate);
            this.Controls.Add(this.netFlexGridMachineTimeData);
            this.Controls.Add(this.labelTimeData);
            this.Controls.Add(this.netFlexGridCementData);
            this.Controls.Add(this.labelCementData);
            this.Controls.Add(this.panelTextbox);
            this.Controls.Add(this.netFlexGridMobilization);
            this.Controls.Add(this.labelMobilization);
            this.Name = "PropertyAllAdvancedCableBolter";
            this.Size = new System.Drawing.Size(536, 352);
            this.panelTextbox.ResumeLayout(false);
            this.panelTextbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxTimeVariation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxWorkSpan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxNumberOfBooms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxMaximumRodLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDeadLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridCementData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMachineTimeData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridPenetrationRate)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.netFlexGridMobilization)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelWorkSpan;
        private C1.Win.C1Input.C1NumericEdit textBoxWorkSpan;
        private C1.Win.C1Input.C1NumericEdit textBoxDeadLength;
        private System.Windows.Forms.Label labelDeadLength;
        private System.Windows.Forms.Label labelTimeVariation;
        private C1.Win.C1Input.C1NumericEdit textBoxTimeVariation;
        private NETFlexGrid.NETFlexGrid netFlexGridCementData;
        private System.Windows.Forms.Label labelCementData;
        private NETFlexGrid.NETFlexGrid netFlexGridMachineTimeData;
        private System.Windows.Forms.Label labelTimeData;
        private System.Windows.Forms.Label labelPenetrationRate;
        private NETFlexGrid.NETFlexGrid netFlexGridPenetrationRate;
        private C1.Win.C1Input.C1NumericEdit textBoxMaximumRodLength;
        private C1.Win.C1Input.C1NumericEdit textBoxNumberOfBooms;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelMaximumRodLength;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelMake;
        private NETFlexGrid.NETFlexGrid netFlexGridMobilization;
        private System.Windows.Forms.Label labelMobilization;
        private System.Windows.Forms.Panel panelTextbox;
        private System.Windows.Forms.TextBox textBoxMake;
        private System.Windows.Forms.Label labelVehicleType;
        private C1.Win.C1Input.C1NumericEdit textBoxSpeed;
    }
}
