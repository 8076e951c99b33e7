namespace SimCore
{
   using System;

   /// <summary>
   /// This class is used to send a process into "wait" for a given time, and then jump into a callback delegate.
   /// During the wait period, the object can be stopped and started like a normal process object does it.
   /// </summary>
   public class WaitPauseObject : CProcess
   {
      /// <summary>
      /// This callback is fired when the wait time has been passed 
      /// </summary>
      /// <param name="thisObject">Called with the object that we refer to.</param>
      public delegate void WaitDoneDelegate(WaitPauseObject thisObject, object ITEM);

      private COrderList OLwait = new COrderList();
      private Resource WaitResource = new Resource(1);
      public double Time;
      private bool Done;

      /// <summary>
      /// Used only in the 'Pause' function. Can be set from external events to decrease the time after a given pause in this process.
      /// </summary>
      public double DecreaseTimeOnce;

      /// <summary>
      /// A callback to the delegate when finished and waited.
      /// </summary>
      private WaitDoneDelegate WaitDone;
      private object Item;

      private bool Restart;


      /// <summary>
      /// This constructor initializes the CProcess main variables.
      /// </summary>
      public WaitPauseObject(double time, object item, WaitDoneDelegate callback)
         : base(true)
      {
         if (callback == null)
         {
            throw new Exception("The callback for wait object cannot be null!");
         }

         if (time < 0)
         {
            throw new Exception("Time to wait in wait object cannot be below 0!");
         }

         WaitDone = callback;
         Item = item;
         Time = time;
      }

      public override void Body()
      {
         double toDelay = 0;

         do
         {
            // While DecreaseTimeOnce is at least Time, whole periods are subtracted from it until
            // it is less than Time. Example: Time 10 and decrease 25 leave 5, so the next wait is
            // 5. The toDelay computed in the loop is overwritten below.
            if (DecreaseTimeOnce > 0 && Time <= 0) DecreaseTimeOnce = 0;
            if (DecreaseTimeOnce > 0)
            {
               toDelay = Time;
               toDelay -= DecreaseTimeOnce;

               while (toDelay <= 0)
               {
                  toDelay += Time;
                  DecreaseTimeOnce -= Time;
               }
            }

            toDelay = (Time - DecreaseTimeOnce);
            // The wait is spent inside the resource Use so that Pause (TakeDown) can stretch it.
            // ReleaseAll ends it early.
            WaitResource.Use(this, toDelay);
            DecreaseTimeOnce = 0;

            try
            {
               // An interrupted wait, from Stop or DoAgain, skips the callback once and clears the
               // flag.
               if (Restart == false)
                  WaitDone(this, Item);

               Restart = false;
            }
            catch { };

            OLwait.Wait(this);
         }
         while (Done == false);

         terminate();
      }

      /// <summary>
      /// Pause the wait time. This ahcieve holding the resource so the processes waits more then the set time.
      /// </summary>
      public void Pause()
      {
         WaitResource.TakeDown();
      }

      /// <summary>
      /// Continue the wait object count down again.
      /// </summary>
      public void Continue()
      {
         WaitResource.BringUp();
      }

      /// <summary>
      /// Causes a premature ending of current wait, restarts directly and calls wait again.
      /// </summary>
      public void ContinueWithRestart()
      {
         if (OLwait.Current > 0)
         {
            OLwait.Order();
         }
         else
         {
            // When nothing is waiting or holding, a back order is placed so that the next
            // OLwait.Wait returns at once.
            if (OLwait.BackOrder == 0 && WaitResource.WaitingCount == 0)
            {
               OLwait.Order(true);
            }
         }

         if (WaitResource.State == Resource.StateEnum.Down)
         {
            WaitResource.BringUp();

         }
      }

      public void DoAgain()
      {
         if (WaitResource.State == Resource.StateEnum.Down)
         {
            WaitResource.BringUp();
         }

         if (WaitResource.Current > 0)
         {
            Restart = true;
         }

         // A wait still in progress is ended, and the order restarts the loop. When the process is
         // already parked, the order alone restarts it.
         if (OLwait.Current == 0)
         {
            WaitResource.ReleaseAll(false);
         }

         OLwait.Order(true);
      }

      /// <summary>
      /// Stop the waiting process.
      /// </summary>
      public void Stop()
      {
         if (WaitResource.Current > 0)
         {
            Restart = true;
            WaitResource.ReleaseAll(false);
         }
      }

      public override void terminate()
      {
         Done = true;
         WaitResource.ReleaseAll(true);
         OLwait.Clear();
         base.terminate();
      }

      /// <summary>
      /// Am I waiting for another time event?
      /// </summary>
      public bool Waiting4NewRun
      {
         get
         {
            return OLwait.Current > 0;
         }
      }

      public bool IsWaiting
      {
         get
         {
            // A paused wait (resource down) does not count as waiting.
            return WaitResource.Current > 0 && WaitResource.State == Resource.StateEnum.Up;
         }
      }
   }
}
