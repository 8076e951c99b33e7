/*
 * A WinForms user control with three docked tabs (Layout, Settings, Graphics) that reports to a
 * CommandListener how it ended: close sends CANCELLED and accept sends COMPLETED, each at most
 * once. The EventHandler-shaped overloads let button or menu events call these directly.
 */
using System;
using System.Windows.Forms;

namespace Extensions
{

	public class ViewPropertyGUI : UserControl
	{
		private System.ComponentModel.Container components;

    /// <summary>
    /// Null when built with the parameterless constructor or after close or accept has run, and
    /// then neither method reports anything.
    /// </summary>
    private CommandListener manager;

    private TabControl			  tabControl1;
    private System.Windows.Forms.TabPage tabPageLayout;
    private ViewLayoutControl viewLayoutGUI;
    private System.Windows.Forms.TabPage tabPageSettings;
    private GridControl gridGUI;

    /// <summary>
    /// The radio button that selectViewLayout last saw checked, so it can uncheck that one when
    /// another is checked.
    /// </summary>
    private RadioButton checked_button;
    private System.Windows.Forms.TabPage tabPageGraphics;
  
    private SectionGraphicsControl sectionGraphicsGUI;

    public ViewPropertyGUI()
    {
  
      InitializeComponent();
    }

    public ViewPropertyGUI(CommandListener manager)
                            : this()
    {

      this.manager = manager;

      // Taking focus when the pointer enters lets keyboard input reach this panel without a click
      // first.
      this.MouseEnter += new EventHandler(mouseEntered);
    }
  
    public void close()
    {
			if(manager != null) {
        // The listener is cleared before it is notified, so a repeated close, even one made from
        // inside actionPerformed, reports CANCELLED only once.
        CommandListener to_be_notified = manager;
        manager = null;

        to_be_notified.ActionPerformed(PelviNor.CommandsAndStates.CANCELLED);
        
      }
    }

    public void accept()
    {
      // The listener is cleared before it is notified, as in close, so a later close or accept
      // reports nothing.
      if(manager != null) {
        CommandListener to_be_notified = manager;
        manager = null;
        to_be_notified.ActionPerformed(PelviNor.CommandsAndStates.COMPLETED);
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The container is only disposed on an explicit Dispose, not from a finalizer.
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
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabPageLayout = new System.Windows.Forms.TabPage();
      this.viewLayoutGUI = new ViewLayoutControl();
      this.tabPageSettings = new System.Windows.Forms.TabPage();
      this.gridGUI = new GridControl();
      this.tabPageGraphics = new System.Windows.Forms.TabPage();
      this.sectionGraphicsGUI = new SectionGraphicsControl();
      this.tabControl1.SuspendLayout();
      this.tabPageLayout.SuspendLayout();
      this.tabPageSettings.SuspendLayout();
      this.tabPageGraphics.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tabPageLayout);
      this.tabControl1.Controls.Add(this.tabPageSettings);
      this.tabControl1.Controls.Add(this.tabPageGraphics);
      this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl1.Location = new System.Drawing.Point(0, 0);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(296, 312);
      this.tabControl1.TabIndex = 5;
      // 
      // tabPageLayout
      // 
      this.tabPageLayout.Controls.Add(this.viewLayoutGUI);
      this.tabPageLayout.Location = new System.Drawing.Point(4, 22);
      this.tabPageLayout.Name = "tabPageLayout";
      this.tabPageLayout.Size = new System.Drawing.Size(288, 286);
      this.tabPageLayout.TabIndex = 0;
      this.tabPageLayout.Text = "Layout";
      // 
      // viewLayoutGUI
      // 
      this.viewLayoutGUI.Dock = System.Windows.Forms.DockStyle.Fill;
      this.viewLayoutGUI.Location = new System.Drawing.Point(0, 0);
      this.viewLayoutGUI.Name = "viewLayoutGUI";
      this.viewLayoutGUI.Size = new System.Drawing.Size(288, 286);
      this.viewLayoutGUI.TabIndex = 0;
      // 
      // tabPageSettings
      // 
      this.tabPageSettings.Controls.Add(this.gridGUI);
      this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
      this.tabPageSettings.Name = "tabPageSettings";
      this.tabPageSettings.Size = new System.Drawing.Size(288, 286);
      this.tabPageSettings.TabIndex = 1;
      this.tabPageSettings.Text = "Settings";
      // 
      // gridGUI
      // 
      this.gridGUI.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridGUI.Location = new System.Drawing.Point(0, 0);
      this.gridGUI.Name = "gridGUI";
      this.gridGUI.Size = new System.Drawing.Size(288, 286);
      this.gridGUI.TabIndex = 0;
      // 
      // tabPageGraphics
      // 
      this.tabPageGraphics.Controls.Add(this.sectionGraphicsGUI);
      this.tabPageGraphics.Location = new System.Drawing.Point(4, 22);
      this.tabPageGraphics.Name = "tabPageGraphics";
      this.tabPageGraphics.Size = new System.Drawing.Size(288, 286);
      this.tabPageGraphics.TabIndex = 2;
      this.tabPageGraphics.Text = "Graphics";
      // 
      // sectionGraphicsGUI
      // 
      this.sectionGraphicsGUI.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sectionGraphicsGUI.Location = new System.Drawing.Point(0, 0);
      this.sectionGraphicsGUI.Name = "sectionGraphicsGUI";
      this.sectionGraphicsGUI.Size = new System.Drawing.Size(288, 286);
      this.sectionGraphicsGUI.TabIndex = 0;
      // 
      // ViewPropertyGUI
      // 
      this.Controls.Add(this.tabControl1);
      this.Name = "ViewPropertyGUI";
      this.Size = new System.Drawing.Size(296, 312);
      this.tabControl1.ResumeLayout(false);
      this.tabPageLayout.ResumeLayout(false);
      this.tabPageSettings.ResumeLayout(false);
      this.tabPageGraphics.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion


    /// <summary>
    /// Matches the EventHandler signature and ignores both arguments.
    /// </summary>
    public void close(Object sender, EventArgs e)
    {
      close();	   
    }
  
    public void accept(Object sender, EventArgs e)
    {
      accept();
    }

    public void mouseEntered(Object sender, EventArgs e)
    {
      this.Focus();
    }

    /// <summary>
    /// Keeps only one radio button checked even when the buttons sit in different containers.
    /// Checking B while A is remembered unchecks A and remembers B. An uncheck event changes
    /// nothing, and a sender that is not a RadioButton makes the cast throw.
    /// </summary>
    private void selectViewLayout(object sender, EventArgs e)
    {
      RadioButton button = (RadioButton)sender;
      if(button.Checked) {
        if(checked_button != null)
          checked_button.Checked = false;
        checked_button = (RadioButton) sender;
      }

    }
   
  }
}
