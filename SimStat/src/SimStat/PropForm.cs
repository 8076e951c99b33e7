/*
 * Edits a configuration's settings through properties that read and write the controls directly,
 * so a caller sets them before showing the dialog and reads them after OK. InitializeComponent
 * places a name box, three number rows and a check box in the panel from FramedForm, and Accept
 * keeps the dialog open while the name is blank.
 */
using System.Windows.Forms;

namespace SimStat
{
	/// <summary>
	/// Properties of a configuration: name, timeout of a run in seconds, failed runs allowed,
	/// largest number of runs, and whether all combinations of the inputs are run.
	/// </summary>
	public class PropForm : FramedForm
	{
		private TextBox textName;
		private NumericUpDown numTimeout;
		private NumericUpDown numSteps;
		private NumericUpDown numMaxStep;
		private CheckBox cbAutoCombine;

		public PropForm()
			: base("Configuration properties", 160)
		{
			InitializeComponent();
		}

		public string ConfigName
		{
			// Trimmed, so a name of only spaces counts as empty in Accept.
			get{ return textName.Text.Trim(); }
			set{ textName.Text = value; }
		}

		public int Timeout
		{
			get{ return (int)numTimeout.Value; }
			set{ numTimeout.Value = value; }
		}

		public int Steps
		{
			get{ return (int)numSteps.Value; }
			set{ numSteps.Value = value; }
		}

		public int MaxStep
		{
			get{ return (int)numMaxStep.Value; }
			set{ numMaxStep.Value = value; }
		}

		public bool AutoCombine
		{
			get{ return cbAutoCombine.Checked; }
			set{ cbAutoCombine.Checked = value; }
		}

		/// <summary>
		/// Only a new configuration may choose how its inputs are combined.
		/// </summary>
		public bool Creation
		{
			get{ return cbAutoCombine.Enabled; }
			set{ cbAutoCombine.Enabled = value; }
		}

		protected override bool Accept()
		{
			if (ConfigName == "")
			{
				MessageBox.Show("Please, enter the name of the configuration!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Puts a label at x 8 and a spinner at x 160 on the given row. The spinner takes min to
		/// 1000000; setting Timeout, Steps or MaxStep outside that range makes NumericUpDown throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private NumericUpDown AddNumber(string text, int top, int min)
		{
			Label label = new Label();
			label.Text = text;
			label.SetBounds(8, top + 2, 150, 20);
			NumericUpDown num = new NumericUpDown();
			num.Minimum = min;
			num.Maximum = 1000000;
			num.SetBounds(160, top, 100, 20);
			extendedPanel1.Controls.Add(label);
			extendedPanel1.Controls.Add(num);
			return num;
		}

		/// <summary>
		/// Rows lie 28 pixels apart, starting with the name at 8, so the check box at 122 fits
		/// inside the 160-pixel panel set by the base constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textName = new System.Windows.Forms.TextBox();
			this.cbAutoCombine = new System.Windows.Forms.CheckBox();
			Label label = new Label();
			label.Text = "Name";
			label.SetBounds(8, 10, 150, 20);
			this.textName.SetBounds(160, 8, 100, 20);
			this.extendedPanel1.Controls.Add(label);
			this.extendedPanel1.Controls.Add(this.textName);
			this.numTimeout = AddNumber("Timeout (s)", 36, 1);
			this.numSteps = AddNumber("Failed runs allowed", 64, 0);
			this.numMaxStep = AddNumber("Largest number of runs", 92, 1);
			this.cbAutoCombine.Text = "All combinations of the inputs";
			this.cbAutoCombine.SetBounds(8, 122, 252, 20);
			this.extendedPanel1.Controls.Add(this.cbAutoCombine);
		}
	}
}
