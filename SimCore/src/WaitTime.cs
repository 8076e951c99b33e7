namespace SimCore
{
   using System;

   #region WaitTime Class
   /// <summary>
   /// This class is used to handle all the time based wait objects in a simulation and allow for manual handling of the wait time.
   /// </summary>
   public class WaitTime : CProcess
   {
      private COrderList OLwait = new COrderList();
      public double Time;
      private bool Done;
      private bool WaitDone;
      private bool Restart;

      /// <summary>
      /// An object containing some status for the <see cref="WaitTimeFinished"/> callback.
      /// </summary>
      public object StatusObject = 0;

      /// <summary>
      /// This delegate is called when the time has passed so the object has to stay and wait. A <see cref="DoAgain"/> call is
      /// needed to continue now.
      /// </summary>
      public delegate void WaitTimeDoneDelegate(object StatusCode);

      private WaitTimeDoneDelegate WaitTimeFinished;

      /// <summary>
      /// This constructor initializes the CProcess main variables.
      /// </summary>
      public WaitTime(WaitTimeDoneDelegate callback, double time, object statusObject)
         : base(true)
      {
         if (callback == null)
         {
            throw new Exception("The callback function for manual handling cannot be null!");
         }

         if (time < 0)
         {
            throw new Exception("Time to wait in manual handling cannot be below 0!");
         }

         WaitTimeFinished = callback;
         Time = time;
         StatusObject = statusObject;
         ThreadName = "Wait";
         SetName("Wait");
      }

      public override void Body()
      {
         do
         {
            WaitDone = false;
            Restart = false;

            // Time may be changed by RestartWaiting while holding. Hold runs again on the next
            // loop pass with the new value.
            Hold(Time);

            try
            {
               WaitDone = true;
               // In some cases the 'Stop' method is called by the process because it fired any events to the scheduler. Since
               // the owner might already have deleted the StatusObject, we cannot report this result.
               if (Time >= 0 && Restart == false)
               {
                  WaitTimeFinished(StatusObject);
               }
            }
            catch { }


            if (Done == false && Restart == false)
            {
               // Parks the process until DoAgain, Stop or RestartWaiting releases it.
               OLwait.Wait(this);
            }
         }
         while (Done == false);

         terminate();
      }

      /// <summary>
      /// Terminate the process even if it hasn't finished.
      /// </summary>
      public void Stop()
      {
         if (!Terminated)
         {
            Time = -1;
            Done = true;
            // Each of these loops runs at most one pass. If nothing is waiting, the hold is cut
            // short and the process returns.
            while (OLwait.Current == 0)
            {
               ReActivate();
               return;
            }
            while (OLwait.Current > 0)
            {
               OLwait.Order();
            }
         }
      }

      /// <summary>
      /// Start this wait timer again if it's finished and jump back into the <see cref="WaitTimeFinished"/> delegate.
      /// </summary>
      public void DoAgain()
      {
         // DoAgain takes effect only after the first wait has completed. Before that it is
         // ignored.
         if (WaitDone == true)
         {
            OLwait.Order(true);
         }
      }

      public override void terminate()
      {
         Done = true;
         OLwait.Clear();
         base.terminate();
      }

      /// <summary>
      /// Called to restart the wait time. If not waiting yet, it'll call this event when it's done. If already
      /// waiting, it'll wait again with this new time.
      /// </summary>
      /// <param name="newWaitTime"></param>
      public void RestartWaiting(double newWaitTime)
      {
         if (!Terminated)
         {
            Restart = true;

            // Are we waiting?
            if (OLwait.Current > 0)
            {
               // We were already waiting, get us out!
               OLwait.Order();
            }

            // Wait for wait time to end.
            else if (WaitDone == false)
            {
               // Interrupts the running Hold. Body then loops and holds again with the new Time.
               ReActivate();
            }

            // Time is assigned after waking the process. This is safe because the woken thread
            // runs only after the caller yields.
            Time = newWaitTime;
         }
      }
   }

   #endregion
}
