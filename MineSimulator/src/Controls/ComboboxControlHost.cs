/*
 * Hosts a labeled ComboBoxControl on a C1 ribbon and exposes the inner ComboBox's style,
 * selection, items and label text as pass-through properties. The constructor subscribes to the
 * inner control's SelectedIndexChanged, and the handler re-raises it to this host's own event
 * subscribers.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;

namespace MineSimulator.Controls
{
    public partial class ComboboxControlHost : RibbonControlHost
    {
        /// <summary>
        /// The base receives the new control, and every accessor casts Control back to
        /// ComboBoxControl, so the hosted control must stay that type.
        /// </summary>
        public ComboboxControlHost() : 
            base (new ComboBoxControl())
        {
            ((ComboBoxControl)Control).SelectedIndexChanged += ComboboxControlHost_SelectedIndexChanged;
        }

        public ComboBox Combobox
        {
            get
            {
                return ((ComboBoxControl)Control).Combobox;
            }
        }

        public ComboBoxStyle DropDownStyle
        {
            get { return Combobox.DropDownStyle; }
            set { Combobox.DropDownStyle = value; }
        }
        /// <summary>
        /// Delegate chain behind SelectedIndexChanged; null means nobody has subscribed.
        /// </summary>
        private EventHandler fd;
        public event EventHandler SelectedIndexChanged
        {
            add
            {
                // Lock-free add: CompareExchange stores the combined chain only if fd still equals
                // the snapshot, otherwise the loop retries with the newer chain, so concurrent
                // subscriptions are not lost.
                EventHandler eventHandler = fd;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref fd, value2, comparand);
                }
                while (eventHandler != comparand);
            }
            remove
            {
                // Same retry loop with Delegate.Remove; removing a handler that was never added
                // leaves the chain unchanged.
                EventHandler eventHandler = fd;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref fd, value2, comparand);
                }
                while (eventHandler != comparand);
            }
        }

        public int SelectedIndex
        {
            get { return Combobox.SelectedIndex; }
            set { Combobox.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return Combobox.SelectedItem; }
            set { Combobox.SelectedItem = value; }
        }
        public ComboBox.ObjectCollection Items
        {
            get { return Combobox.Items; }
        }

        public string LabelText
        {
            get { return ((ComboBoxControl)Control).LabelText; }
            set { ((ComboBoxControl)Control).LabelText = value; }
        }

        bool initializedEvents;
        /// <summary>
        /// Raises only when a subscriber exists, and passes the inner control's sender on unchanged
        /// rather than this host.
        /// </summary>
        void ComboboxControlHost_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(fd != null)
            {
                if(!initializedEvents)
                {
                    initializedEvents = true;
                }
                fd(sender, e);
            }
        }

        public void ReadjustSize()
        {
        }
    }
}
