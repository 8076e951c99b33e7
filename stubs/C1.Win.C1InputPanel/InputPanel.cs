// Stand-in for ComponentOne C1InputPanel: a top-down panel of input components (group headers,
// check boxes, hosted controls) on FlowLayoutPanel, with only the members the program calls.
// A collapsed header hides the components that follow it up to the next header.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
    public enum VisualStyle { Windows7 }

    /// <summary>
    /// Base of the panel's items; View is the control that shows the item.
    /// </summary>
    public abstract class InputComponent : Component
    {
        private Control view;

        public string Name { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// The panel the component is in, or null.
        /// </summary>
        public C1InputPanel Parent { get; internal set; }

        internal Control View => view ?? (view = CreateView());

        protected abstract Control CreateView();
    }

    public class InputCheckBox : InputComponent
    {
        public event EventHandler CheckedChanged;

        public string Text { get { return View.Text; } set { View.Text = value; } }
        public bool Checked { get { return ((CheckBox)View).Checked; } set { ((CheckBox)View).Checked = value; } }

        protected override Control CreateView()
        {
            CheckBox box = new CheckBox { AutoSize = true };
            box.CheckedChanged += (s, e) => CheckedChanged?.Invoke(this, e);
            return box;
        }
    }

    /// <summary>
    /// A caption line that starts a group; a collapsible header folds its group on click.
    /// </summary>
    public class InputGroupHeader : InputComponent
    {
        private string text = "";
        private bool collapsed;

        public event EventHandler CollapsedChanged;

        public bool Collapsible { get; set; }
        public string Text { get { return text; } set { text = value; ShowText(); } }

        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                if (collapsed == value)
                    return;
                collapsed = value;
                ShowText();
                Parent?.ShowItems();
                CollapsedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ShowText()
        {
            View.Text = (Collapsible ? (collapsed ? "\u25B8 " : "\u25BE ") : "") + text;
        }

        protected override Control CreateView()
        {
            Label label = new Label { AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold), Margin = new Padding(3, 6, 3, 3) };
            label.Click += (s, e) => { if (Collapsible) Collapsed = !Collapsed; };
            return label;
        }
    }

    /// <summary>
    /// Places any control in the panel; ElementWidth and ElementHeight size it.
    /// </summary>
    public class InputControlHost : InputComponent
    {
        public InputControlHost(Control control)
        {
            Control = control;
        }

        public Control Control { get; }
        public Color BackColor { get { return Control.BackColor; } set { Control.BackColor = value; } }
        public Color ForeColor { get { return Control.ForeColor; } set { Control.ForeColor = value; } }
        public Font Font { get { return Control.Font; } set { Control.Font = value; } }
        public int ElementWidth { get { return Control.Width; } set { Control.Width = value; } }
        public int ElementHeight { get { return Control.Height; } set { Control.Height = value; } }

        protected override Control CreateView() => Control;
    }

    public class InputComponentCollection : Collection<InputComponent>
    {
        private readonly C1InputPanel panel;

        internal InputComponentCollection(C1InputPanel panel)
        {
            this.panel = panel;
        }

        protected override void InsertItem(int index, InputComponent item)
        {
            item.Parent = panel;
            base.InsertItem(index, item);
            panel.Controls.Add(item.View);
            panel.Controls.SetChildIndex(item.View, index);
            panel.ShowItems();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            panel.Controls.Remove(this[index].View);
            base.RemoveItem(index);
            panel.ShowItems();
        }

        protected override void ClearItems()
        {
            foreach (InputComponent item in this)
                item.Parent = null;
            panel.Controls.Clear();
            base.ClearItems();
        }
    }

    public class C1InputPanel : FlowLayoutPanel, ISupportInitialize
    {
        public C1InputPanel()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
            Items = new InputComponentCollection(this);
        }

        public InputComponentCollection Items { get; }
        /// <summary>
        /// VisualStyle is only stored in this stub and changes nothing drawn, unlike the library,
        /// where it sets the panel's look.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }

        /// <summary>
        /// Hides the items under collapsed headers and shows the others.
        /// </summary>
        internal void ShowItems()
        {
            bool hide = false;
            foreach (InputComponent item in Items)
            {
                InputGroupHeader header = item as InputGroupHeader;
                if (header != null)
                    hide = header.Collapsed;
                else
                    item.View.Visible = !hide;
            }
        }

        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
