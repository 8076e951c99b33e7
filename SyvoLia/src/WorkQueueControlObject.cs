/*
 * Limits how many controlled objects may use a work queue at the same time. AddObject refuses new
 * objects once the held count reaches MaximumCapacity, and RemoveObject or reset frees places. The
 * object is a simulation process whose body cancels itself. Its id, capacity, name and guid are
 * serialized, but the held objects are not.
 */
using System;
using System.Collections;

using SimCore;

namespace SyvoLia.Baseclasses
{
  [Serializable]
  public class WorkQueueControlObject :  CProcess, System.Runtime.Serialization.ISerializable, IControlObject
  {
    public int DBID { get; set; }
    private int id = -1;  // the ID of the work queue control object
    int maximumCapacity = 1; // the number of allowed usages of the control object
    private ArrayList ControlledObjects = new ArrayList();
    /// <summary>
    /// A negative id draws a fresh one from the shared counter. A given id is kept and passed to
    /// SetMinID so the counter takes it into account. The capacity is set through the property, so
    /// zero or less throws.
    /// </summary>
    public WorkQueueControlObject(int id, int maxCapacity) : base(false)
    {
      if (id < 0)
      {
        this.id = CUniqueID.Instance.GetID();
      }
      else
      {
        this.id = id;
        CUniqueID.Instance.SetMinID(id);
      }
      MaximumCapacity = maxCapacity;
    }
#region Serialization/Deserialization
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData (info, context);
      info.AddValue("wqcVersion", 1);
      info.AddValue("wqcID", id);
      info.AddValue("wqcMax", maximumCapacity);
      info.AddValue("wqcName", name);
      info.AddValue("wqcGuid", guid);
    }
    /// <summary>
    /// Only version 1 loads, and any other version throws. A missing guid leaves it empty, and the
    /// held objects start as a new empty list.
    /// </summary>
    protected WorkQueueControlObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :base(info, context)
    {
      int version = info.GetInt32("wqcVersion");
      switch (version)
      {
        case 1:
          maximumCapacity = info.GetInt32("wqcMax");
          id = info.GetInt32("wqcID");
          name = info.GetString("wqcName");
          try
          {
            guid = (Guid)info.GetValue("wqcGuid", typeof(Guid));
          }
          catch 
          {
          }
          break;
        default:
          throw new Exception("Not supported version for the load amount control object class!");
      }
    }
		#endregion
    public override void Body()
    {
      Cancel();
    }
    /// <summary>
    /// Duplicates are not checked, so adding the same object twice takes two places. With capacity
    /// 2 and two objects held, the next call returns false.
    /// </summary>
    public bool AddObject(IControlledObject obj)
    {
      if (ControlledObjects.Count >= maximumCapacity)
        return false;
      ControlledObjects.Add(obj);
      return true;
    }
    public void RemoveObject(IControlledObject obj)
    {
      ControlledObjects.Remove(obj);
    }
    public void reset()
    {
      ControlledObjects.Clear();
    }
    // public properties
    public int ID
    {
      get {return id;}  
    }
    public int MaximumCapacity
    {
      get {return maximumCapacity;}
      set 
      {
        if (value <= 0)
          throw new Exception ("The maximum capacity for the wrok queue control object must be above 0!");
        maximumCapacity = value;
      }
    }
    private string name = "";
    public string Name
    {
      get {return name;}
      set 
      {
        if (!CHelper.Instance.CheckString(value))
          throw new Exception ("The work queue controller name is invalid!");
        name = value;
      }
    }
    protected Guid guid = Guid.Empty;
    public Guid GUID
    {
      get {return guid;} 
    }
  }
}
