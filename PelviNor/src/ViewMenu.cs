using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelviNor
{
	/// <summary>
	/// ViewMenu is a context menu that is attached to one or more view windows and
	/// is used to select the point of view of that window. It consists of a set of
	/// menu items corresponding to the possible views that are available, e.g.
	/// perspective, front, etc.
	/// </summary>
	public class ViewMenu
	{
		/// <summary>The name of the current view is stored here.</summary>
		private Label title;

		/// <summary>The list of available views is stored here.</summary>
		private ProjectionEnum[] view_command;

		/// <summary>The list of available views is stored in display form here.</summary>
		private String[] view_description;
		private ViewPanel view_panel;

		/// <summary>The sub menu is stored here.</summary>
		private ContextMenu view_menu;

		/// <summary>
		/// Initialise a context menu with a generic title.
		/// </summary>
		public ViewMenu() {
			this.title = new Label();
			this.title.AutoSize = true;
			this.title.ForeColor = Color.White;
			this.title.BackColor = Color.Black;
			this.title.Location = new Point(10, 10);
			this.title.BringToFront();
		}

		/// <summary>
		/// Initialise a context menu with a given title.
		/// </summary>
		/// <param name="text">The label for this context menu.</param>
		public ViewMenu(String text) : this() {
			this.SetText(text);
		}

		/// <summary>
		/// Initialise the Context Menu with independant views that can be used
		/// on the passed in View Window.
		/// </summary>
		/// <param name="view_command">The set of projections permitted for this view.</param>
		/// <param name="view_description">The description of the views that are permitted.</param>
		/// <param name="view_panel">The pointer to the view panel associated with this view menu.</param>
		public ViewMenu(ProjectionEnum[] view_command, String[] view_description, ViewPanel view_panel) : this() {
			// Both arrays are kept by reference, so later changes by the caller show up in this
			// menu.
			this.view_command = view_command;
			this.view_description = view_description;
			this.view_panel = view_panel;
			// The title starts with the panel's current projection, found through
			// view_description, so view_description must be set first.
			this.SetText(view_panel.AbsoluteProjection);
			this.SetBackground(view_panel.GetBackground());
			// Make a new menu.
			this.view_menu = new ContextMenu();
			// Menu item i maps to view_command[i]; buttonPressed relies on this order to map an
			// item's Index back to a projection.
			for (int i = 0, count = view_command.Length; i < count; i++) {
				// Make each menu item, give it a title and an action listener.
				MenuItem mi = new MenuItem();
				// view_description is indexed by the enum's integer value, not by i, so it must
				// have an entry for every projection value used in view_command.
				mi.Text = view_description[(int) view_command[i]];
				mi.Click += new System.EventHandler(this.ButtonPressed);
				// Add the menu item to the menu.
				this.view_menu.MenuItems.Add(mi);
			}
			// The menu is opened from the title label, so a right click on the label shows the
			// view choices.
			this.title.ContextMenu = this.view_menu;
		}

		/// <summary>
		/// The context menu over the given projections, each named as its ProjectionEnum member.
		/// </summary>
		public ViewMenu(Projection[] views, ViewPanel view_panel)
			: this(Array.ConvertAll(views, p => (ProjectionEnum) p), Enum.GetNames(typeof(ProjectionEnum)), view_panel) {
		}

		/// <summary>
		/// Enable the disable the Context Menu.
		/// </summary>
		/// <param name="visible"><code>true</code> if the Context Menu is shown, <code>false</code> otherwise.</param>
		public void Enable(bool visible) {
			// Both branches check the current state first, so calling enable twice with the same
			// value does nothing.
			if (visible && this.title.ContextMenu == null) {
				this.title.ContextMenu = this.view_menu;
			} else if (!visible && this.title.ContextMenu != null) {
				this.title.ContextMenu = null;
			}
		}

		/// <summary>
		/// Get the Label that has this view menu attached.
		/// </summary>
		/// <returns>The label that has this view menu attached.</returns>
		public Label GetLabel() {
			return this.title;
		}

		/// <summary>
		/// Set the background colour of the title bar.
		/// </summary>
		/// <param name="colour">The new background colour of the title bar.</param>
		public void SetBackground(Color colour) {
			this.title.BackColor = colour;
			// Only the RGB parts are compared, so a white of any alpha still gets black text;
			// every other background gets white text.
			if (colour.R == Color.White.R && colour.G == Color.White.G && colour.B == Color.White.B) {
				this.title.ForeColor = Color.Black;
			} else {
				this.title.ForeColor = Color.White;
			}
		}

		/// <summary>
		/// Sets the label that is attached to this view menu.
		/// If there is a view description available, then use it,
		/// otherwise do not bother.
		/// </summary>
		/// <param name="projection">The view projection used to select the title.</param>
		public void SetText(ProjectionEnum projection) {
			// With the parameterless constructors view_description is null, so the title keeps
			// whatever text it already has.
			if (this.view_description != null)
				this.SetText(this.view_description[(int) projection]);
		}

		/// <summary>
		/// Sets the label that is attached to this view menu.
		/// </summary>
		/// <param name="text"> The new name for the title of this view window.</param>
		public void SetText(String text) {
			this.title.Text = text;
		}

		/// <summary>
		/// This is the call back method for the actions that are taken when a menu item is selected.
		/// It works out which projection was selected and sets that projection for this view.
		/// </summary>
		/// <param name="sender">The menu item that was pressed.</param>
		/// <param name="e">No parameters.</param>
		public void ButtonPressed(Object sender, System.EventArgs e) {
			// Work out which of the title buttons was pressed.
			ProjectionEnum SELECTED_INDEX = this.view_command[((MenuItem) sender).Index];
			// The sender must be one of this menu's items; any other sender fails the cast.
			this.view_panel.SetProjection(SELECTED_INDEX);
		}
	}
}
