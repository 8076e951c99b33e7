/*
 * Edits the values of one input parameter, either as a range of first, last and step or as a typed
 * list, and for an array parameter as one such list per item. Array items are edited in copies:
 * moving the item spinner writes the shown item back through GetArrayFields and loads the next
 * through SetArrayFields, and OK writes the shown item, sizes every copy to the basic item's count
 * and stores them in the parameter. The total field is shared by all handlers and follows the
 * basic item. A non-array parameter has a single list, which GetArrayFields fills directly on OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SimBasics;

namespace SimStat
{
	/// <summary>
	/// OK sets DialogResult.OK only after every check passes; Cancel closes through its
	/// DialogResult without writing anything.
	/// </summary>
	public class SetInForm : Form
	{
		/// <summary>
		/// Step count shown in the status bar; for arrays it follows the basic item.
		/// </summary>
		public int total;
        /// <summary>
        /// Its Type, BasicItem and lists are written in bnOK_Click, and for a non-array parameter
        /// GetArrayFields writes its list directly.
        /// </summary>
        public InDataItem Param;
        public ArrayList limits;

        /// <summary>
        /// Zero-based index of the item whose value count sets every item's count. Handlers compare
        /// it with the spinner's Value - 1 to decide whether the shown item is the basic one.
        /// </summary>
        int BasicItem;
        /// <summary>
        /// Index of the item currently in the fields, or -1 before any is loaded.
        /// </summary>
        int oldValue;

        /// <summary>
        /// Created only for array parameters. For others it stays null, and the branches that read
        /// it are not reached, because the shown index always equals BasicItem.
        /// </summary>
        List<ArrayList> tempArray;

        private GroupBox panelValues;
        private Label labelValue;
        private ListBox listBoxValues;
        private GroupBox panelRange;
        private Label labelStep;
        private Label labelLast;

        private Label labelFirst;
        private Label labelChooseArray;
        private NumericUpDown numericUpDownItemIndex;
        private CheckBox checkBoxBasicItem;
        private Label labelInfo;
        private StatusBar statusBar1;
        private StatusBarPanel statusBarPanel1;
        private StatusBarPanel statusBarPanel2;

        private Button bnAdd;
        private Button bnDel;
        private Button bnOK;
        private Button bnCancel;
        private RadioButton rbnValue;
        private RadioButton rbnRange;

        private TextBox textFirst;
        private TextBox textLast;
        private TextBox textStep;
        private TextBox textValue;
        private ExtendedPanel.ExtendedPanel extendedPanel1;

		// This required designer variable.
		private System.ComponentModel.Container components = null;
		
        public SetInForm(InDataItem param)
		{
			InitializeComponent();
            Param = param;
            // For an array this first value is the item count; loading the first item replaces it
            // with the basic item's count.
            total = Param.list.Count;
            oldValue = -1;
            // For non-array parameters the item spinner stays disabled at its default 0, so "Value
            // - 1" is -1 and equals this BasicItem. The single list is then handled as the basic
            // item for totals and for the last-value box.
            BasicItem = -1;
            statusBar1.Panels[0].Text = string.Format("Total Steps: {0}", total);

            rbnRange.Checked = param.Type;
            rbnValue.Checked = !param.Type;

            if (!Param.IsArray())
            {
                // For non-arrays the form is narrowed to end at the values group, which hides the
                // item controls.
                SetBounds(Screen.GetBounds(this).Width / 2 - Width / 2, Location.Y, panelValues.Size.Width + panelValues.Location.X + 16, Height);
                extendedPanel1.Width = panelValues.Size.Width + panelValues.Location.X + 8;
                checkBoxBasicItem.Enabled = false;
                numericUpDownItemIndex.Enabled = false;
                // The item spinner stays disabled here, so the single list is loaded by a direct
                // call rather than through its ValueChanged handler.
                SetArrayFields(0);
            }
            else
            {
                // Array edits go to these copies, so Cancel leaves Param.list unchanged. They are
                // written back only in bnOK_Click.
                tempArray = new List<ArrayList>();
                for (int i = 0; i < Param.list.Count; i++)
                {
                    tempArray.Add(new ArrayList());
                    // Only the outer lists are new; their entries are the same boxed numbers.
                    ArrayList arr = (ArrayList)Param.list[i];

                    for (int j = 0; j < arr.Count; j++)
                        tempArray[i].Add(arr[j]);
                }

                // Taken as a valid zero-based item index, since SetArrayFields indexes tempArray
                // with it.
                BasicItem = Param.BasicItem;

                statusBar1.Panels[1].Text = string.Format("This parameter is array of {0} items", Param.list.Count);
                // Arrays keep the full width, so OK and Cancel move 150 pixels right.
                bnOK.SetBounds(bnOK.Location.X + 150, bnOK.Location.Y, bnOK.Size.Width, bnOK.Size.Height);
                bnCancel.SetBounds(bnCancel.Location.X + 150, bnCancel.Location.Y, bnCancel.Size.Width, bnCancel.Size.Height);
                // Raising Minimum to 1 moves the spinner from 0 to 1. That raises ValueChanged,
                // which loads item 0 into the fields, so tempArray and BasicItem must be set
                // before this line.
                numericUpDownItemIndex.Minimum = 1;
                // Item numbers in the spinner are one-based: with 3 items it runs 1 to 3 for
                // indexes 0 to 2.
                numericUpDownItemIndex.Maximum = Param.list.Count;
                // If item 1 is the basic one, checking the box raises checkBox1_CheckedChanged,
                // which sets BasicItem to the value it already holds.
                checkBoxBasicItem.Checked = numericUpDownItemIndex.Value - 1 == Param.BasicItem;
            }

            // The handlers raised by setting Checked above ran before the array state was set.
            // This call refreshes the enabled boxes and the total with the final BasicItem.
            rbnRange_CheckedChanged(this, null);
        }

		protected override void Dispose( bool disposing )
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

        /// <summary>
        /// Only a CombiArray parameter gets the item count passed in by the caller shown in the
        /// status bar; other types leave the text unchanged.
        /// </summary>
        public void InitStat(int n)
        {
            if(Param.InfoType == InfoEnum.CombiArray)
            {
                statusBar1.Panels[1].Text = string.Format("This parameter is array of {0} items", n);
            }
        }

        /// <summary>
        /// The range boxes are cleared first, so a list with no entries leaves them empty in either
        /// mode. For a non-array parameter total is not touched here.
        /// </summary>
        void SetArrayFields(int n)
        {
            if (n < 0) return;
            textFirst.Text = "";
            textLast.Text = "";
            textStep.Text = "";
            int i;

            ArrayList arr;
            if (!Param.IsArray())
            {
                // When IsArray is false but InfoType is IT_INTEGER_ARRAY, the values live in the
                // first inner list. Otherwise Param.list holds them directly.
                if (Param.InfoType == InfoEnum.CombiArray)
                    arr = (ArrayList)Param.list[0];
                else
                    arr = Param.list;
            }
            else
            {
                arr = tempArray[n];
                // BasicItem must index tempArray here; the total follows the basic item whichever
                // item is shown.
                total = tempArray[BasicItem].Count;
            }

            if (rbnRange.Checked)
            {
                if (arr.Count > 0)
                {
                    // ToString and the Convert calls that read the text back both use the current
                    // culture, so decimal separators match.
                    textFirst.Text = arr[0].ToString();

                    if (arr.Count > 1)
                    {
                        // Only the basic item shows its own last value. For other items,
                        // textStep_TextChanged derives it from the basic item's step count.
                        if (n == BasicItem || !Param.IsArray())
                            textLast.Text = arr[arr.Count - 1].ToString();

                        // The step is read from the first two entries, so the list is assumed
                        // evenly spaced. The casts need boxed ints for integer parameters and
                        // boxed doubles otherwise.
                        if (Param.IsInt())
                        {
                            int value1 = (int)arr[0];
                            int value2 = (int)arr[1];
                            textStep.Text = string.Format("{0}", value2 - value1);
                        }
                        else
                        {
                            double value1 = (double)arr[0];
                            double value2 = (double)arr[1];
                            textStep.Text = string.Format("{0}", value2 - value1);
                        }
                    }
                    else
                    {
                        // A single value shows as a one-step range with step 1.
                        textLast.Text = textFirst.Text;
                        textStep.Text = "1";
                    }
                }
            }
            else
            {
                // The list box holds text, not numbers; GetArrayFields parses each entry back with
                // the parameter's type.
                listBoxValues.Items.Clear();
                for (i = 0; i < arr.Count; i++)
                {
                    listBoxValues.Items.Add(arr[i].ToString());
                }
            }
        }

        bool GetArrayFields(int n)
        {
            // These defaults stand in for empty boxes: first and last 0, step 1.
            int i1 = 0, i2 = 0, i3 = 1;
            double d1 = 0, d2 = 0, d3 = 1;
            int i;

            if (n < 0) return true;

            ArrayList arr = new ArrayList();
            ArrayList dest;
            if (!Param.IsArray())
            {
                if(Param.InfoType == InfoEnum.CombiArray)
                    dest = (ArrayList)Param.list[0];
                else
                    dest = Param.list;
            }
            else
            {
                dest = tempArray[n];
            }
            
            // The values are gathered in a new list and replace the stored ones only after
            // validation, so on a false return the stored list is left as it was.
            if (rbnRange.Checked)
            {
                if (Param.IsInt())
                {
                    if (textFirst.Text != "")
                        i1 = Convert.ToInt32(textFirst.Text, 10);
                    if (textLast.Text != "")
                        i2 = System.Convert.ToInt32(textLast.Text, 10);
                    if (textStep.Text != "")
                        i3 = System.Convert.ToInt32(textStep.Text, 10);
                    // The int values are copied into the doubles so that the step and count checks
                    // below serve both types.
                    d1 = i1;
                    d2 = i2;
                    d3 = i3;

                    // Only first and last are tested against the limits, since the generated
                    // values lie between them.
                    if (Param.UseMin && i1 < (int)Param.MinLimit)
                    {
                        string s = string.Format("Minimal limit for the first value is {0}!", (int)Param.MinLimit);
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    if (Param.UseMax && i2 > (int)Param.MaxLimit)
                    {
                        string s = string.Format("Maximal limit for the last value is {0}!", (int)Param.MaxLimit);
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                if(!Param.IsInt())
                {
                    if (textFirst.Text != "")
                        d1 = System.Convert.ToDouble(textFirst.Text);
                    if (textLast.Text != "")
                        d2 = System.Convert.ToDouble(textLast.Text);
                    if (textStep.Text != "")
                        d3 = System.Convert.ToDouble(textStep.Text);
                    if (Param.UseMin && d1 < (double)Param.MinLimit)
                    {
                        string s = string.Format("Minimal limit for the first value is {0}!", (double)Param.MinLimit);
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    if (Param.UseMax && d2 > (double)Param.MaxLimit)
                    {
                        string s = string.Format("Maximal limit for the last value is {0}!", (double)Param.MaxLimit);
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }

                // A zero step would never end the loops below. For integers, d3 already holds the
                // parsed step.
                if (d3 <= 0)
				{
					MessageBox.Show("Step value can not be equal or less than 0!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textStep.Focus();
					return false;
				}
					
				// With first 0, last 5000 and step 2 the ratio is 2500, so the user is asked. No
				// keeps the form open with focus on the step box.
				if ((d2-d1)/d3 > 1000)
				{
					if (MessageBox.Show("Number of steps is too big! Do you want to continue anyway?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					{
						textStep.Focus();
						return false;
					}
				}	

				if(Param.IsInt())
				{
					// The last value is reached only when the range divides evenly: first 1, last
					// 10, step 4 gives 1, 5, 9. When last is below first, nothing is added.
					for (i = i1; i <= i2; i += i3)
						arr.Add(i);	
				}
				else
				{
					// The tolerance keeps a last value lost to rounding. With first 0.1, last 0.3
					// and step 0.1, the third sum is 0.30000000000000004, which would otherwise
					// fail the test.
					while(d1 <= d2 + 1E-10)
					{
						arr.Add(d1);
						d1 += d3;
					}
				}	
			}
			else
			{
                if (Param.IsInt())
                {
                    int max = 0, min = 0;
                    for (i = 0; i < listBoxValues.Items.Count; i++)
                    {
                        i2 = Convert.ToInt32(listBoxValues.Items[i].ToString(), 10);
                        arr.Add(i2);

                        // The i == 0 test seeds min and max from the first value. With an empty
                        // list both stay 0, and the limits are tested against 0.
                        if (i == 0 || max < i2)
                            max = i2;
                        if (i == 0 || min > i2)
                            min = i2;
                    }

                    // The list need not be sorted, so its smallest and largest entries are the
                    // ones tested against the limits.
                    if (Param.UseMin && min < (int)Param.MinLimit)
                    {
                        string s = string.Format("Minimal limit for the first value is {0}!", (int)Param.MinLimit);
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    if (Param.UseMax && max > (int)Param.MaxLimit)
                    {
                        string s = string.Format("Maximal limit for the last value is {0}!", (int)Param.MaxLimit);
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else
                {
                    double max = 0, min = 0;
                    for (i = 0; i < listBoxValues.Items.Count; i++)
                    {
                        d2 = Convert.ToDouble(listBoxValues.Items[i].ToString());
                        arr.Add(d2);

                        if (i == 0 || max < d2)
                            max = d2;
                        if (i == 0 || min > d2)
                            min = d2;
                    }

                    if (Param.UseMin && min < (double)Param.MinLimit)
                    {
                        string s = string.Format("Minimal limit for the first value is {0}!", (double)Param.MinLimit);
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    if (Param.UseMax && max > (double)Param.MaxLimit)
                    {
                        string s = string.Format("Maximal limit for the last value is {0}!", (double)Param.MaxLimit);
                        MessageBox.Show(s, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
			}

			// Clear and AddRange refill the same list object, so Param.list and the lists inside
			// it remain the ones Param holds.
			dest.Clear();
			dest.AddRange(arr);
			return true;
		}

        public Color FrameColor
        {
            get
            {
                return extendedPanel1.BackColor;
            }
            set
            {
                extendedPanel1.BackColor = value;
            }
        }

        public int CornerRadie
        {
            get
            {
                return extendedPanel1.CornerRadie;
            }
            set
            {
                extendedPanel1.CornerRadie = value;
            }
        }

        /// <summary>
        /// Parses the shown item, writes every array copy back and closes. Any failed check returns
        /// early and leaves the form open.
        /// </summary>
        private void bnOK_Click(object sender, EventArgs e)
        {
            // Type true means range entry. It is stored even if the validation below fails.
            Param.Type = rbnRange.Checked;

            ArrayList arr;
            int k = 0;
            if (Param.IsArray())
            {
                // For non-array parameters, item 0 stands for the single list.
                k = (int)numericUpDownItemIndex.Value - 1;
            }
            // Only the item on screen is parsed here; other items were written to tempArray when
            // the spinner left them.
            if (!GetArrayFields(k)) 	
                return;

            if (Param.IsArray())
            {
                // total becomes the basic item's count, and every item is sized to it below.
                arr = tempArray[BasicItem];
                total = arr.Count;

                // Every item is resized to the basic item's count. Items with no values get their
                // indexes 0..total-1, shorter items repeat their last value, and longer ones are
                // cut. With a basic count of 4, [5, 7] becomes [5, 7, 7, 7].
                for (int i = 0; i < Param.list.Count; i++)
                {
                    ((ArrayList)Param.list[i]).Clear();
                    arr = tempArray[i];
                    if (arr.Count == 0)
                    {
                        // The warning appears once for each empty item, and the fill goes on
                        // without asking.
                        string s = string.Format("There is no defined values for element {0}! ", i + 1);
                        MessageBox.Show(s + "It will be filled by index of its item.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    
                    }
                    for (int j = 0; j < total; j++)
                    {
                        if (arr.Count == 0)
                        {
                            // The index fill is boxed as int or double to match the parameter
                            // type, because SetArrayFields unboxes with exact casts.
                            if (Param.IsInt())
                                ((ArrayList)Param.list[i]).Add(j);
                            else
                                ((ArrayList)Param.list[i]).Add((double)j);
                        }
                        else if (j >= arr.Count)
                            ((ArrayList)Param.list[i]).Add(arr[arr.Count - 1]);
                        else
                            ((ArrayList)Param.list[i]).Add(arr[j]);
                    }
                }
            }

            // For a non-array parameter this stores -1, the value set in the constructor.
            Param.BasicItem = BasicItem;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Wired to both radio buttons, so one switch runs it twice. Last value is editable only
        /// for the basic item.
        /// </summary>
        private void rbnRange_CheckedChanged(object sender, EventArgs e)
        {
            if (rbnRange.Checked)
            {
                textFirst.Enabled = true;
                textLast.Enabled = BasicItem == (int)numericUpDownItemIndex.Value - 1;
                textStep.Enabled = true;
                textValue.Enabled = false;
                listBoxValues.Enabled = false;
                bnAdd.Enabled = false;
                bnDel.Enabled = false;
                // Recomputes the total and, for an item other than the basic one, its last value
                // from the current boxes.
                textStep_TextChanged(this, null);
            }
            else
            {
                textFirst.Enabled = false;
                textLast.Enabled = false;
                textStep.Enabled = false;
                textValue.Enabled = true;
                listBoxValues.Enabled = true;
                bnAdd.Enabled = true;
                bnDel.Enabled = true;
                // Only the basic item's list sets the total; for other items the basic item's
                // count stays shown.
                if (BasicItem == (int)numericUpDownItemIndex.Value - 1)
                    total = listBoxValues.Items.Count;
                statusBar1.Panels[0].Text = string.Format("Total Steps: {0}", total);
            }
        }

        /// <summary>
        /// The text is added as typed; it is parsed only when GetArrayFields reads the list back.
        /// </summary>
        private void bnAdd_Click(object sender, EventArgs e)
        {
            if (textValue.Text != "")
            {
                int k = (int)numericUpDownItemIndex.Value - 1;
                if (Param.IsArray())
                {
                    // Items other than the basic one may not hold more values than the basic
                    // item's step count.
                    if (k != BasicItem && listBoxValues.Items.Count >= total)
                    {
                        MessageBox.Show("Amount of steps can not be more than in the basic item!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textValue.Text = "";
                        return;
                    }
                }

                listBoxValues.Items.Add(textValue.Text);
                textValue.Text = "";
                // Selecting the new entry scrolls it into view and makes it the one Delete
                // removes.
                listBoxValues.SelectedIndex = listBoxValues.Items.Count - 1;

                // Only additions to the basic item change the step count.
                if (k == BasicItem) 
                    total++;
                statusBar1.Panels[0].Text = string.Format("Total Steps: {0}", total);          
            }
        }

        private void bnDel_Click(object sender, EventArgs e)
        {
            int i = listBoxValues.SelectedIndex;
            if (i >= 0)
            {
                listBoxValues.Items.RemoveAt(i);
                // Selection moves to the entry that took the removed one's place, or to the new
                // last entry when the last one was removed; an emptied list keeps no selection.
                if (i < listBoxValues.Items.Count)
                    listBoxValues.SelectedIndex = i;
                else if (i > 0)
                    listBoxValues.SelectedIndex = i - 1;
                // As in bnAdd_Click, only the basic item's values make the step count.
                if ((int)numericUpDownItemIndex.Value - 1 == BasicItem)
                    total--;
                statusBar1.Panels[0].Text = string.Format("Total Steps: {0}", total);
            }
        }

        /// <summary>
        /// This runs only when the step text changes or the mode is switched. Edits to first or
        /// last show in the total only after one of those.
        /// </summary>
        private void textStep_TextChanged(object sender, EventArgs e)
        {
            // These defaults stand in for empty boxes, as in GetArrayFields.
            int step = 1;
            int i1 = 0, i2 = 0;
            double step2 = 1;
            double d1 = 0, d2 = 0;

            try
            {
                if (Param.IsInt())
                {
                    if (textFirst.Text != "")
                        i1 = Convert.ToInt32(textFirst.Text);
                    if (textLast.Text != "")
                        i2 = Convert.ToInt32(textLast.Text);
                    if (textStep.Text != "")
                        step = System.Convert.ToInt32(textStep.Text);
                }
                else
                {
                    if (textFirst.Text != "")
                        d1 = Convert.ToDouble(textFirst.Text);
                    if (textLast.Text != "")
                        d2 = Convert.ToDouble(textLast.Text);
                    if (textStep.Text != "")
                        step2 = System.Convert.ToDouble(textStep.Text);
                }
            }
            catch (FormatException)
            {
                // Half-typed text such as "-" falls back to first 0, last 0, step 1 instead of
                // throwing.
                i1 = i2 = 0;
                step = 1;
                d1 = d2 = 0;
                step2 = 1;
            }


            if (Param.IsInt())
            {
                if (BasicItem == (int)numericUpDownItemIndex.Value - 1)
                {
                    // Integer division: first 1, last 10, step 4 gives 9 / 4 + 1 = 3 steps,
                    // matching the values the range produces.
                    if (step != 0)
                        total = (i2 - i1) / step + 1;
                }
                else
                {
                    // The basic item's stored count is used, so edits to the basic item show here
                    // only after they are written back by a move of the item spinner.
                    if (tempArray.Count > BasicItem)
                        total = tempArray[BasicItem].Count;
                    // Non-basic items keep the basic item's step count, so last is derived from
                    // it. First 2, step 5 and 3 steps give 12.
                    textLast.Text = string.Format("{0}", i1 + step * (total - 1));
                }
            }
            else
            {
                if (BasicItem == (int)numericUpDownItemIndex.Value - 1)
                {
                    if (step2 != 0)
                        total = (int)((d2 - d1) / step2 + 1);
                }
                else
                {
                    // total here is the basic item's count set when this item was loaded: first
                    // 0.5, step 0.25 and 3 steps give 1.
                    textLast.Text = string.Format("{0}", d1 + step2 * (total - 1));
                }
            }

            statusBar1.Panels[0].Text = string.Format("Total Steps: {0}", total);
        }

        /// <summary>
        /// Shared Leave handler for the first, last, step and value boxes. It only tests that the
        /// text parses, and resets it to 0 otherwise; a parsed double is discarded.
        /// </summary>
        private void textLast_Leave(object sender, EventArgs e)
        {
            int i = 0;
            try
            {
                if (((TextBox)sender).Text != "")
                {
                    if (Param.IsInt())
                        i = System.Convert.ToInt32(((TextBox)sender).Text);
                    else
                        System.Convert.ToDouble(((TextBox)sender).Text);
                }
            }
            catch (FormatException)
            {
                // Focus goes back to the box that failed, so leaving it again runs the check
                // again.
                i = 0;
                MessageBox.Show("Wrong value!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ((TextBox)sender).Text = string.Format("{0}", i);
               ((TextBox)sender).Focus();
                return;
            }
        }

        /// <summary>
        /// Checking makes the shown item basic. Unchecking leaves BasicItem as it is, so the basic
        /// item changes only when another item is checked.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                BasicItem = (int)numericUpDownItemIndex.Value - 1;
                // In range mode the last value becomes editable, but the total is recomputed only
                // when the step text changes or the mode is switched.
                if (rbnRange.Checked)
                    textLast.Enabled = true;
                else
                {
                    total = listBoxValues.Items.Count;
                    statusBar1.Panels[0].Text = string.Format("Total Steps: {0}", total);
                }
            }
            else
            {
                if (rbnRange.Checked)
                    textLast.Enabled = false;
            }
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Zero-based index of the newly chosen item.
            int k = (int)((NumericUpDown)sender).Value - 1;
            // When this sets Checked to true, checkBox1_CheckedChanged sets BasicItem to k, which
            // it already equals; when it sets false, BasicItem is kept.
            checkBoxBasicItem.Checked = (k == BasicItem);
            if (k != oldValue)
            {
                // The shown item is written back before another is loaded. If it fails validation
                // the spinner is set back, and the repeated event finds k equal to oldValue and
                // does nothing more.
                if (GetArrayFields(oldValue))
                {
                    // For arrays, SetArrayFields has just set total to the basic item's count, and
                    // that is the count shown.
                    SetArrayFields(k);
                    oldValue = k;
                    statusBar1.Panels[0].Text = string.Format("Total Steps: {0}", total);
                }
                else
                    ((NumericUpDown)sender).Value = oldValue + 1;
            }
        }

		#region designer's function
		/// <summary>
		/// Builds the full-width array layout; the constructor narrows it for non-array parameters
		/// and moves OK and Cancel for arrays. The item spinner keeps the default range of
		/// NumericUpDown until the constructor sets it.
		/// </summary>
		private void InitializeComponent()
		{
            this.rbnValue = new System.Windows.Forms.RadioButton();
            this.rbnRange = new System.Windows.Forms.RadioButton();
            this.panelValues = new System.Windows.Forms.GroupBox();
            this.bnDel = new System.Windows.Forms.Button();
            this.bnAdd = new System.Windows.Forms.Button();
            this.labelValue = new System.Windows.Forms.Label();
            this.listBoxValues = new System.Windows.Forms.ListBox();
            this.textValue = new System.Windows.Forms.TextBox();
            this.bnOK = new System.Windows.Forms.Button();
            this.panelRange = new System.Windows.Forms.GroupBox();
            this.textStep = new System.Windows.Forms.TextBox();
            this.textLast = new System.Windows.Forms.TextBox();
            this.textFirst = new System.Windows.Forms.TextBox();
            this.labelStep = new System.Windows.Forms.Label();
            this.labelLast = new System.Windows.Forms.Label();
            this.labelFirst = new System.Windows.Forms.Label();
            this.bnCancel = new System.Windows.Forms.Button();
            this.labelChooseArray = new System.Windows.Forms.Label();
            this.numericUpDownItemIndex = new System.Windows.Forms.NumericUpDown();
            this.checkBoxBasicItem = new System.Windows.Forms.CheckBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
            this.extendedPanel1 = new ExtendedPanel.ExtendedPanel();
            this.panelValues.SuspendLayout();
            this.panelRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownItemIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
            this.extendedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbnValue
            // 
            this.rbnValue.Location = new System.Drawing.Point(182, 16);
            this.rbnValue.Name = "rbnValue";
            this.rbnValue.Size = new System.Drawing.Size(104, 24);
            this.rbnValue.TabIndex = 13;
            this.rbnValue.Text = "Set Values";
            this.rbnValue.CheckedChanged += new System.EventHandler(this.rbnRange_CheckedChanged);
            // 
            // rbnRange
            // 
            this.rbnRange.Location = new System.Drawing.Point(16, 16);
            this.rbnRange.Name = "rbnRange";
            this.rbnRange.Size = new System.Drawing.Size(104, 24);
            this.rbnRange.TabIndex = 12;
            this.rbnRange.Text = "Set Range";
            this.rbnRange.CheckedChanged += new System.EventHandler(this.rbnRange_CheckedChanged);
            // 
            // panelValues
            // 
            this.panelValues.Controls.Add(this.bnDel);
            this.panelValues.Controls.Add(this.bnAdd);
            this.panelValues.Controls.Add(this.labelValue);
            this.panelValues.Controls.Add(this.listBoxValues);
            this.panelValues.Controls.Add(this.textValue);
            this.panelValues.Location = new System.Drawing.Point(182, 40);
            this.panelValues.Name = "panelValues";
            this.panelValues.Size = new System.Drawing.Size(202, 162);
            this.panelValues.TabIndex = 9;
            this.panelValues.TabStop = false;
            // 
            // bnDel
            // 
            this.bnDel.Location = new System.Drawing.Point(132, 77);
            this.bnDel.Name = "bnDel";
            this.bnDel.Size = new System.Drawing.Size(59, 23);
            this.bnDel.TabIndex = 8;
            this.bnDel.Text = "Delete";
            this.bnDel.Click += new System.EventHandler(this.bnDel_Click);
            // 
            // bnAdd
            // 
            this.bnAdd.Location = new System.Drawing.Point(132, 45);
            this.bnAdd.Name = "bnAdd";
            this.bnAdd.Size = new System.Drawing.Size(59, 23);
            this.bnAdd.TabIndex = 7;
            this.bnAdd.Text = "Add";
            this.bnAdd.Click += new System.EventHandler(this.bnAdd_Click);
            // 
            // labelValue
            // 
            this.labelValue.Location = new System.Drawing.Point(8, 24);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(40, 18);
            this.labelValue.TabIndex = 1;
            this.labelValue.Text = "Value";
            // 
            // listBoxValues
            // 
            this.listBoxValues.Location = new System.Drawing.Point(6, 45);
            this.listBoxValues.Name = "listBoxValues";
            this.listBoxValues.Size = new System.Drawing.Size(120, 108);
            this.listBoxValues.TabIndex = 1;
            // 
            // textValue
            // 
            this.textValue.Location = new System.Drawing.Point(93, 19);
            this.textValue.Name = "textValue";
            this.textValue.Size = new System.Drawing.Size(100, 20);
            this.textValue.TabIndex = 0;
            this.textValue.Leave += new System.EventHandler(this.textLast_Leave);
            // 
            // bnOK
            // 
            this.bnOK.Location = new System.Drawing.Point(196, 226);
            this.bnOK.Name = "bnOK";
            this.bnOK.Size = new System.Drawing.Size(75, 23);
            this.bnOK.TabIndex = 7;
            this.bnOK.Text = "OK";
            this.bnOK.Click += new System.EventHandler(this.bnOK_Click);
            // 
            // panelRange
            // 
            this.panelRange.Controls.Add(this.textStep);
            this.panelRange.Controls.Add(this.textLast);
            this.panelRange.Controls.Add(this.textFirst);
            this.panelRange.Controls.Add(this.labelStep);
            this.panelRange.Controls.Add(this.labelLast);
            this.panelRange.Controls.Add(this.labelFirst);
            this.panelRange.Location = new System.Drawing.Point(16, 40);
            this.panelRange.Name = "panelRange";
            this.panelRange.Size = new System.Drawing.Size(160, 162);
            this.panelRange.TabIndex = 8;
            this.panelRange.TabStop = false;
            // 
            // textStep
            // 
            this.textStep.Location = new System.Drawing.Point(6, 119);
            this.textStep.Name = "textStep";
            this.textStep.Size = new System.Drawing.Size(100, 20);
            this.textStep.TabIndex = 2;
            this.textStep.TextChanged += new System.EventHandler(this.textStep_TextChanged);
            this.textStep.Leave += new System.EventHandler(this.textLast_Leave);
            // 
            // textLast
            // 
            this.textLast.Location = new System.Drawing.Point(6, 81);
            this.textLast.Name = "textLast";
            this.textLast.Size = new System.Drawing.Size(100, 20);
            this.textLast.TabIndex = 1;
            this.textLast.Leave += new System.EventHandler(this.textLast_Leave);
            // 
            // textFirst
            // 
            this.textFirst.Location = new System.Drawing.Point(6, 40);
            this.textFirst.Name = "textFirst";
            this.textFirst.Size = new System.Drawing.Size(100, 20);
            this.textFirst.TabIndex = 0;
            this.textFirst.Leave += new System.EventHandler(this.textLast_Leave);
            // 
            // labelStep
            // 
            this.labelStep.Location = new System.Drawing.Point(6, 104);
            this.labelStep.Name = "labelStep";
            this.labelStep.Size = new System.Drawing.Size(100, 23);
            this.labelStep.TabIndex = 2;
            this.labelStep.Text = "Step";
            // 
            // labelLast
            // 
            this.labelLast.Location = new System.Drawing.Point(6, 64);
            this.labelLast.Name = "labelLast";
            this.labelLast.Size = new System.Drawing.Size(100, 24);
            this.labelLast.TabIndex = 1;
            this.labelLast.Text = "Last Value";
            // 
            // labelFirst
            // 
            this.labelFirst.Location = new System.Drawing.Point(6, 22);
            this.labelFirst.Name = "labelFirst";
            this.labelFirst.Size = new System.Drawing.Size(100, 15);
            this.labelFirst.TabIndex = 0;
            this.labelFirst.Text = "First Value";
            // 
            // bnCancel
            // 
            this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bnCancel.Location = new System.Drawing.Point(292, 226);
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.Size = new System.Drawing.Size(75, 23);
            this.bnCancel.TabIndex = 14;
            this.bnCancel.Text = "Cancel";
            // 
            // labelChooseArray
            // 
            this.labelChooseArray.Location = new System.Drawing.Point(400, 17);
            this.labelChooseArray.Name = "labelChooseArray";
            this.labelChooseArray.Size = new System.Drawing.Size(112, 23);
            this.labelChooseArray.TabIndex = 15;
            this.labelChooseArray.Text = "Choose array item";
            // 
            // numericUpDownItemIndex
            // 
            this.numericUpDownItemIndex.Location = new System.Drawing.Point(403, 57);
            this.numericUpDownItemIndex.Name = "numericUpDownItemIndex";
            this.numericUpDownItemIndex.Size = new System.Drawing.Size(48, 20);
            this.numericUpDownItemIndex.TabIndex = 17;
            this.numericUpDownItemIndex.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // checkBoxBasicItem
            // 
            this.checkBoxBasicItem.Location = new System.Drawing.Point(403, 83);
            this.checkBoxBasicItem.Name = "checkBoxBasicItem";
            this.checkBoxBasicItem.Size = new System.Drawing.Size(104, 24);
            this.checkBoxBasicItem.TabIndex = 18;
            this.checkBoxBasicItem.Text = "Basic item";
            this.checkBoxBasicItem.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // labelInfo
            // 
            this.labelInfo.BackColor = System.Drawing.SystemColors.Control;
            this.labelInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelInfo.Location = new System.Drawing.Point(403, 117);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(153, 74);
            this.labelInfo.TabIndex = 19;
            this.labelInfo.Text = "Choose basic item and set its values manually, then for all other items you can s" +
                "et only fixed amount of values as for the 1st one.";
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 255);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel1,
            this.statusBarPanel2});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(583, 22);
            this.statusBar1.TabIndex = 20;
            // 
            // statusBarPanel1
            // 
            this.statusBarPanel1.Name = "statusBarPanel1";
            this.statusBarPanel1.Text = "Total Steps:";
            this.statusBarPanel1.Width = 150;
            // 
            // statusBarPanel2
            // 
            this.statusBarPanel2.Name = "statusBarPanel2";
            this.statusBarPanel2.Width = 850;
            // 
            // extendedPanel1
            // 
            this.extendedPanel1.BorderColor = System.Drawing.Color.Gray;
            this.extendedPanel1.CaptionColorOne = System.Drawing.Color.White;
            this.extendedPanel1.CaptionColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(255)))), ((int)(((byte)(165)))), ((int)(((byte)(0)))));
            this.extendedPanel1.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.extendedPanel1.CaptionTextColor = System.Drawing.Color.Black;
            this.extendedPanel1.Controls.Add(this.rbnValue);
            this.extendedPanel1.Controls.Add(this.labelChooseArray);
            this.extendedPanel1.Controls.Add(this.numericUpDownItemIndex);
            this.extendedPanel1.Controls.Add(this.checkBoxBasicItem);
            this.extendedPanel1.Controls.Add(this.panelRange);
            this.extendedPanel1.Controls.Add(this.labelInfo);
            this.extendedPanel1.Controls.Add(this.panelValues);
            this.extendedPanel1.Controls.Add(this.rbnRange);
            this.extendedPanel1.DirectionCtrlColor = System.Drawing.Color.DarkGray;
            this.extendedPanel1.DirectionCtrlHoverColor = System.Drawing.Color.Orange;
            this.extendedPanel1.Location = new System.Drawing.Point(8, 8);
            this.extendedPanel1.Name = "extendedPanel1";
            this.extendedPanel1.ShowCaption = false;
            this.extendedPanel1.Size = new System.Drawing.Size(568, 212);
            this.extendedPanel1.TabIndex = 21;
            // 
            // SetInForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(583, 277);
            this.Controls.Add(this.extendedPanel1);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.bnCancel);
            this.Controls.Add(this.bnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetInForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Set Values";
            this.panelValues.ResumeLayout(false);
            this.panelValues.PerformLayout();
            this.panelRange.ResumeLayout(false);
            this.panelRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownItemIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
            this.extendedPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
