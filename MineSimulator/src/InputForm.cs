/*
 * A small modal prompt that shows a question, pre-fills an answer and hands back the edited text
 * through Answer. OK and Cancel are the Accept and Cancel buttons, so Enter and Esc close it with
 * the matching DialogResult. Colors come from the shared DataStorage instance, and Time mode sets
 * the answer box up for short-time entry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MineSimulator
{
	/// <summary>
	/// Summary description for InputForm.
	/// </summary>
	public class InputForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelQuestion;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private C1.Win.C1Input.C1TextBox textBoxAnswer;
		private ExtendedPanel.ExtendedPanel panelCommon;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public enum InputModeEnum
		{
			Normal,
			Time
		}
		/// <summary>
		/// Returns the box's displayed text, so in Time mode callers get the formatted time string
		/// rather than a DateTime.
		/// </summary>
		public string Answer
		{
			get { return textBoxAnswer.Text; }
		}

		public InputForm(string currentAnswer, string Question, string Title, InputModeEnum inputMode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			BackColor = SimDataStorage.DataStorage.Instance.BackgroundColor;
			panelCommon.BackColor = SimDataStorage.DataStorage.Instance.FrameBackgroundColor;

			this.Text = Title;
			labelInfo.Text = Question;
			textBoxAnswer.Value = currentAnswer;

			// Normal keeps the designer setup with the "New name:" label; Time switches the
			// display format, edit format and data type together.
			switch (inputMode)
			{
				case InputModeEnum.Time:
					textBoxAnswer.FormatType = C1.Win.C1Input.FormatTypeEnum.ShortTime;
					textBoxAnswer.EditFormat.FormatType = C1.Win.C1Input.FormatTypeEnum.ShortTime;
					textBoxAnswer.DataType = typeof(System.DateTime);
					labelQuestion.Text = "New time:";
					break;
			}
			textBoxAnswer.Focus();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputForm));
            this.labelQuestion = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxAnswer = new C1.Win.C1Input.C1TextBox();
            this.panelCommon = new ExtendedPanel.ExtendedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAnswer)).BeginInit();
            this.panelCommon.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelQuestion
            // 
            this.labelQuestion.Location = new System.Drawing.Point(8, 32);
            this.labelQuestion.Name = "labelQuestion";
            this.labelQuestion.Size = new System.Drawing.Size(64, 16);
            this.labelQuestion.TabIndex = 0;
            this.labelQuestion.Text = "New name:";
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(8, 8);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(248, 16);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.Text = "Enter a new name for the activity cycle.";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(48, 72);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(152, 72);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            // 
            // textBoxAnswer
            // 
            this.textBoxAnswer.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(220));
            this.textBoxAnswer.Location = new System.Drawing.Point(80, 32);
            this.textBoxAnswer.Name = "textBoxAnswer";
            this.textBoxAnswer.Size = new System.Drawing.Size(160, 20);
            this.textBoxAnswer.TabIndex = 0;
            this.textBoxAnswer.Tag = null;
            // 
            // panelCommon
            // 
            this.panelCommon.BorderColor = System.Drawing.Color.Gray;
            this.panelCommon.CaptionColorOne = System.Drawing.Color.White;
            this.panelCommon.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.panelCommon.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelCommon.CaptionTextColor = System.Drawing.Color.Black;
            this.panelCommon.Controls.Add(this.labelInfo);
            this.panelCommon.Controls.Add(this.labelQuestion);
            this.panelCommon.Controls.Add(this.textBoxAnswer);
            this.panelCommon.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.panelCommon.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.panelCommon.Location = new System.Drawing.Point(8, 8);
            this.panelCommon.Name = "panelCommon";
            this.panelCommon.ShowCaption = false;
            this.panelCommon.Size = new System.Drawing.Size(264, 56);
            this.panelCommon.TabIndex = 4;
            // 
            // InputForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(278, 100);
            this.Controls.Add(this.panelCommon);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InputForm";
            this.ShowInTaskbar = false;
            this.Text = "InputForm";
            this.Load += new System.EventHandler(this.InputForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxAnswer)).EndInit();
            this.panelCommon.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Setting ActiveControl on Load puts the caret in the answer box once the form is shown.
        /// </summary>
        private void InputForm_Load(object sender, EventArgs e)
        {
            this.ActiveControl = this.textBoxAnswer;
        }
    }
}
