/*
 * Edits an activity's Interval through one numeric box. The constructor loads the current
 * interval, and each value change writes the new whole number back and signals that the data is
 * dirty.
 */
using System;
using System.Windows.Forms;
using SyvoLia.Baseclasses;

namespace SimDataStorage.Controls
{
    public partial class ActivityMeterInterval : UserControl
    {
        IActivity TheActivity;
        DirtyDelegate DirtyCallback;

        public ActivityMeterInterval()
        {
            InitializeComponent();
        }

        public ActivityMeterInterval(IActivity ga, DirtyDelegate dirtyCallback)
        {
            InitializeComponent();
            TheActivity = ga;
            DirtyCallback = dirtyCallback;

            textBoxInterval.Value = ga.Interval;
        }

        private void textBoxInterval_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Convert.ToInt32 rounds a decimal to the nearest integer, with halves going to
                // even (2.5 gives 2). If it throws, the activity is not changed.
                int v = Convert.ToInt32(textBoxInterval.Value);
                TheActivity.Interval = v;
                DirtyCallback();
            }
            catch
            {
            }
        }

    }
}
