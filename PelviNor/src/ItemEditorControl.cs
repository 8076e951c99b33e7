/*
 * Places a view panel and an item property panel side by side. The PropertyLocation setter moves
 * the property panel between this control and a window of its own. The panel's current parent,
 * either this control or that window, is the state each switch checks and undoes before stored
 * location changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace PelviNor
{
  public class ItemEditorControl : UserControl
  {
    private IContainer components = null;

    private ItemPropertyControl itemPropertyControl;
    private ViewPanel viewPanel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.itemPropertyControl = new ItemPropertyControl();
      this.viewPanel = new ViewPanel();
      this.SuspendLayout();
      //
      // itemPropertyControl
      //
      this.itemPropertyControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.itemPropertyControl.Location = new System.Drawing.Point(480, 0);
      this.itemPropertyControl.Name = "itemPropertyControl";
      this.itemPropertyControl.Size = new System.Drawing.Size(232, 480);
      this.itemPropertyControl.TabIndex = 0;
      //
      // viewPanel
      //
      this.viewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.viewPanel.DrawUsingSectionColour = true;
      this.viewPanel.Location = new System.Drawing.Point(0, 0);
      this.viewPanel.Name = "viewPanel";
      this.viewPanel.ShowSegmentStates = false;
      this.viewPanel.Size = new System.Drawing.Size(480, 480);
      this.viewPanel.TabIndex = 1;
      //
      // ItemEditorControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.viewPanel);
      this.Controls.Add(this.itemPropertyControl);
      this.MinimumSize = new System.Drawing.Size(712, 480);
      this.Name = "ItemEditorControl";
      this.Size = new System.Drawing.Size(712, 480);
      this.ResumeLayout(false);

    }

    public ItemEditorControl()
    {
      InitializeComponent();
    }

    private Form CreateForm(String title, UserControl control)
    {
        Form form = new Form();
        form.Text = title;
        // FindForm gives null while this control is not yet on a form; the window then has no
        // owner and keeps the default icon.
        form.Owner = this.FindForm();
        form.ShowInTaskbar = false;
        form.MaximizeBox = false;
        if (form.Owner != null)
        {
            form.Icon = form.Owner.Icon;
        }
        // The window takes the control's own 232x480 size.
        form.ClientSize = control.Size;
        form.Controls.Add(control);
        // The fixed border and the disabled maximize box keep the window at the panel's size.
        form.FormBorderStyle = FormBorderStyle.FixedDialog;
        return form;
    }

    /// <summary>
    /// Starts as Docked, the first enum value, which matches the designer layout.
    /// </summary>
    private ItemPropertyLocation PropertyLocationInt;
    public ItemPropertyLocation PropertyLocation
    {
      get
      {
        return PropertyLocationInt;
      }
      set
      {
        switch (value)
        {
          case ItemPropertyLocation.Docked:
            // Undo the Fill docking set for the separate window, or the Location and Size set
            // below are ignored.
            itemPropertyControl.Dock = DockStyle.None;
            // With the designer sizes, 712 - 232 leaves a 480-wide view.
            viewPanel.Size = new System.Drawing.Size(Width - itemPropertyControl.Width, Height);
            itemPropertyControl.Location = new System.Drawing.Point(viewPanel.Right, 0);
            // The parent is a Form only after an earlier switch to Separate; the panel is removed
            // before Close so the closing form does not dispose it.
            if (itemPropertyControl.Parent is Form)
            {
              Form separateForm = itemPropertyControl.Parent as Form;
              separateForm.Controls.Remove(itemPropertyControl);
              separateForm.Close();
            }
            // When already docked the panel is still in Controls, so it is not added a second
            // time.
            if (!Controls.Contains(itemPropertyControl))
            {
              Controls.Add(itemPropertyControl);
            }
            break;
          case ItemPropertyLocation.Separate:
            if (Controls.Contains(itemPropertyControl))
            {
              Controls.Remove(itemPropertyControl);
            }
            // Detach the control before closing its old window, because closing a modeless form
            // disposes the controls it still holds.
            if (itemPropertyControl.Parent is Form)
            {
              Form oldForm = itemPropertyControl.Parent as Form;
              oldForm.Controls.Remove(itemPropertyControl);
              oldForm.Close();
            }
            viewPanel.Size = new System.Drawing.Size(Width, Height);
            itemPropertyControl.Dock = DockStyle.Fill;
            // A new window is made on every switch to Separate, even when already separate.
            Form form = CreateForm("Item properties", itemPropertyControl);
            // A user closing the window detaches the panel, leaving it without a parent; a later
            // switch to Docked then finds no Form parent and adds it back here.
            form.FormClosed += delegate { form.Controls.Remove(itemPropertyControl); };
            form.Show();
            break;
        }
        PropertyLocationInt = value;
      }
    }
  }
}
