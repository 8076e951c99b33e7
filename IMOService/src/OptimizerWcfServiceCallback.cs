/*
 * Receives duplex callbacks from the optimizer service. It stores the latest feedback in static
 * fields that OptimizerClient reads, then invokes the delegate passed to its constructor.
 */
using IMOService.HeadlessOptimizerWs;

namespace IMOService
{
    public class OptimizerWcfServiceCallback : IOptimizerWcfServiceCallback
    {
        public delegate void CallbackDelegate();
        private CallbackDelegate Callback;
        /// <summary>
        /// Static, so these values are shared by every instance and every client. OptimizerClient
        /// clears them before each cycle.
        /// </summary>
        public static SchedulingFeedback LastStatus;
        public static bool ScheduleComplete = false;

        public OptimizerWcfServiceCallback(CallbackDelegate callback)
        {
            Callback = callback;
        }

        #region IOptimizerWcfServiceCallback Members

        public void EnforceNewPermissions(ClientPermissions permissions)
        {
        }

        public void LoopCompleted(SchedulingFeedback feedback)
        {
            LastStatus = feedback;
            ScheduleComplete = true;
            if (Callback != null)
            {
                Callback();
            }
        }

        #endregion
    }
}
