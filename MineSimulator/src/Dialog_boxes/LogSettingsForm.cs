/*
 * Lets the user edit a copy of a LogSettings object: create, rename and remove log configurations,
 * choose the fields each one logs, and set its interval, file name, enable flag and the shared
 * base path. Selecting a configuration makes it CurrentConfiguration, and the change handlers then
 * write straight into that object and set Dirty. The configured-fields list box and
 * CurrentConfiguration.LogFields are kept in step index for index, so each add, remove or move
 * changes both at the same position. Fields move between the two field lists by the arrow buttons,
 * by double-clicks or by drag and drop carrying a DragdropFieldInfo. On OK, Verify checks any
 * changed settings and keeps the dialog open when it finds errors, and LogConfigurations holds the
 * edited result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SimDataStorage;
using log4net;
using System.Drawing;
using SimCore;
using System.IO;
using System.Diagnostics;
using ExtendedPanel;
using SyvoLia.Baseclasses;
using Cloner = SyvoLia.Baseclasses.Cloner;

namespace MineSimulator.Dialog_boxes
{
    public partial class LogSettingsForm : Form
    {
        /// <summary>
        /// True when any changes has been done
        /// </summary>
        public bool Dirty = false;

        /// <summary>
        /// The LogSettings structure containing the user defined log configurations.
        /// </summary>
        public LogSettings LogConfigurations;

        /// <summary>
        /// The caption of the property panel. {0} = Place for cycle name.
        /// </summary>
        private string CyclePropertiesCaption = "";

        /// <summary>
        /// The current selected configuration.
        /// </summary>
        private LogConfiguration CurrentConfiguration;

        /// <summary>
        /// Holds the last know position of a left button mouse down event.
        /// </summary>
        private Point MouseClickPos = Point.Empty;

        /// <summary>
        /// Used to signal that dirty flag must not be modified. Used when user interface is updated with new values.
        /// </summary>
        private bool EnableDirtyFlag = true;

        /// <summary>
        /// True when I'm called at runtime.
        /// </summary>
        private bool RunTime = false;

        /// <summary>
        /// A complete list of the available loggable fields.
        /// </summary>
        private List<LogField> AvailableLogFields;

        /// <summary>
        /// The call order matters. AvailableLogFields must be set before LoadData fills the
        /// available list. Init must run first so RunTime is already known when LoadData selects
        /// the first configuration and so calls ShowPropertyControls.
        /// </summary>
        public LogSettingsForm(LogSettings logSettings, List<LogField> availableLogFields)
        {
            InitializeComponent();

            // Save the available information
            this.AvailableLogFields = availableLogFields;

            Init();

            LoadData(logSettings);
        }

        /// <summary>
        /// Prepare control array before use.
        /// </summary>
        private void Init()
        {
            // When the ModifyLogCycles feature is present, the form works in RunTime mode.
            // Configurations cannot be added, renamed or removed here, and ShowPropertyControls
            // keeps the field-adding controls hidden.
            if (CodeSupport.CodeUtil.HasFeature(CodeSupport.Feature.FeatureEnum.ModifyLogCycles))
            {
                buttonNew.Visible = buttonRemove.Visible = buttonRename.Visible = false;
                labelAvailableFields.Visible = false;
                RunTime = true;
            }

            // Set backgrounds
            this.BackColor = DataStorage.Instance.BackgroundColor;
            panelControls.BackColor = DataStorage.Instance.FrameBackgroundColor;

            // Starts with nothing selected, so only the info text shows until a configuration is
            // picked.
            ShowPropertyControls(false);
        }

        /// <summary>
        /// Clones the given log settings and prepares all the controls with the data in it.
        /// </summary>
        public void LoadData(LogSettings obj)
        {
            // With null there is nothing to edit. LogConfigurations is set to null and the
            // configuration list stays empty.
            if (obj != null)
            {
                // Edits go into the object returned by Cloner.Clone, not the one passed in.
                // FillConfigurations also sets the path text box, and EnableDirtyFlag is true at
                // this point. That runs textBoxLogPath_TextChanged, which shows an error if the
                // base path does not exist and sets Dirty if it does.
                LogConfigurations = (LogSettings)Cloner.Clone(obj); // Clone it.
                FillConfigurations();                               // Prepare combo box and print control
            }
            else
            {
                LogConfigurations = null;
                listBoxConfigurations.Items.Clear();
            }

            FillAvailableFields();

            // Selecting index 0, the first item in the list's sorted order, fires
            // listBoxConfigurations_SelectedIndexChanged, which shows the property controls and
            // prints that configuration.
            if (listBoxConfigurations.Items.Count > 0)
            {
                listBoxConfigurations.SelectedIndex = 0;
            }
        }

        public void SaveData()
        {            
        }

        /// <summary>
        /// Makes the group box for the cycle visible if param=true or hides it if param=false
        /// </summary>
        private void ShowPropertyControls(bool show)
        {
            // In RunTime the available list, the arrow buttons and Properties stay hidden whatever
            // show is, so no fields can be added from this form.
            if (RunTime)
            {
                listBoxAvailableFields.Visible = false;
                buttonAdd2Cycle.Visible = false;
                buttonRemoveFromCycle.Visible = false;
                buttonProperties.Visible = false;
            }
            else
            {
                listBoxAvailableFields.Visible = show;
                buttonAdd2Cycle.Visible = show;
                buttonRemoveFromCycle.Visible = show;
                buttonProperties.Visible = show;
            }
            labelAvailableFields.Visible = show;
            listBoxLogFields.Visible = show;
            labelTime.Visible = show;
            textBoxTime.Visible = show;
            checkBoxEnable.Visible = show;
            labelLogFields.Visible = show;
            labelFilename.Visible = show;
            textBoxFilename.Visible = show;
            // The info text is the inverse of the other controls and appears only when no
            // configuration is shown.
            labelInfotext.Visible = !show;
        }

        /// <summary>
        /// Fills the logFields listbox with the log fields defined in the "list" param
        /// </summary>
        private void FillLogFields(List<LogField> list)
        {
            // The items are the LogField objects themselves, in list order, so list box index i
            // matches LogFields[i] of the printed configuration.
            listBoxLogFields.Items.Clear();

            foreach (LogField logField in list)
            {
                listBoxLogFields.Items.Add(logField);
            }
        }

        /// <summary>
        /// Adds a Log field first into both the Cycle configuration
        /// and the cycle field structure and also in the logFields
        /// listbox. 
        /// </summary>
        private void AddField2Configuration(LogField lf, int pos)
        {
            // pos is the insert index in both lists, and -1 means append. Example: with 3
            // configured fields and the second one selected, callers pass 2, so the new field goes
            // right after the selection; passing 3 or -1 appends it.
            if (pos == -1) // Add it to bottom.
            {
                pos = listBoxLogFields.Items.Count;
            }

            // Inserting at the end needs Add rather than Insert. Both lists receive the field at
            // the same index, which keeps them in step.
            if (pos != listBoxLogFields.Items.Count)
            {
                CurrentConfiguration.LogFields.Insert(pos, lf);
            }
            else
            {
                CurrentConfiguration.LogFields.Add(lf);
            }
            
            listBoxLogFields.Items.Insert(pos, lf);

            Dirty = true;
        }

        /// <summary>
        /// Removes a field on index from logFields listbox and also removes the
        /// information in the Cycle configuration.
        /// </summary>
        private void RemoveLogField(int index)
        {
            // The index must be valid in both lists. Callers pass the selected index, and the
            // remove button and double-click only do so while a field is selected.
            listBoxLogFields.Items.RemoveAt(index);
            CurrentConfiguration.LogFields.RemoveAt(index);

            Dirty = true;
        }

        /// <summary>
        /// Removes a field on index from logFields listbox and also removes the
        /// information in the Cycle configuration.
        /// </summary>
        private void RemoveLogField(LogField lf)
        {
            // Items are compared as object references, so this finds the first entry that is the
            // same LogField instance. It then removes that index from both lists.
            int index =0;
            while ((index < listBoxLogFields.Items.Count) &&
                   (listBoxLogFields.Items[index] != lf)) 
            {
                index ++;
            }

            listBoxLogFields.Items.RemoveAt(index);
            CurrentConfiguration.LogFields.RemoveAt(index);

            Dirty = true;
        }


        /// <summary>
        /// Prepares the listbox with all available log fields.
        /// </summary>
        private void FillAvailableFields()
        {
            // With a null list the box keeps its current items. The box is sorted, so its display
            // order can differ from the order of AvailableLogFields.
            if (AvailableLogFields != null)
            {
                listBoxAvailableFields.Items.Clear();

                for (int i = 0; i < AvailableLogFields.Count; i++)
                {
                    // Insert the combo box
                    listBoxAvailableFields.Items.Add(AvailableLogFields[i]);
                }
            }
        }

        /// <summary>
        /// Fills the log configuration combobox with the visisble log configurations.
        /// </summary>
        private void FillConfigurations()
        {
            // LogConfigurations must be non-null here; LoadData calls this only after its null
            // check.
            listBoxConfigurations.Items.Clear();

            for (int i = 0; i < LogConfigurations.Configurations.Count; i++)
            {
                // Insert the combo box
                listBoxConfigurations.Items.Add(LogConfigurations.Configurations[i]);
            }
            textBoxLogPath.Text = LogConfigurations.BasePath;
        }
        
        /// <summary>
        /// Fills controls for a specific log configuration
        /// </summary>
        private void PrintConfiguration(LogConfiguration lc)
        {
            // Setting the controls fires their change handlers. With EnableDirtyFlag false they
            // neither mark Dirty nor write back. This matters because CurrentConfiguration still
            // points to the previously selected configuration when
            // listBoxConfigurations_SelectedIndexChanged calls this method.
            EnableDirtyFlag = false; // No dirty since the data originates from memory.
            checkBoxEnable.Checked = lc.Enable;
            textBoxTime.Value = lc.TimeBetweenLogging;
            FillLogFields(lc.LogFields);
            textBoxFilename.Text = lc.Filename;
            // Must be restored so that later user edits reach CurrentConfiguration again.
            EnableDirtyFlag = true;
        }

        /// <summary>
        /// Verifies the data, now that we have pressed the OK button.
        /// </summary>
        private bool Verify(out string error)
        {
            // Errors are collected into one message with one line per problem. The result is false
            // if any error was found.
            error = "";
            List<string> entries = new List<string>();

            // Check base path
            try
            {
                // A missing base path is created rather than reported. Only a failure to check or
                // create it adds an error.
                if (!Directory.Exists(LogConfigurations.BasePath))
                {
                    Directory.CreateDirectory(LogConfigurations.BasePath);
                }
            }
            catch (Exception e)
            {
                error += "Log base path is invalid. Error:" + e.Message + "\n";
            }

            List<LogField.LogFieldTypeEnum> usedEnums = new List<LogField.LogFieldTypeEnum>();
            
            // Only enabled configurations are checked, so a disabled one may share a file name
            // with another or repeat fields.
            for (int i = 0; i < LogConfigurations.Configurations.Count; i++)
            {                
                if (LogConfigurations.Configurations[i].Enable)
                {
                    // usedEnums is reset for each configuration, so the same field type may appear
                    // in different configurations.
                    usedEnums.Clear();
                    try
                    {
                        // The FileInfo constructor throws on malformed names, and that exception
                        // lands in the catch below as an invalid-file-name error.
                        FileInfo fileInfo = new FileInfo(LogConfigurations.Configurations[i].Filename);
                        // entries collects the file names of the enabled configurations checked so
                        // far. The comparison is exact string equality, so names that differ only
                        // in case count as different.
                        if (!entries.Contains(LogConfigurations.Configurations[i].Filename))
                        {
                            entries.Add(LogConfigurations.Configurations[i].Filename);
                        }
                        else
                        {
                            error += string.Format("Configuration {0} has a file name which is already in use by another configuration!\n",
                                                    LogConfigurations.Configurations[i].Name);
                        }

                        // Check the number of entries in configuration. Must be unique.
                        for (int j = 0; j < LogConfigurations.Configurations[i].LogFields.Count; j++)
                        {
                            // Example: fields of types A, B, A produce one error for this
                            // configuration at the third field, and the check of that
                            // configuration stops there.
                            if (usedEnums.Contains(LogConfigurations.Configurations[i].LogFields[j].FieldType))
                            {
                                error += string.Format("The configuration {0} doesn't contain unique fields. Check for duplicate fields and remove one!\n",
                                                        LogConfigurations.Configurations[i].Name);
                                break;
                            }
                            usedEnums.Add(LogConfigurations.Configurations[i].LogFields[j].FieldType);

                        }
                    }
                    catch (Exception e)
                    {
                        error += string.Format("Configuration {0} has an invalid log file name:{1}. Error:{2}\n",
                                                LogConfigurations.Configurations[i].Name,
                                                LogConfigurations.Configurations[i].Filename,
                                                e.Message);
                    }
                }
            }
               
            if (error != "") return false;
            return true;
        }

        private void listBoxConfigurations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, such as when the list is empty.
            bool selected = ((listBoxConfigurations.SelectedIndex >= 0));
            buttonRemove.Enabled =
            buttonRename.Enabled = selected;

            ShowPropertyControls(selected);

            if (selected)
            {
                LogConfiguration lc = (LogConfiguration)listBoxConfigurations.Items[listBoxConfigurations.SelectedIndex];
                
                // Store the cycle fields in the listbox
                PrintConfiguration(lc);

                groupBoxConfiguration.Text = String.Format(CyclePropertiesCaption, lc.Name);

                // From here on the edit handlers write into this object. It is the same instance
                // held in LogConfigurations.Configurations, because the list items were added from
                // that list.
                CurrentConfiguration = lc;
            }
            else
            {
                listBoxLogFields.Items.Clear();

                groupBoxConfiguration.Text = String.Format(CyclePropertiesCaption, ""); // Clear while un-showen.

                CurrentConfiguration = null;
            }
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            // The New button is also hidden in RunTime; this check guards the handler itself.
            if (!RunTime)
            {
                LogConfiguration lc = new LogConfiguration(Guid.Empty);
                
                bool isDone = false;
                DialogResult dlgResult = DialogResult.Cancel;
                InputForm inpForm = new InputForm(lc.Name,
                            "Enter a new name for the configuration.",
                            "Log configuration name",
                            InputForm.InputModeEnum.Normal);

                // Re-prompts with the same InputForm until CHelper.Instance.CheckString accepts
                // the answer or the user cancels. Cancelling adds no configuration.
                while (!isDone)
                {
                    isDone = true;
                    dlgResult = inpForm.ShowDialog(this);
                    if (dlgResult == DialogResult.OK)
                    {
                        if (!CHelper.Instance.CheckString(inpForm.Answer))
                        {
                            MessageBox.Show(String.Format("The name {0} isn't a valid name!",inpForm.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            isDone = false;
                        }
                    }
                }
                if (dlgResult == DialogResult.OK)
                {
                    lc.Name = inpForm.Answer;


                    // Create a new Log configuration in LogSettings, add it and insert it in combobox.
                    if (LogConfigurations.Configurations == null)
                    {
                        LogConfigurations.Configurations = new List<LogConfiguration>();
                    }
                    LogConfigurations.Configurations.Add(lc);

                    // The list is sorted, so Add returns the index where the item landed.
                    // Selecting that index shows the new configuration for editing.
                    int pos = listBoxConfigurations.Items.Add(lc);
                    listBoxConfigurations.SelectedIndex = pos;
                    Dirty = true;
                }
            }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            // Only reachable with a selection, since Rename is enabled only while a configuration
            // is selected.
            LogConfiguration lc = (LogConfiguration)listBoxConfigurations.Items[listBoxConfigurations.SelectedIndex];
            
            InputForm inpForm = new InputForm(lc.Name,
                "Enter a new name for the configuration.",
                "Log configuration name",
                InputForm.InputModeEnum.Normal);

            DialogResult dlgResult = inpForm.ShowDialog(this);
            if (dlgResult == DialogResult.OK)
            {
                // An invalid name shows a warning and keeps the old name, without asking again.
                if (!CHelper.Instance.CheckString(inpForm.Answer))
                {
                    MessageBox.Show(String.Format("The name {0} isn't a valid name!", inpForm.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                lc.Name = inpForm.Answer;
                // Refresh repaints the owner-drawn names; the item keeps its place in the list.
                listBoxConfigurations.Refresh();

                groupBoxConfiguration.Text = String.Format(CyclePropertiesCaption, lc.Name);

                Dirty = true;
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            LogConfiguration lc = (LogConfiguration)listBoxConfigurations.Items[listBoxConfigurations.SelectedIndex];

            string text = string.Format("Do you want to remove the configuration {0}?", lc.Name);

            if (MessageBox.Show(text, "Remove configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Removes the same object from the settings and from the list. Removing it from
                // the list changes the selection and so runs
                // listBoxConfigurations_SelectedIndexChanged.
                LogConfigurations.Configurations.Remove(lc);
                listBoxConfigurations.Items.RemoveAt(listBoxConfigurations.SelectedIndex);
                Dirty = true;
            }
        }

        private void listBoxConfigurations_DrawItem(object sender, DrawItemEventArgs e)
        {
            Font font = new Font(e.Font.FontFamily, e.Font.SizeInPoints, e.Font.Style | FontStyle.Bold);

            e.DrawBackground();
            e.DrawFocusRectangle();

            LogConfiguration cycleInfo;

            Rectangle bounds = e.Bounds;

            using (SolidBrush theBrush = new SolidBrush(e.ForeColor))
            {
                try
                {
                    // Owner drawing shows each configuration's Name. An item that is not a
                    // LogConfiguration falls back to ToString, and an index of -1 draws the form's
                    // caption.
                    cycleInfo = (LogConfiguration)listBoxConfigurations.Items[e.Index];
                    e.Graphics.DrawString(cycleInfo.Name, e.Font, theBrush, bounds.Left, bounds.Top);
                }
                catch
                {
                    if (e.Index != -1)
                        e.Graphics.DrawString(listBoxConfigurations.Items[e.Index].ToString(), e.Font, theBrush, bounds.Left, bounds.Top);
                    else
                        e.Graphics.DrawString(Text, e.Font, theBrush, bounds.Left, bounds.Top);
                }
            }
        }

        private void buttonAdd2Configuration_Click(object sender, EventArgs e)
        {
            // Needs a selected available field, which is exactly when buttonAdd2Cycle is enabled.
            // The field goes right after the selected configured field, or at the end when none is
            // selected.
            LogField lf = (LogField)listBoxAvailableFields.Items[listBoxAvailableFields.SelectedIndex];
            if (listBoxLogFields.SelectedIndex < 0)
            {
                AddField2Configuration(lf, -1);
            }
            else
            {
                AddField2Configuration(lf, listBoxLogFields.SelectedIndex + 1);
            }
         }

        private void buttonRemoveFromConfiguration_Click(object sender, EventArgs e)
        {
            RemoveLogField(listBoxLogFields.SelectedIndex);
        }

        private void buttonProperties_Click(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                if (listBoxLogFields.SelectedItems.Count > 0)
                {
                    LogField lf = (LogField)listBoxLogFields.SelectedItems[0];
                }
            }
        }

        private void listBoxLogFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Properties and ">" are enabled only while a configured field is selected. This
            // guards the handlers that read SelectedIndex.
            buttonProperties.Enabled =
            buttonRemoveFromCycle.Enabled = (listBoxLogFields.SelectedIndices.Count > 0);
        }

        private void listBoxAvailableFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!RunTime)
            {
                // In RunTime, "<" stays disabled whatever is selected.
                buttonAdd2Cycle.Enabled = (listBoxAvailableFields.SelectedIndex >= 0);
            }
        }

        private void listBoxLogFieldsInConfiguration_MouseMove(object sender, MouseEventArgs e)
        {
            // Only if botton left is pressed
            if (e.Button == MouseButtons.Left)
            {
                // Check that dragrectangle isn't empty.
                Rectangle rectangle = new Rectangle(MouseClickPos, new Size(1, 1));
                // Builds a box around the mouse-down point; for example, a 4 by 4 system drag size
                // gives a 5 by 5 box. A drag starts only once the pointer leaves this box, so
                // plain clicks and double-clicks do not become drags.
                rectangle = Rectangle.Inflate(rectangle,
                                              SystemInformation.DragSize.Width / 2,
                                              SystemInformation.DragSize.Height / 2);


                // MouseClickPos and Control.MousePosition are both screen coordinates, so they can
                // be compared directly.
                if (!rectangle.Contains(Control.MousePosition))
                {
                    int index = -1;
                    DragdropFieldInfo ddi;

                    if (sender == listBoxLogFields)
                    {
                        //  Create a DragdropFieldInfo structure containing
                        //  all information about copying drag op.

                        Point oldPos = ((ListBox)sender).PointToClient(MouseClickPos);
                        Point newPos = Control.MousePosition;
                        // The dragged field is the item under the current pointer. The payload
                        // also carries the source list's Name so the drop can tell a move within
                        // one list from a transfer between lists.
                        index = ((ListBox)sender).IndexFromPoint(((ListBox)sender).PointToClient(newPos));
                        if (index >= 0 && index < ((ListBox)sender).Items.Count)
                        {
                            LogField lf = (LogField)((ListBox)sender).Items[index];
                            ddi = new DragdropFieldInfo(lf, ((ListBox)sender).Name);

                            //  if the left MouseButton was pressed down
                            ((ListBox)sender).DoDragDrop(ddi, DragDropEffects.Move);
                
                        }
                    }
                    else
                    {
                        index = ((ListBox)sender).IndexFromPoint(((ListBox)sender).PointToClient(Control.MousePosition));
                        if (index >= 0 && index < ((ListBox)sender).Items.Count)
                        {
                            LogField lf = (LogField)((ListBox)sender).Items[index];
                            ddi = new DragdropFieldInfo(lf, ((ListBox)sender).Name);

                            //  if the left MouseButton was pressed down
                            ((ListBox)sender).DoDragDrop(ddi, DragDropEffects.Move);
                
                        }
                    }
                }
            }
        }

        private void listBoxLogFields_DragDrop(object sender, DragEventArgs e)
        {
            // Only if data availible
            if (e.Data.GetDataPresent(typeof(DragdropFieldInfo)))
            {
                int index = -1;
                // Get the actual drop location
                Point pos = Control.MousePosition;
                // index is the item under the drop point, or -1 when the drop lands below the last
                // item. The code below treats -1 as append.
                index = ((ListBox)sender).IndexFromPoint(((ListBox)sender).PointToClient(pos));

                DragdropFieldInfo ddi = (DragdropFieldInfo)e.Data.GetData(typeof(DragdropFieldInfo));

                // Matching names mean the field was dropped back onto its source list. In the
                // configured list this reorders the fields; in the available list nothing changes.
                if (((Control)sender).Name == ddi.FromListName)
                {
                    if (sender == listBoxLogFields)
                    {
                        //  If it is from logFields, then move
                        //  the item around in the listbox.
                        pos = ((ListBox)sender).PointToClient(MouseClickPos);
                        // The source index comes from the mouse-down point. Example with A, B, C,
                        // D: dragging B (1) onto D (3) removes B, giving A, C, D. The target then
                        // drops to 2 because the removal shifted it, and inserting there gives A,
                        // C, B, D.
                        int items = ((ListBox)sender).IndexFromPoint(pos.X, pos.Y);

                        if (items != index)
                        {
                            LogField lf = (LogField)((ListBox)sender).Items[items];
                            listBoxLogFields.Items.RemoveAt(items);
                            CurrentConfiguration.LogFields.RemoveAt(items);

                            if (index < 0)
                            {
                                // Dropped below the items, the field moves to the end.
                                AddField2Configuration(lf, -1);
                            }
                            else
                            {
                                if (items < index) index--;
                                AddField2Configuration(lf, index);
                            }

                            Dirty = true;
                        }
                    }
                }
                else
                {
                    if (sender == listBoxLogFields)
                    {
                        // Dropping an available field on the configured list inserts it at the
                        // drop position, or appends it with -1. The same LogField instance from
                        // the available list is added, so duplicates are possible and are reported
                        // only by Verify.
                        AddField2Configuration(ddi.LogInfo, index);
                    }
                    else
                    {
                        // Dropping a configured field on the available list removes it from the
                        // configuration; the available list itself does not change.
                        RemoveLogField(ddi.LogInfo);
                    }
                }
            }
        }

        private void listBoxLogFields_DragEnter(object sender, DragEventArgs e)
        {
            // Only if data availible
            if (e.Data.GetDataPresent(typeof(DragdropFieldInfo)))
            {
                // Only DragdropFieldInfo payloads are accepted. Anything else gets None and cannot
                // be dropped.
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void listBoxLogFields_MouseDown(object sender, MouseEventArgs e)
        {
            // Recorded in screen coordinates. Both the drag threshold and the reorder source index
            // are computed from this point.
            MouseClickPos = Control.MousePosition;
        }

        private void listBoxLogFields_DragOver(object sender, DragEventArgs e)
        {
        }

        private void listBoxLogFields_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a configured field removes it. Double-clicking an available field
            // adds it after the selected configured field, or at the end when none is selected.
            if (sender == listBoxLogFields)
            {
                if (listBoxLogFields.SelectedIndex >= 0)
                {
                    RemoveLogField(listBoxLogFields.SelectedIndex);
                }
            }
            else
            {
                if (listBoxAvailableFields.SelectedIndex >= 0)
                {
                    if (listBoxLogFields.SelectedIndex >=0)
                    {
                        AddField2Configuration((LogField)listBoxAvailableFields.Items[listBoxAvailableFields.SelectedIndex],
                                                listBoxLogFields.SelectedIndex + 1);  
                    }
                    else
                    {
                        AddField2Configuration((LogField)listBoxAvailableFields.Items[listBoxAvailableFields.SelectedIndex], -1);  
                    }

                }
            }
        }

        private void listBoxLogFieldsInConfiguration_DoubleClick(object sender, EventArgs e)
        {
            if (listBoxLogFields.SelectedIndex >= 0)
            {
                // Double-clicking a configured field acts like pressing the Properties button.
                buttonProperties_Click(buttonProperties, null);
            }
        }

        private void groupBoxCycle_Resize(object sender, EventArgs e)
        {
            // Centres the pair of arrow buttons on the middle of the configured-fields list. With
            // the designer layout, list top 98 and height 186 give a middle of 191. The pair spans
            // 196 - 158 + 23 = 61, so "<" moves to 161 and ">" to 198.
            int height = listBoxLogFields.Height / 2 + listBoxLogFields.Location.Y;
            int width = buttonRemoveFromCycle.Top - buttonAdd2Cycle.Top + buttonRemoveFromCycle.Height;


            buttonAdd2Cycle.Location = new Point(buttonAdd2Cycle.Left, height - width / 2);

            buttonRemoveFromCycle.Location = new Point(buttonRemoveFromCycle.Left,
                                                        height + width / 2 - buttonRemoveFromCycle.Height);
        }

        private void listBoxActivitiesDraw(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            ActivityInfoForuGUI ai;

            Rectangle bounds = e.Bounds;

            using (SolidBrush theBrush = new SolidBrush(e.ForeColor))
            {
                try
                {
                    // Uses the same drawing pattern as listBoxConfigurations_DrawItem, showing
                    // each ActivityInfoForuGUI by its activity name with the same fallbacks.
                    ai = (ActivityInfoForuGUI)((ListBox)sender).Items[e.Index];
                    e.Graphics.DrawString(ai.Activity.ActivityName, e.Font, theBrush, bounds.Left, bounds.Top);
                }
                catch
                {
                    if (e.Index != -1)
                        e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, theBrush, bounds.Left, bounds.Top);
                    else
                        e.Graphics.DrawString(Text, e.Font, theBrush, bounds.Left, bounds.Top);
                }
            }
        }

        private void checkBoxEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while PrintConfiguration fills the controls; otherwise the checkbox state
            // goes straight into CurrentConfiguration.
            if (this.EnableDirtyFlag)
            {
                CurrentConfiguration.Enable = checkBoxEnable.Checked;
                Dirty = true;
            }
        }

        private void textBoxTime_ValueChanged(object sender, EventArgs e)
        {
            if (this.EnableDirtyFlag)
            {
                // Convert.ToInt32 rounds the value to the nearest whole number, with halves going
                // to the even neighbour, so 2.5 becomes 2.
                CurrentConfiguration.TimeBetweenLogging = Convert.ToInt32(textBoxTime.Value);
                Dirty = true;
            }
        }

        private void buttonBrowsePath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialogBasePath.ShowDialog(this) == DialogResult.OK)
            {
                // Setting the text runs textBoxLogPath_TextChanged, which is what stores the
                // chosen folder.
                textBoxLogPath.Text = folderBrowserDialogBasePath.SelectedPath;
            }
        }

        private void textBoxLogPath_TextChanged(object sender, EventArgs e)
        {
            if (this.EnableDirtyFlag)
            {
                // Just check to see if the path exists, but don't create it
                if (!Directory.Exists(textBoxLogPath.Text))
                {
                    // This runs on every text change. BasePath only takes text that names an
                    // existing directory; any other text leaves the previous BasePath in place and
                    // shows this error.
                    MessageBox.Show("The specified path does not exist!", "Path error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    LogConfigurations.BasePath = textBoxLogPath.Text;
                    Dirty = true;
                }
            }
        }

        private void textBoxFilename_TextChanged(object sender, EventArgs e)
        {
            if (this.EnableDirtyFlag)
            {
                // The file name is stored exactly as typed; Verify later checks its form and
                // uniqueness.
                CurrentConfiguration.Filename = textBoxFilename.Text;
                Dirty = true;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Check to see if the configuration isn't valid. If so warn user.
            string error;
            // If nothing changed, the dialog closes without verification.
            if (Dirty)
            {
                if (!Verify(out error))
                {
                    MessageBox.Show("Error in log configurations:\n" + error, "Verify", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The button's DialogResult of OK has already been applied before Click runs.
                    // Resetting the form's DialogResult to None keeps the dialog open so the user
                    // can correct the errors.
                    this.DialogResult = DialogResult.None;
                }
            }
        }
    }
}
