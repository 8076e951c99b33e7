// Stand-in for ComponentOne C1Ribbon: a ribbon of tabs, groups and buttons drawn with plain
// Windows Forms controls (tab pages, group boxes, buttons), with only the members the program
// calls. Each item makes one control; collections keep their owner's controls in step.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    public enum VisualStyle { Office2010Blue, VS2010 }

    /// <summary>
    /// Form hosting a ribbon; button shortcut keys of its ribbons are handled here.
    /// </summary>
    public class C1RibbonForm : Form
    {
        public VisualStyle VisualStyleHolder { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            foreach (Control c in Controls)
            {
                C1Ribbon ribbon = c as C1Ribbon;
                if (ribbon != null && ribbon.ProcessShortcut(keyData))
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// <summary>
    /// Items in order; every change calls back so the owner lays out the item controls again.
    /// </summary>
    public class RibbonCollection<T> : Collection<T> where T : RibbonItem
    {
        private readonly Action changed;

        internal RibbonCollection(Action changed)
        {
            this.changed = changed;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            changed();
        }

        /// <summary>
        /// Puts the item controls into the container in collection order.
        /// </summary>
        internal void Layout(Control container)
        {
            container.SuspendLayout();
            container.Controls.Clear();
            foreach (T item in this)
                container.Controls.Add(item.View);
            container.ResumeLayout();
        }
    }

    public class RibbonItemCollection : RibbonCollection<RibbonItem>
    {
        internal RibbonItemCollection(Action changed) : base(changed)
        {
        }
    }

    public class RibbonGroupCollection : RibbonCollection<RibbonGroup>
    {
        internal RibbonGroupCollection(Action changed) : base(changed)
        {
        }
    }

    public class RibbonTabCollection : RibbonCollection<RibbonTab>
    {
        internal RibbonTabCollection(Action changed) : base(changed)
        {
        }
    }

    /// <summary>
    /// Base of everything placed in a ribbon; View is the control that shows the item.
    /// </summary>
    public abstract class RibbonItem : Component
    {
        private Control view;
        private string text = "";
        private bool visible = true, enabled = true;

        public string Name { get; set; }
        public object Tag { get; set; }

        public string Text { get { return text; } set { text = value; ShowText(); } }
        public bool Visible { get { return visible; } set { visible = value; View.Visible = value; } }
        public bool Enabled { get { return enabled; } set { enabled = value; View.Enabled = value; } }

        internal Control View => view ?? (view = CreateView());

        protected abstract Control CreateView();

        internal virtual void ShowText()
        {
            View.Text = text;
        }
    }

    public class RibbonLabel : RibbonItem
    {
        protected override Control CreateView() => new Label { AutoSize = true, Margin = new Padding(4) };
    }

    public class RibbonButton : RibbonItem
    {
        private Image largeImage, smallImage;

        public event EventHandler Click;

        public Keys ShortcutKeys { get; set; }
        public Image LargeImage { get { return largeImage; } set { largeImage = value; ShowImage(); } }
        public Image SmallImage { get { return smallImage; } set { smallImage = value; ShowImage(); } }

        private void ShowImage()
        {
            ((ButtonBase)View).Image = largeImage ?? smallImage;
            ShowText();
        }

        /// <summary>
        /// A large button shows its text under the image in two lines, broken at the space nearest the middle.
        /// </summary>
        internal override void ShowText()
        {
            int best = -1;
            for (int i = Text.IndexOf(' '); i >= 0; i = Text.IndexOf(' ', i + 1))
                if (best < 0 || Math.Abs(2 * i - Text.Length) < Math.Abs(2 * best - Text.Length))
                    best = i;
            View.Text = largeImage == null || best < 0 ? Text : Text.Remove(best, 1).Insert(best, "\n");
        }

        protected override Control CreateView()
        {
            ButtonBase b = CreateButton();
            b.AutoSize = true;
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            b.TextImageRelation = TextImageRelation.ImageAboveText;
            b.Click += (s, e) => OnClick(e);
            return b;
        }

        internal virtual ButtonBase CreateButton() => new Button();

        internal void PerformClick()
        {
            if (Enabled && Visible)
                OnClick(EventArgs.Empty);
        }

        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }
    }

    public class RibbonToggleButton : RibbonButton
    {
        public event EventHandler PressedChanged;

        public bool Pressed
        {
            get { return ((CheckBox)View).Checked; }
            set { ((CheckBox)View).Checked = value; }
        }

        internal override ButtonBase CreateButton()
        {
            CheckBox box = new CheckBox { Appearance = Appearance.Button };
            // Mono draws a flat check-box button alike checked or not: a pressed toggle is drawn on a darker colour.
            box.CheckedChanged += (s, e) => box.BackColor = box.Checked ? SystemColors.ControlDark : Color.Empty;
            box.CheckedChanged += (s, e) => PressedChanged?.Invoke(this, e);
            return box;
        }
    }

    /// <summary>
    /// Places any control in a ribbon group.
    /// </summary>
    public class RibbonControlHost : RibbonItem
    {
        public RibbonControlHost(Control control)
        {
            Control = control;
        }

        public Control Control { get; }
        public Color BackColor { get { return Control.BackColor; } set { Control.BackColor = value; } }
        public Font Font { get { return Control.Font; } set { Control.Font = value; } }

        protected override Control CreateView() => Control;
    }

    /// <summary>
    /// A captioned box of items in a tab: the items run down its height and on in further columns, and the box
    /// is as wide as their columns.
    /// </summary>
    public class RibbonGroup : RibbonItem
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };

        public RibbonGroup()
        {
            Items = new RibbonItemCollection(() => Items.Layout(panel));
        }

        public RibbonItemCollection Items { get; }

        protected override Control CreateView()
        {
            GroupBox box = new GroupView { AutoSize = true, Dock = DockStyle.Left };
            box.Controls.Add(panel);
            return box;
        }

        private class GroupView : GroupBox
        {
            public override Size GetPreferredSize(Size proposedSize)
            {
                Size border = Size - DisplayRectangle.Size;
                return new Size(Controls[0].GetPreferredSize(new Size(0, proposedSize.Height - border.Height)).Width + border.Width, proposedSize.Height);
            }
        }
    }

    public class RibbonTab : RibbonItem
    {
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };

        public RibbonTab()
        {
            Groups = new RibbonGroupCollection(() => Groups.Layout(panel));
        }

        public RibbonGroupCollection Groups { get; }

        protected override Control CreateView()
        {
            TabPage page = new TabPage();
            page.Controls.Add(panel);
            return page;
        }
    }

    /// <summary>
    /// The application menu: its left pane items drop down from the first button of the ribbon.
    /// </summary>
    public class RibbonApplicationMenu : RibbonItem
    {
        public RibbonApplicationMenu()
        {
            LeftPaneItems = new RibbonItemCollection(() => { });
        }

        public RibbonItemCollection LeftPaneItems { get; }
        public Image LargeImage { get { return ((Button)View).Image; } set { ((Button)View).Image = value; } }

        protected override Control CreateView()
        {
            Button button = new Button { Text = "File", Dock = DockStyle.Left, Width = 56, FlatStyle = FlatStyle.Flat, ImageAlign = ContentAlignment.MiddleLeft };
            button.Click += (s, e) =>
            {
                ContextMenuStrip menu = new ContextMenuStrip();
                foreach (RibbonItem item in LeftPaneItems)
                {
                    RibbonButton rb = item as RibbonButton;
                    if (rb != null && rb.Visible)
                        menu.Items.Add(new ToolStripMenuItem(rb.Text, rb.SmallImage ?? rb.LargeImage, (o, a) => rb.PerformClick()) { Enabled = rb.Enabled });
                }
                menu.Closed += (o, a) => button.BeginInvoke(new Action(menu.Dispose));
                menu.Show(button, 0, button.Height);
            };
            return button;
        }
    }

    public class RibbonQat : RibbonItem
    {
        protected override Control CreateView() => new Panel { Visible = false };
    }

    public class RibbonConfigToolBar : RibbonItem
    {
        protected override Control CreateView() => new Panel { Visible = false };
    }

    /// <summary>
    /// The ribbon: the application menu button and a tab control with one page per ribbon tab.
    /// </summary>
    public class C1Ribbon : Control, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private RibbonApplicationMenu applicationMenu;

        public C1Ribbon()
        {
            Dock = DockStyle.Top;
            Height = 120;
            Controls.Add(tabs);
            Tabs = new RibbonTabCollection(() => Tabs.Layout(tabs));
        }

        public RibbonTabCollection Tabs { get; }
        public RibbonQat QatHolder { get; set; }
        public RibbonConfigToolBar ConfigToolBarHolder { get; set; }
        public string[] QatItemNames { get; set; }
        public VisualStyle VisualStyle { get; set; }

        public RibbonApplicationMenu ApplicationMenuHolder
        {
            get { return applicationMenu; }
            set
            {
                if (applicationMenu != null)
                    Controls.Remove(applicationMenu.View);
                applicationMenu = value;
                if (value != null)
                    Controls.Add(value.View);
            }
        }

        /// <summary>
        /// Clicks the button of any tab whose shortcut keys match; true when one was found.
        /// </summary>
        internal bool ProcessShortcut(Keys keys)
        {
            if (keys == Keys.None)
                return false;
            foreach (RibbonTab tab in Tabs)
                foreach (RibbonGroup group in tab.Groups)
                    if (Click(group.Items, keys))
                        return true;
            return applicationMenu != null && Click(applicationMenu.LeftPaneItems, keys);
        }

        private static bool Click(RibbonItemCollection items, Keys keys)
        {
            foreach (RibbonItem item in items)
            {
                RibbonButton button = item as RibbonButton;
                if (button != null && button.ShortcutKeys == keys)
                {
                    button.PerformClick();
                    return true;
                }
            }
            return false;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A status bar showing its left pane items in a row.
    /// </summary>
    public class C1StatusBar : FlowLayoutPanel, ISupportInitialize
    {
        public C1StatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 22;
            LeftPaneItems = new RibbonItemCollection(() => LeftPaneItems.Layout(this));
        }

        public RibbonItemCollection LeftPaneItems { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
