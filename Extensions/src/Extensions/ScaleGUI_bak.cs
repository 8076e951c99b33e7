/*
 * Collects, in meters, the length of one drawing unit for a given file and reports it to a
 * listener. The constructor stores the listener and file name and sets the scale to 1. accept
 * copies the numeric box into the scale and sends FILE_LOAD. close instead restores the scale to
 * 1, detaches the listener and then sends FILE_LOAD. The owner reads the result through getFile
 * and getScale.
 */
using System;
using System.Windows.Forms;

using C1.Win.C1Input;

namespace Extensions
{
  public class ScaleGUI_bak : UserControl
  {
    private System.ComponentModel.Container components;

    private System.Windows.Forms.GroupBox groupBoxScale;
    private C1.Win.C1Input.C1NumericEdit textBoxUnit;
    private System.Windows.Forms.Label labelUnit;
    private System.Windows.Forms.Label labelDescription1;
    private System.Windows.Forms.Label labelDescription2;

    private System.Windows.Forms.Button buttonAccept;

    private PelviNor.ActionListener manager;

    private string file_name;
    private float unit_length;

    public ScaleGUI_bak()
    {
      InitializeComponent();
    }

    public ScaleGUI_bak(PelviNor.ActionListener manager, string file)
                      : this()
    {
      this.manager = manager;
      this.file_name = file;

      this.MouseEnter += new EventHandler(mouseEntered);

      reset();
    }
  
    public void accept()
    {
			// The box's decimal value becomes a float here, so an entry of 0,001 for millimeters
			// yields a scale of 0.001.
			unit_length = Convert.ToSingle(textBoxUnit.Value);
      manager.actionPerformed(PelviNor.CommandsAndStates.FILE_LOAD);
    }

    public void close()
    {
			if(manager != null) {
				reset();

        // The listener is cleared before the call, so a second close finds manager null and does
        // nothing.
        PelviNor.ActionListener to_be_notified = manager;
        manager = null;

        to_be_notified.actionPerformed(PelviNor.CommandsAndStates.FILE_LOAD);
			}
    }

    public string getFile()
    {
      return file_name;
    }

    public float getScale()
    {
      return unit_length;
    }

    private void reset()
    {
      // Restoring 1 means a closed panel reports the scale of one meter per unit, not the last
      // entry.
      unit_length = 1;
      textBoxUnit.Value = unit_length;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if( disposing )
      {
        if(components != null)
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
      this.groupBoxScale = new System.Windows.Forms.GroupBox();
      this.labelDescription1 = new System.Windows.Forms.Label();
      this.textBoxUnit = new C1.Win.C1Input.C1NumericEdit();
      this.labelUnit = new System.Windows.Forms.Label();
      this.labelDescription2 = new System.Windows.Forms.Label();
      this.buttonAccept = new System.Windows.Forms.Button();
      this.groupBoxScale.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxUnit)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBoxScale
      // 
      this.groupBoxScale.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right;
      this.groupBoxScale.Controls.Add(this.buttonAccept);
      this.groupBoxScale.Controls.Add(this.labelUnit);
      this.groupBoxScale.Controls.Add(this.textBoxUnit);
      this.groupBoxScale.Location = new System.Drawing.Point(16, 80);
      this.groupBoxScale.Name = "groupBoxScale";
      this.groupBoxScale.Size = new System.Drawing.Size(264, 56);
      this.groupBoxScale.TabIndex = 0;
      this.groupBoxScale.TabStop = false;
      this.groupBoxScale.Text = "Unit length";
      // 
      // labelDescription1
      // 
      this.labelDescription1.Location = new System.Drawing.Point(16, 16);
      this.labelDescription1.Name = "labelDescription1";
      this.labelDescription1.Size = new System.Drawing.Size(272, 32);
      this.labelDescription1.TabIndex = 17;
      this.labelDescription1.Text = "Enter the unit used in the original drawing, expressed in meter.";
      // 
      // textBoxUnit
      // 
      this.textBoxUnit.Label = this.labelUnit;
      this.textBoxUnit.Location = new System.Drawing.Point(16, 24);
      this.textBoxUnit.Name = "textBoxUnit";

      this.textBoxUnit.PostValidation.Intervals.AddRange(new C1.Win.C1Input.ValueInterval[] {
        new C1.Win.C1Input.ValueInterval(System.Convert.ToDecimal(0), null, false, true)});
      this.textBoxUnit.Size = new System.Drawing.Size(96, 20);
      this.textBoxUnit.TabIndex = 16;
      this.textBoxUnit.Tag = null;
      this.textBoxUnit.VisibleButtons = DropDownControlButtonFlags.None;
      // 
      // labelUnit
      // 
      this.labelUnit.Location = new System.Drawing.Point(120, 24);
      this.labelUnit.Name = "labelUnit";
      this.labelUnit.Size = new System.Drawing.Size(48, 20);
      this.labelUnit.TabIndex = 18;
      this.labelUnit.Text = "meter";
      this.labelUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // labelDescription2
      // 
      this.labelDescription2.Location = new System.Drawing.Point(16, 48);
      this.labelDescription2.Name = "labelDescription2";
      this.labelDescription2.Size = new System.Drawing.Size(272, 24);
      this.labelDescription2.TabIndex = 18;
      this.labelDescription2.Text = "For instance 1,0 for meter, or 0,001 for millimeter.";
      // 
      // buttonAccept
      // 
      this.buttonAccept.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.buttonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonAccept.Location = new System.Drawing.Point(176, 24);
      this.buttonAccept.Name = "buttonAccept";
      this.buttonAccept.TabIndex = 19;
      this.buttonAccept.Text = "OK";
      this.buttonAccept.Click += new System.EventHandler(accept);
      // 
      // ScaleGUI
      // 
      this.Controls.Add(this.labelDescription2);
      this.Controls.Add(this.groupBoxScale);
      this.Controls.Add(this.labelDescription1);
      this.Name = "ScaleGUI";
      this.Size = new System.Drawing.Size(296, 216);
      this.groupBoxScale.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.textBoxUnit)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    public void close(Object sender, EventArgs e)
    {
      close();	   
    }
  
	private void accept(object sender, EventArgs e)
	{
      accept();
	}

	private void accept(object sender, System.Windows.Forms.KeyPressEventArgs e )
	{
		// Only ESC (27) and RETURN (13) are acted on; ToUpper leaves these control codes
		// unchanged, and every other key is ignored.
		switch(System.Char.ToUpper(e.KeyChar)) {
      case (char)27 :       // ESC
				close();
        return;
      case (char)13 :       // RETURN
        accept();
        return;
    }
	}

    public void mouseEntered(Object sender, EventArgs e)
    {
      this.Focus();
    }

  }
}
