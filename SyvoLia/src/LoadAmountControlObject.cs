using System;
using System.Collections.Generic;
using SimCore;
using System.Collections;
using System.Runtime.Serialization;
using System.Text;
using System.Timers;

namespace SyvoLia.Baseclasses
{
  /// <summary>
  /// Controls base loading amount limit
  /// </summary>
  [Serializable]
  public class LoadAmountControlObject : CProcess, ISerializable, IControlObject
  {
    public int DBID { get; set; }
      #region variables

      /// <summary>
      /// Ids are unique across objects through CUniqueID. A given id raises the allocator's minimum
      /// so that later generated ids do not collide with it.
      /// </summary>
      protected int id = -1;
      public DistributionInfoList AllowedAmount = new DistributionInfoList(false);
      /// <summary>
      /// Negative after overloading. It is redrawn each period, so any overshoot is not carried
      /// into the next period.
      /// </summary>
      private long AllowedAmountLeftInKilos;
      /// <summary>
      /// The default period is one week: 7 × 24 × 60 × 60 = 604800 seconds.
      /// </summary>
      private double periodLengthInSeconds = 7.0 * 24.0 * 60.0 * 60.0;
    /// <summary>
      /// Objects are IControlledObjects whose loading is controlled.
    /// </summary>
    private ArrayList ControlledObjectsAtRun = new ArrayList();
    /// <summary>
    /// The locations whose loading is switched by the process built from this object.
    /// </summary>
    public List<Guid> ControlledObjects = new List<Guid>();
    /// <summary>
    /// Amount loaded at the active location before the next one takes over.
    /// </summary>
    public int AmountBetweenAvailabilitySwicthInKilos;
    /// <summary>
    /// User given object name
    /// </summary>
    private string name = "";
    /// <summary>
    /// The Globally Unique ID for this object
    /// </summary>
    protected Guid guid = Guid.Empty;

      #endregion

      /// <summary>
      /// This control object will control the period amounts for the transport systems given.
      /// After that, the used transport systems are notified when the amount is gone.
      /// Idea is to produce as much as possible, without compromising the performance.
      /// </summary>
      /// <param name="id">The id of this object. If negative, a new unique id is created.</param>
      public LoadAmountControlObject(int id)
      {
          if (id < 0)
              this.id = CUniqueID.Instance.GetID();
          else
          {
              this.id = id;
              CUniqueID.Instance.SetMinID(id);
          }
      }

      #region ISerializable memberit

      /// <summary>
      /// Saves this CProcess to the given serialization info
      /// </summary>
      /// <param name="info"></param>
      /// <param name="context"></param>
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
          base.GetObjectData(info, context);
          info.AddValue("lacVersion", 2);
          info.AddValue("lacID", id);
          info.AddValue("lacAmounts", AllowedAmount);
          info.AddValue("lacPerLength", this.periodLengthInSeconds);
          info.AddValue("lacName", this.name);
          info.AddValue("lacGuid", this.guid);
          info.AddValue("lacControlled", this.ControlledObjects);
          info.AddValue("lacSwitchKilos", this.AmountBetweenAvailabilitySwicthInKilos);
      }

      /// <summary>
      /// Special constructor for deserializing this object
      /// </summary>
      protected LoadAmountControlObject(SerializationInfo info, StreamingContext context)
          : base(info, context)
      {
          int version = info.GetInt32("lacVersion");
          switch (version)
          {
              case 1:
              case 2:
                  AllowedAmount = (DistributionInfoList)info.GetValue("lacAmounts", typeof(DistributionInfoList));
                  this.id = info.GetInt32("lacID");
                  // The period was written as a double and is read back as a 64-bit integer, so
                  // any fractional seconds are dropped.
                  this.periodLengthInSeconds = info.GetInt64("lacPerLength");
                  this.name = info.GetString("lacName");
                  try
                  {
                      // The guid may be missing from the stored data. In that case it stays empty.
                      this.guid = (Guid)info.GetValue("lacGuid", typeof(Guid));
                  }
                  catch
                  {
                      //Not needed to be set. A new GUID is done when the object is reset.
                  }
                  if (version == 2)
                  {
                      this.ControlledObjects = (List<Guid>)info.GetValue("lacControlled", typeof(List<Guid>));
                      this.AmountBetweenAvailabilitySwicthInKilos = info.GetInt32("lacSwitchKilos");
                  }
                  break;
              default:
                  throw new Exception("Not supported version for the load amount control object class!");
          }
      }

      #endregion
      
      /// <summary>
      /// Draws the allowed amount at the start of each period and releases
      /// the controlled objects if there is something to load.
      /// </summary>
    public override void Body()
    {
      while (true)
      {
        // A new amount is drawn from the distribution at the start of every period. A draw of 0 or
        // less leaves the controlled objects stopped for the whole period.
        DistributionInfo di = this.AllowedAmount.GetDistribution(-1);
        this.AllowedAmountLeftInKilos = (long)di.GetNextValue();

        if (AllowedAmountLeftInKilos > 0)
        {
          // StateChanged(false) releases the objects for loading, and StateChanged(true) stops
          // them.
          foreach (IControlledObject o in ControlledObjectsAtRun)
            o.StateChanged(false);
        }

        // The process sleeps for one period in simulated time before the next draw.
        Hold(this.periodLengthInSeconds);
      }
    }
      
      /// <summary>
      /// Adds an object whose loading will be controlled at the period
      /// amount.
      /// Objects are added and removed when the system/traffic manager needs them...
      /// </summary>
      /// <param name="obj"></param>
      /// <returns></returns>
      public bool AddObject(IControlledObject obj)
      {
          ControlledObjectsAtRun.Add(obj);
          // A newly added object immediately gets the current state, so an object added after the
          // amount has run out starts out stopped.
          obj.StateChanged((this.AllowedAmountLeftInKilos <= 0));
          return true;
      }

      /// <summary>
      /// Removes (sets inactive and remove from list) the specified objectif it is in the control list...
      /// </summary>
      /// <param name="obj"></param>
      public void RemoveObject(IControlledObject obj)
      {
        // A removed object is always released first, so it is not left stopped once it is out of
        // this object's control.
        obj.StateChanged(false);
        ControlledObjectsAtRun.Remove(obj);
      }

      /// <summary>
      /// Notifies that amount has been loaded, so decrement the counter
      /// of amount left in this period.
      /// </summary>
      /// <param name="amountInKilos"></param>
      public void AmountLoaded(long amountInKilos)
      {
        // Loads are subtracted in full, even past zero, and every controlled object is told to
        // stop on each load once the amount is used up.
        this.AllowedAmountLeftInKilos -= amountInKilos;
        if (AllowedAmountLeftInKilos <= 0)
        {
          foreach (IControlledObject o in ControlledObjectsAtRun)
            o.StateChanged(true);
        }
      }

      /// <summary>
      /// Reset by removing all controlled objects.
      /// </summary>
      public void reset()
      {
        // Only the list is cleared. The amount left and the guid are kept.
        this.ControlledObjectsAtRun.Clear();
      }

      /// <summary>
      /// id
      /// </summary>
      public int ID
      {
          get { return this.id; }
      }

      /// <summary>
      /// Amount of time in seconds that passes, when the user given amount
      /// is distributed from. By default this is a week, but since it is public user may
      /// adjust it to his/her likings.
      /// </summary>
      public double PeriodLengthInSeconds
      {
        get { return this.periodLengthInSeconds; }
        set
        {
          // A period of zero or less would make Body hold for no time and redraw without end.
          if (value <= 0.0) throw new Exception("Period length for load amount control object must be above 0!");
          this.periodLengthInSeconds = value;
        }
      }

      public string Name
      {
          get { return this.name; }
          set 
          {
              if (!CHelper.Instance.CheckString(value))
                  throw new Exception("The load amount controller name is invalid!");
              this.name = value; 
          }
      }

    /// <summary>
    /// Returns the Globally Unique ID for this object
    /// </summary>
    public Guid GUID
    {
        get { return this.guid; }
    }
  }
}
