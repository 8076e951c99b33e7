/*
 * Drives the input and output editing dialogs through their named controls and checks what reaches
 * the data items. Each test builds a form around an item, shows it and pumps messages, sets fields
 * and radio buttons through the recursive Field lookup, then clicks a button and asserts on the
 * form's DialogResult and on the item. The dialogs write straight into the item they were given,
 * so assertions read the item itself rather than the form.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using SimBasics;
using SimStat;
using Xunit;

namespace SimStat.Tests
{
	public class FormTests
	{
		/// <summary>
		/// Searches nested containers as well as the form's own controls and takes the first match;
		/// a missing name throws IndexOutOfRangeException on the empty result, and a control of
		/// another type throws InvalidCastException.
		/// </summary>
		private static T Field<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		[Fact]
		public void InputGetsARangeThroughSetInForm()
		{
			InDataItem input = new InDataItem();
			input.name = "trucks";
			input.InfoType = InfoEnum.BasicInt;
			SetInForm form = new SetInForm(input);
			form.Show();
			// Lets pending window messages be handled before the controls are changed.
			Application.DoEvents();
			Field<RadioButton>(form, "rbnRange").Checked = true;
			Field<TextBox>(form, "textFirst").Text = "2";
			Field<TextBox>(form, "textLast").Text = "8";
			Field<TextBox>(form, "textStep").Text = "3";
			Field<Button>(form, "bnOK").PerformClick();
			Assert.Equal(DialogResult.OK, form.DialogResult);
			Assert.True(input.Type);
			// First 2, last 8, step 3 expands to 2, 2+3=5, 5+3=8, so three values.
			Assert.Equal(new ArrayList { 2, 5, 8 }, input.list);
			Assert.Equal(3, input.GetCount());
		}

		// While another item than the basic one is shown, deleting one of its values or opening the form
		// leaves the step count at the basic item's.
		[Fact]
		public void StepCountStaysTheBasicItemsWhileAnotherItemIsShown()
		{
			InDataItem input = new InDataItem();
			input.InfoType = InfoEnum.ArrayInt;
			input.Type = false;
			input.list.Add(new ArrayList { 1, 2, 3 });
			input.list.Add(new ArrayList { 4, 5, 6 });
			SetInForm form = new SetInForm(input);
			form.Show();
			Application.DoEvents();
			// Shows another item than the basic one before a value is deleted from it.
			Field<NumericUpDown>(form, "numericUpDownItemIndex").Value = 2;
			Field<ListBox>(form, "listBoxValues").SelectedIndex = 0;
			Field<Button>(form, "bnDel").PerformClick();
			Assert.Equal(3, form.total);

			// A fresh form over the changed input must still count the basic item's three values,
			// not the one value left in the first list.
			input.BasicItem = 1;
			((ArrayList)input.list[0]).RemoveRange(1, 2);
			form = new SetInForm(input);
			Assert.Equal(3, form.total);
		}

		[Fact]
		public void OutputGetsSignAndWeightThroughSetOutForm()
		{
			OutDataItem output = new OutDataItem("tons", 1);
			SetOutForm form = new SetOutForm(output, "");
			form.Show();
			Application.DoEvents();
			Field<RadioButton>(form, "rbnNegative").Checked = true;
			Field<TextBox>(form, "textWeight").Text = "2.5";
			Field<CheckBox>(form, "cbReverse").Checked = true;
			Field<Button>(form, "bnOK").PerformClick();
			Assert.Equal(DialogResult.OK, form.DialogResult);
			// The negative radio button is stored as a false sign.
			Assert.False(output.sign);
			Assert.Equal(2.5, output.weight);
			Assert.True(output.rev);
		}

		[Fact]
		public void NonNumericWeightKeepsSetOutFormOpenAndTheOutputUnchanged()
		{
			OutDataItem output = new OutDataItem("tons", 1);
			SetOutForm form = new SetOutForm(output, "");
			form.Show();
			Application.DoEvents();
			Field<RadioButton>(form, "rbnNegative").Checked = true;
			Field<TextBox>(form, "textWeight").Text = "two";
			Field<Button>(form, "bnOK").PerformClick();
			// A weight that does not parse keeps the dialog open, and the sign stays true although
			// Negative was checked, so nothing is written to the output.
			Assert.Equal(DialogResult.None, form.DialogResult);
			Assert.True(output.sign);
			Assert.Equal(1.0, output.weight);
		}

		// A range past the input's limit is refused; cancelling then leaves the input's values as they were.
		[Fact]
		public void RefusedRangeLeavesTheInputsValuesWhenCancelled()
		{
			InDataItem input = new InDataItem();
			input.InfoType = InfoEnum.BasicInt;
			input.Type = true;
			input.UseMax = true;
			input.MaxLimit = 10;
			input.list.AddRange(new[] { 2, 4, 6 });
			SetInForm form = new SetInForm(input);
			form.Show();
			Application.DoEvents();
			Field<TextBox>(form, "textLast").Text = "20";
			using (Timer closer = new Timer { Interval = 50 })
			{
				// The refused OK raises a message box while the click is still running; this timer
				// ticks on the UI thread every 50 ms and closes open forms whose type name
				// contains MessageBox, so PerformClick can return.
				closer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.OfType<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) box.Close(); };
				closer.Start();
				Field<Button>(form, "bnOK").PerformClick();
			}
			// Cancelling after the refusal must leave the values 2, 4, 6 as the input held them.
			Field<Button>(form, "bnCancel").PerformClick();
			Assert.Equal(new ArrayList { 2, 4, 6 }, input.list);
		}
	}
}
