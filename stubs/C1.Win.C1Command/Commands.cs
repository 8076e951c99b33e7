// Stand-in for ComponentOne C1Command: commands, command links and the holder, with only the
// members the program calls. A link turns its command into a ToolStrip item; clicking the item
// raises the command's Click (and toggles Checked when CheckAutoToggle is set).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    [Flags]
    public enum ButtonLookFlags { Default = 0, Text = 1, Image = 2 }

    public enum ButtonLayoutEnum { LayoutCenter, TextBelowImage }

    public enum VisualStyle { Custom, WindowsXP, Office2003, Office2003Blue, Office2007Blue, Office2007Silver, Office2010Blue, Office2010Silver, Office2010Black, Office2010Red, VS2010, VisualStudio2010, Office2013 }

    [Flags]
    public enum CustomizeOptionsFlags
    {
        None = 0, AllowVertical = 1, AllowDelete = 2, AllowReorder = 4, AllowQuickCustomize = 8, AllowReset = 16, AllowCustomize = 32,
        LockToolbarMoving = 64, LockCommandDocking = 128, LockFloatingDocking = 256, ShowDeleteButton = 512, ShowAddRemoveCommands = 1024,
        ShowModifyCommands = 2048, ShowResetButton = 4096, AllowUserToResizeButtons = 8192, AllowVerticalDocking = 16384
    }

    public class CheckedChangedEventArgs : EventArgs
    {
    }

    public delegate void CheckedChangedEventHandler(object sender, CheckedChangedEventArgs e);

    public class ClickEventArgs : CheckedChangedEventArgs
    {
        public ClickEventArgs(C1CommandLink callerLink)
        {
            CallerLink = callerLink;
        }

        /// <summary>
        /// The link that was clicked, or null when the command was invoked another way.
        /// </summary>
        public C1CommandLink CallerLink { get; }
    }

    public delegate void ClickEventHandler(object sender, ClickEventArgs e);

    public class DropDownEventArgs : EventArgs
    {
    }

    /// <summary>
    /// An action shown by links in toolbars and menus.
    /// </summary>
    public class C1Command : Component
    {
        private string text = "", shortcutText = "", toolTipText = "";
        private bool enabled = true, visible = true, isChecked;
        private Image image;
        private Icon icon;
        private int imageIndex = -1;

        public event ClickEventHandler Click;
        public event CheckedChangedEventHandler CheckedChanged;

        /// <summary>
        /// Raised when a property shown by the links changes.
        /// </summary>
        internal event EventHandler Changed;

        public string Name { get; set; }
        public bool CheckAutoToggle { get; set; }
        internal C1CommandHolder Holder { get; set; }

        public string Text { get { return text; } set { text = value; OnChanged(); } }
        public string ShortcutText { get { return shortcutText; } set { shortcutText = value; OnChanged(); } }
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; OnChanged(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
        public bool Visible { get { return visible; } set { visible = value; OnChanged(); } }
        public Image Image { get { return image; } set { image = value; OnChanged(); } }
        public Icon Icon { get { return icon; } set { icon = value; OnChanged(); } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; OnChanged(); } }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnChanged();
                CheckedChanged?.Invoke(this, new CheckedChangedEventArgs());
            }
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The image to show: Image, else Icon, else ImageIndex in the holder's ImageList.
        /// </summary>
        internal Image ShownImage
        {
            get
            {
                if (image != null)
                    return image;
                if (icon != null)
                    return icon.ToBitmap();
                ImageList list = Holder?.ImageList;
                return list != null && imageIndex >= 0 && imageIndex < list.Images.Count ? list.Images[imageIndex] : null;
            }
        }

        internal void Invoke(C1CommandLink link)
        {
            if (!enabled)
                return;
            if (CheckAutoToggle)
                Checked = !Checked;
            OnClick(new ClickEventArgs(link));
        }

        protected virtual void OnClick(ClickEventArgs e)
        {
            Click?.Invoke(this, e);
        }
    }

    public class CommandCollection : Collection<C1Command>
    {
        private readonly C1CommandHolder holder;

        internal CommandCollection(C1CommandHolder holder)
        {
            this.holder = holder;
        }

        public void AddRange(object[] commands)
        {
            foreach (C1Command command in commands)
                Add(command);
        }

        protected override void InsertItem(int index, C1Command item)
        {
            item.Holder = holder;
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// Holds the commands of a form and the image list their ImageIndex refers to.
    /// </summary>
    public class C1CommandHolder : Component, ISupportInitialize
    {
        public C1CommandHolder()
        {
            Commands = new CommandCollection(this);
        }

        public CommandCollection Commands { get; }
        public Control Owner { get; set; }
        public ImageList ImageList { get; set; }

        /// <summary>
        /// Shows the context menu when the control is right-clicked.
        /// </summary>
        public void SetC1ContextMenu(Control control, C1ContextMenu menu)
        {
            control.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    menu.ShowContextMenu(control, e.Location);
            };
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Places a command in a toolbar or menu.
    /// </summary>
    public class C1CommandLink : Component
    {
        private C1Command command;
        private ToolStripItem liveItem;

        /// <summary>
        /// The link's command; a designer sets it after the toolbar made the link's item, which then shows it.
        /// </summary>
        public C1Command Command
        {
            get { return command; }
            set
            {
                command = value;
                if (liveItem != null && value != null)
                {
                    ToolStripItem item = liveItem;
                    ToolStrip owner = item.Owner;
                    if (value is C1CommandMenu && owner != null)
                    {
                        // A menu takes a drop-down in place of the button made before it was set.
                        owner.Items.Insert(owner.Items.IndexOf(item), CreateItem(false, ButtonLookFlags.Default, true));
                        owner.Items.Remove(item);
                        return;
                    }
                    Show(item);
                    value.Changed += (s, e) => Show(item);
                }
            }
        }
        public int SortOrder { get; set; }
        public ButtonLookFlags ButtonLook { get; set; }
        public string ToolTipText { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// Draws a separator before the link.
        /// </summary>
        public bool Delimiter { get; set; }

        /// <summary>
        /// Makes the item for this link: a menu item in menus, a button in toolbars; a command
        /// menu gets a drop-down with its own links. Live items follow later command changes.
        /// </summary>
        internal ToolStripItem CreateItem(bool inMenu, ButtonLookFlags look, bool live)
        {
            C1CommandMenu menu = Command as C1CommandMenu;
            ToolStripItem item;
            if (inMenu)
                item = new ToolStripMenuItem();
            else if (menu != null)
                item = new ToolStripDropDownButton();
            else
                item = new ToolStripButton();
            ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
            if (menu != null)
            {
                dropDown.DropDownItems.Add(new ToolStripSeparator());
                dropDown.DropDownOpening += (s, e) => menu.CommandLinks.Fill(dropDown.DropDownItems, true, ButtonLookFlags.Default, false);
            }
            else
                item.Click += (s, e) => Command?.Invoke(this);
            if (!inMenu)
            {
                if (look == ButtonLookFlags.Default)
                    look = ButtonLook != ButtonLookFlags.Default ? ButtonLook : Command?.ShownImage != null ? ButtonLookFlags.Image : ButtonLookFlags.Text;
                if (look == ButtonLookFlags.Image && Command?.ShownImage == null)
                    look = ButtonLookFlags.Text;
                item.DisplayStyle = look == ButtonLookFlags.Image ? ToolStripItemDisplayStyle.Image : look == ButtonLookFlags.Text ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            }
            Show(item);
            if (live)
                liveItem = item;
            if (live && Command != null)
                Command.Changed += (s, e) => Show(item);
            return item;
        }

        private void Show(ToolStripItem item)
        {
            C1Command c = Command;
            if (c == null)
                return;
            item.Text = string.IsNullOrEmpty(Text) ? c.Text : Text;
            item.Image = c.ShownImage;
            item.Enabled = c.Enabled;
            item.Visible = c.Visible;
            item.ToolTipText = string.IsNullOrEmpty(ToolTipText) ? c.ToolTipText : ToolTipText;
            if (item is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)item).Checked = c.Checked;
                ((ToolStripMenuItem)item).ShortcutKeyDisplayString = c.ShortcutText;
            }
            else if (item is ToolStripButton)
                ((ToolStripButton)item).Checked = c.Checked;
        }
    }

    /// <summary>
    /// The links of a toolbar or menu; any change rebuilds the owner's items.
    /// </summary>
    public class C1CommandLinks : Collection<C1CommandLink>
    {
        private readonly Action changed;

        internal C1CommandLinks(Action changed)
        {
            this.changed = changed;
        }

        public void AddRange(C1CommandLink[] links)
        {
            foreach (C1CommandLink link in links)
                Items.Add(link);
            changed?.Invoke();
        }

        internal void Fill(ToolStripItemCollection items, bool inMenu, ButtonLookFlags look, bool live)
        {
            items.Clear();
            foreach (C1CommandLink link in this)
            {
                if (link.Delimiter && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                items.Add(link.CreateItem(inMenu, look, live));
            }
        }

        protected override void InsertItem(int index, C1CommandLink item)
        {
            base.InsertItem(index, item);
            changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            changed?.Invoke();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            changed?.Invoke();
        }
    }

    /// <summary>
    /// A command that opens a sub-menu of links.
    /// </summary>
    public class C1CommandMenu : C1Command
    {
        public C1CommandMenu()
        {
            CommandLinks = new C1CommandLinks(null);
        }

        public C1CommandLinks CommandLinks { get; }
        public bool HideNonRecentLinks { get; set; }
        public bool ShowToolTips { get; set; }
        public Font Font { get; set; }
        public VisualStyle VisualStyleBase { get; set; }
    }

    /// <summary>
    /// A command menu shown as a pop-up at a point.
    /// </summary>
    public class C1ContextMenu : C1CommandMenu
    {
        public event EventHandler Popup;

        public C1CommandHolder CommandHolder { get; set; }

        public void ShowContextMenu(Control control, Point pos)
        {
            Popup?.Invoke(this, EventArgs.Empty);
            ContextMenuStrip strip = new ContextMenuStrip { ShowItemToolTips = ShowToolTips };
            if (Font != null)
                strip.Font = Font;
            CommandLinks.Fill(strip.Items, true, ButtonLookFlags.Default, false);
            strip.Closed += (s, e) => control.BeginInvoke(new Action(strip.Dispose));
            strip.Show(control, pos);
        }
    }
}
