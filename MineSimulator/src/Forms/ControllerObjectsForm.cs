/*
 * Keeps a list box in step with ModelData.ControllerObjects. LoadData refills it from the model,
 * while the new, rename and remove handlers change the model list and the list box together and
 * mark the screen dirty. Only a LoadAmountControlObject gets a properties panel. Selecting another
 * item saves the open panel and replaces it, and SaveData saves the open panel before the base
 * save. Names come from an input dialog that repeats until CheckString accepts the text.
 */
using System;
using System.Windows.Forms;
using MineSimulator.Dialog_boxes;
using SyvoLia.Baseclasses;

namespace MineSimulator.Forms
{
	/// <summary>
	/// The model's controller objects (load amount and work queue controllers): listed, added, renamed and
	/// removed in the model's own list, which is saved with the model; the selected load amount controller's properties
	/// are edited beside the list.
	/// </summary>
	public class ControllerObjectsForm : SubScreenBase
	{
		private ListBox listBoxControllers;
		private Button buttonNewLoadAmount;
		private Button buttonNewWorkQueue;
		private Button buttonRename;
		private Button buttonRemove;
		/// <summary>
		/// Panel for the selected load amount controller; null when nothing or a work queue
		/// controller is selected.
		/// </summary>
		private LoadAmountProperties loadAmountProperties;

		public ControllerObjectsForm(ModelDataHolder modelData) : base(FormTypeEnum.ControllerObjects)
		{
			formName = "Controller objects";
			listBoxControllers = new ListBox();
			listBoxControllers.DisplayMember = "Name";
			listBoxControllers.SetBounds(8, 8, 240, 240);
			// Buttons are stacked 32 pixels apart to the right of the list.
			buttonNewLoadAmount = AddButton("New load amount controller", 8);
			buttonNewWorkQueue = AddButton("New work queue", 40);
			buttonRename = AddButton("Rename", 72);
			buttonRemove = AddButton("Remove", 104);
			// Both new buttons share one handler, which picks the controller type by comparing the
			// sender.
			buttonNewLoadAmount.Click += new EventHandler(buttonNew_Click);
			buttonNewWorkQueue.Click += new EventHandler(buttonNew_Click);
			buttonRename.Click += new EventHandler(buttonRename_Click);
			buttonRemove.Click += new EventHandler(buttonRemove_Click);
			listBoxControllers.SelectedIndexChanged += new EventHandler(listBoxControllers_SelectedIndexChanged);
			Controls.Add(listBoxControllers);
			LoadData(modelData);
		}

		private Button AddButton(string text, int top)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(256, top, 180, 24);
			Controls.Add(button);
			return button;
		}

		public override void LoadData(ModelDataHolder modelData)
		{
			base.LoadData(modelData);
			// Cleared first so loading again doesn't repeat entries.
			listBoxControllers.Items.Clear();
			foreach (IControlObject controller in ModelData.ControllerObjects)
			{
				listBoxControllers.Items.Add(controller);
			}
			// Filling the list from the model is not an edit, so dirty is reset here.
			dirty = false;
			EnableEvents = true;
		}

		public override void SaveData()
		{
			string error;
			if (loadAmountProperties != null)
			{
				// Edits in the open panel are written to its controller before the base save runs.
				loadAmountProperties.SaveData(out error);
			}
			base.SaveData();
		}

		/// <summary>
		/// Saves the load amount controller shown beside the list and shows the selected one.
		/// </summary>
		private void listBoxControllers_SelectedIndexChanged(object sender, EventArgs e)
		{
			string error;
			if (loadAmountProperties != null)
			{
				loadAmountProperties.SaveData(out error);
				// The old panel is saved and removed before a panel for the new selection is made.
				Controls.Remove(loadAmountProperties);
			}
			LoadAmountControlObject controller = listBoxControllers.SelectedItem as LoadAmountControlObject;
			// Any other selection, a work queue controller or none, leaves no panel.
			loadAmountProperties = controller == null ? null : new LoadAmountProperties(controller, ModelData);
			if (loadAmountProperties != null)
			{
				loadAmountProperties.Location = new System.Drawing.Point(444, 8);
				Controls.Add(loadAmountProperties);
			}
		}

		/// <summary>
		/// The name the user gives in the input dialog, asked again until it is valid; null when cancelled.
		/// </summary>
		private string AskName(string current)
		{
			InputForm f = new InputForm(current, "Enter a name for the controller object.", "Controller object name", InputForm.InputModeEnum.Normal);
			// Each OK with an invalid name shows a warning and reopens the same dialog; Cancel
			// ends the loop and gives null.
			while (f.ShowDialog(this) == DialogResult.OK)
			{
				if (SimCore.CHelper.Instance.CheckString(f.Answer))
				{
					return f.Answer;
				}
				MessageBox.Show(String.Format("The name {0} isn't a valid controller object name!", f.Answer), "Name error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return null;
		}

		private void buttonNew_Click(object sender, EventArgs e)
		{
			// The clicked button's text is offered as the starting name, for example "New work
			// queue".
			string name = AskName(((Button)sender).Text);
			if (name == null)
			{
				return;
			}
			IControlObject controller = sender == buttonNewLoadAmount ? (IControlObject)new LoadAmountControlObject(-1) : new WorkQueueControlObject(-1, 1);
			controller.Name = name;
			ModelData.ControllerObjects.Add(controller);
			// Items.Add returns the new index; selecting it raises SelectedIndexChanged, which
			// opens the properties panel when the new item is a load amount controller.
			listBoxControllers.SelectedIndex = listBoxControllers.Items.Add(controller);
			dirty = true;
		}

		private void buttonRename_Click(object sender, EventArgs e)
		{
			IControlObject controller = listBoxControllers.SelectedItem as IControlObject;
			// No selection leads to the same early return as a cancelled dialog.
			string name = controller == null ? null : AskName(controller.Name);
			if (name == null)
			{
				return;
			}
			controller.Name = name;
			// Set again so the list shows the new name.
			listBoxControllers.Items[listBoxControllers.SelectedIndex] = controller;
			dirty = true;
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			if (listBoxControllers.SelectedIndex < 0)
			{
				return;
			}
			// The model list and the list box are changed together so they keep the same entries
			// in the same order.
			ModelData.ControllerObjects.Remove(listBoxControllers.SelectedItem);
			listBoxControllers.Items.RemoveAt(listBoxControllers.SelectedIndex);
			dirty = true;
		}
	}
}
