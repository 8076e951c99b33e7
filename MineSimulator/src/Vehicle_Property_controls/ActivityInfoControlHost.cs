using System;
using C1.Win.C1InputPanel;
using MineSimulator.Controls;

namespace MineSimulator.Vehicle_Property_controls
{
    /// <summary>
    /// Holds the times control of one activity in an input panel and follows its size.
    /// </summary>
    public class ActivityInfoControlHost : InputControlHost
    {
        public ActivityInfoControlHost()
            : base(new ActivityTimesControl())
        {
            TheActivityControl.SizeChangedEvent += delegate(object sender, EventArgs e) { ReadjustSize(); };
        }

        public ActivityTimesControl TheActivityControl
        {
            get { return (ActivityTimesControl)Control; }
        }

        public bool Dirty
        {
            get { return TheActivityControl.Dirty; }
        }

        public void BeginUpdate()
        {
            TheActivityControl.BeginUpdate();
        }

        public void EndUpdate()
        {
            TheActivityControl.EndUpdate();
        }

        /// <summary>
        /// Fits the grids to their contents and the host to the control's displayed size.
        /// </summary>
        public void ReadjustSize()
        {
            TheActivityControl.ReadjustGridSizes();
            ElementWidth = TheActivityControl.DisplayWidth;
            ElementHeight = TheActivityControl.DisplayHeight;
        }
    }
}
