using System.Collections;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses {
  public partial class WorkList {
    /// <summary>
    /// The old form: work for the vehicle at this location only; null when there is none.
    /// </summary>
    public WorkLocationInfo Look4Work(MineVehicleProcess veh, MineLocation loc) {
      return Look4Work(veh, new WorkLocationInfo(loc));
    }

    /// <summary>
    /// The vehicles of the master type that work at the location on an activity of the type; null when none.
    /// </summary>
    public List<MineVehicle> GetVehicleListWorkAtLocation(MineLocation loc, ActivityTypeEnum actType, ObjectTypeEnum master) {
      List<MineVehicle> theList = new List<MineVehicle>();
      foreach (MineVehicleProcess veh in Simulator.Instance.Vehicles) {
        if (WorksAt(veh, loc, actType, master)) {
          theList.Add(veh.TheVehicle);
        }
      }
      return theList.Count == 0 ? null : theList;
    }

    /// <summary>
    /// How many vehicles of the master type work at the location on an activity of the type, notThis not counted.
    /// </summary>
    public int GetVehiclesWorkAtLocation(MineLocation loc, ActivityTypeEnum actType, ObjectTypeEnum master, MineVehicle notThis) {
      List<MineVehicle> theList = GetVehicleListWorkAtLocation(loc, actType, master);
      return theList == null ? 0 : theList.Count - (theList.Contains(notThis) ? 1 : 0);
    }

    /// <summary>
    /// The locations where more than one vehicle of the master type works on an activity of the type; null when none.
    /// </summary>
    public ArrayList GetLocationsWhereMoreThan1VehicleWork(ActivityTypeEnum actType, ObjectTypeEnum master) {
      ArrayList locations = new ArrayList();
      foreach (MineVehicleProcess veh in Simulator.Instance.Vehicles) {
        if (veh.WorkLocation != null && !locations.Contains(veh.WorkLocation.Loc) && WorksAt(veh, veh.WorkLocation.Loc, actType, master)) {
          List<MineVehicle> theList = GetVehicleListWorkAtLocation(veh.WorkLocation.Loc, actType, master);
          if (theList.Count > 1) {
            locations.Add(veh.WorkLocation.Loc);
          }
        }
      }
      return locations.Count == 0 ? null : locations;
    }

    private bool WorksAt(MineVehicleProcess veh, MineLocation loc, ActivityTypeEnum actType, ObjectTypeEnum master) {
      return veh.IsCurrentlyWorking && veh.TheVehicle.MasterVehicle == master && veh.WorkLocation != null &&
        veh.WorkLocation.Loc == loc && veh.WorkLocation.Activity != null && veh.WorkLocation.Activity.TheActivity.Type == actType;
    }
  }
}
