/*
 * Shows option pages as tabs in a dialog built on OkCancelForm. AddPage wraps each page in a
 * docked TabPage and records it in pages, so tab order and list order always match. Accept saves
 * the changed pages in that order and stops at the first one that fails.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MineSimulator.Controls;

namespace MineSimulator.Dialog_boxes
{
    /// <summary>
    /// The model options, one tab per page; OK saves the pages that changed.
    /// </summary>
    public class OptionDialog : OkCancelForm
    {
        public bool Dirty = false;
        private List<OptionPropertyPage> pages = new List<OptionPropertyPage>();
        private TabControl tabPages;

        public OptionDialog()
            : base("Model options", 560, 480)
        {
            tabPages = new TabControl();
            tabPages.Dock = DockStyle.Fill;
            panelContent.Controls.Add(tabPages);
        }

        public void AddPage(OptionPropertyPage page)
        {
            TabPage tab = new TabPage(page.PageName);
            page.Dock = DockStyle.Fill;
            tab.Controls.Add(page);
            tabPages.TabPages.Add(tab);
            pages.Add(page);
        }

        /// <summary>
        /// Pages whose Dirty flag is false are skipped. When a save fails, that page's tab is
        /// selected, using the shared tab and list order, its error is shown, and false is
        /// returned. Pages earlier in the list have already been saved by then. Dirty becomes true
        /// once any page saves.
        /// </summary>
        protected override bool Accept()
        {
            foreach (OptionPropertyPage page in pages)
            {
                string error;
                if (!page.Dirty)
                    continue;
                if (!page.SaveData(out error))
                {
                    tabPages.SelectedIndex = pages.IndexOf(page);
                    MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                Dirty = true;
            }
            return true;
        }
    }
}
