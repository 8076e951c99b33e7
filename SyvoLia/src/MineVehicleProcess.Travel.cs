/*
 * Moves a vehicle process through the mine layout section by section, and can also just estimate
 * the time and length of a trip. Travel picks a section or route toward the target, then for each
 * section works out a speed from grade, rolling resistance and limits, and applies the traffic
 * rules: locked sections, single-lane meeting rules and lists of vehicles tailing one another. It
 * sends 3D positioning events and calls the travel-time overload, and it can switch to a new
 * destination at a checkpoint. Vehicles share state through section traffic status objects,
 * location waiting lists and TailingMachines, and they wake each other with IdleOL.Order. Smaller
 * helpers place the vehicle in 3D, pick a speed for a grade, move the current location, assign a
 * shift schedule, tear the process down and stop its current activity.
 */
using System;
using System.Collections.Generic;
using SimCore;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses {
    public partial class MineVehicleProcess : CProcess, I3DObject, IResourceUser {

        #region vehicle movement...

        /// <summary>
        /// Returns the summed travel time and summed section length from the current location to
        /// target, or (0, 0) when the vehicle is already there. With calculateOnly set, locks,
        /// substates, statistics and 3D events are skipped, and currentLocation and nextLocation
        /// are put back at the end, but destination stays set to target. When checkpoint is reached
        /// and GetTravelDestination gives a different location, the rest of the route is replaced
        /// and travel goes on to that new destination.
        /// </summary>
        internal TravelResult Travel(BaseLocation target, BaseLocation checkpoint, bool calculateOnly) {
            double length = 0.0;
            // Kept so a calculateOnly run can restore the location, and because a checkpoint
            // reroute searches from the trip's start rather than from the checkpoint.
            BaseLocation startLocation = this.currentLocation;
            BaseLocation startNextLocation = null;
            if (calculateOnly) {
                startNextLocation = this.nextLocation;  // For calculateOnly calls the locations of the unit will be overwritten and we shall
                // remember that to be able to maintain the original value
            }
            length = 0.0;
            TravelResult retVal;
            // Reference comparison: when the vehicle already stands at target, no section is
            // searched and the zero result at the end is returned.
            if (this.currentLocation != target) {

                // Set in both modes and not restored after a calculateOnly run.
                this.destination = target;
                List<BaseLocation> routeList = null;
                int locationIndex = 0;
                List<CProcess> objectsTravellingTowardsLoc = null;
                MineSection currentSection = null;
                // Seeded from the previous trip so that a section lock still held from that trip
                // is released once the vehicle enters a section under a different traffic status.
                MineSection lastSection = this.LastSectionTravelledOn;
                Guid sectionIDThatContainsObject = Guid.Empty;
                double totalTimeSpent = 0.0;
                // Starts equal to the current location so the meeting and port logic runs for the
                // first section. Later it runs again only after the vehicle reaches this meeting
                // spot.
                BaseLocation travelTowards = this.currentLocation;
                BaseLocation fromLocation;
                BaseLocation nextLocation = null;
                BaseLocation previousLocation;
                MineLayout layout = Simulator.Instance.Layout;
                MineSection mineSectionOfTravel;
                // Start of the interval that is added to DieselTime once the trip ends.
                this.TimeCountStarted = Simulator.Instance.CurrentSimulationTime;

                fromLocation = this.currentLocation;
                previousLocation = null;

                #region Get mine section for travel
                // Asks the current location for a section that leads to target. If there is none,
                // or it is not available, the layout is asked to find or create a route.
                mineSectionOfTravel = this.currentLocation.FindSection(target, !calculateOnly, false);
                // Only an initial value: each section overwrites it with the speed for its grade.
                double currentSpeed = this.TheVehicle.MaxSpeed;
                if (mineSectionOfTravel == null || mineSectionOfTravel.Available == false) {
                    mineSectionOfTravel = layout.FindWithCreateRouteBetween(this.currentLocation, target, true);
                    if (mineSectionOfTravel == null) {
                        // No path exists and the vehicle will jump. A WaitAtLockedSection lock it
                        // still holds from the last section would never reach the normal release
                        // inside the loop, so it is freed here and the first queued vehicle is
                        // woken.
                        if (!calculateOnly && lastSection != null && lastSection.MeetingModeForVehicles == MeetingModeEnum.WaitAtLockedSection) {
                            #region Debug verbose
                            if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.Off) && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.SectionLockedActivities) != 0 && Simulator.DebugFilters.ShallDebugVehicle(this)) {
                                Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} releases lock on section {2}. Locked vehicles:{3}", Simulator.Instance.CurrentSimulationTime, this.Name, lastSection.Name, lastSection.TrafficStatusShared.WaitingVehicles.Count);
                            }
                            #endregion
                            lastSection.TrafficStatusShared.CurrentVehicle = null;
                            lastSection.TrafficStatusShared.TimeAtList = 0;
                            if (lastSection.TrafficStatusShared.WaitingVehicles.Count > 0) {
                                // Only the head of the queue is ordered. That vehicle re-checks
                                // CurrentVehicle in its own wait loop and takes the lock.
                                lastSection.TrafficStatusShared.WaitingVehicles[0].IdleOL.Order();
                            }
                        }
                        // The user message is suppressed at simulation time zero. The jump below
                        // happens anyway.
                        if (Simulator.Instance.CurrentSimulationTime != 0.0) {
                            string fromName = null;
                            // Picks a readable name for the start: the original section name for a
                            // development location, and for an HP the last travelled section, its
                            // stored name, or the first section without a route.
                            switch (this.currentLocation.Type) {
                                case BaseLocation.LocationTypeEnum.Development:
                                    fromName = ((DevelopmentLocation)this.currentLocation).ThisSection.OriginalName;
                                    break;
                                case BaseLocation.LocationTypeEnum.HP:
                                    if (LastSectionTravelledOn != null) {
                                        fromName = LastSectionTravelledOn.OriginalName;
                                    } else if (!string.IsNullOrEmpty(LastTravelledSectionName)) {
                                        fromName = LastTravelledSectionName;
                                    } else {
                                        fromName = this.currentLocation.SectionsWithoutRoute[0].Name;
                                    }
                                    break;
                                default:
                                    fromName = this.currentLocation.Name;
                                    break;
                            }
                            string toName = null;
                            // The end name is chosen the same way, except that an HP target with
                            // no section history falls back to the target's own name.
                            switch (target.Type) {
                                case BaseLocation.LocationTypeEnum.Development:
                                    toName = ((DevelopmentLocation)target).ThisSection.OriginalName;
                                    break;
                                case BaseLocation.LocationTypeEnum.HP:
                                    if (LastSectionTravelledOn != null) {
                                        toName = LastSectionTravelledOn.OriginalName;
                                    } else if (!string.IsNullOrEmpty(LastTravelledSectionName)) {
                                        toName = LastTravelledSectionName;
                                    } else {
                                        toName = target.Name;
                                    }
                                    break;
                                default:
                                    toName = target.Name;
                                    break;
                            }
                            Simulator.SendEventToUser(MessageTypeEnum.Normal, String.Format("Vehicle {0} cannot find a path from {1} to {2}. It jumps to destination!", this.Name, fromName, toName));
                        }
                        // The jump: both locations become target and no time or length is added.
                        // previousLocation is set as well, so the 3D placement block after the
                        // loop still puts the vehicle at target.
                        this.currentLocation = target;
                        previousLocation = this.nextLocation = target;
                        if (!calculateOnly) {
                            // Cleared only in real runs, so a calculateOnly call leaves the travel
                            // history alone.
                            LastSectionTravelledOn = null;
                        }
                    }
                }
                #endregion

                #region If section can be found (or if it is in a route) then find or create a route and init all vars.
                // From here the trip runs as a sequence of sections, one per loop iteration.
                if (mineSectionOfTravel != null) {
                    // Set only at a reached meeting spot, from abortTravelPending, so an aborted
                    // trip stops at a meeting spot and not partway through a section.
                    bool abort = false; // used for aborting the travel (if stopped by someone)

                    double distance = 0.0;
                    // Makes sure the initial pair of 3D positioning events is sent at most once
                    // per call.
                    bool eventSlaveSignaled = false;
                    double slaveDoneDistance = 0.0;

                    List<MineSection> lstMineSec = null;

                    // A section with a Route yields an ordered list of locations and matching
                    // section IDs. Both lists are reversed when target is not
                    // ConnectedStations[1], so they run from the current location toward target.
                    if (mineSectionOfTravel.Route != null) {
                        routeList = mineSectionOfTravel.Route.GetLocations();
                        List<Guid> lstIds = mineSectionOfTravel.GetSectionIDsInRoute();
                        if (target.ID != mineSectionOfTravel.ConnectedStations[1]) {
                            routeList.Reverse();
                            lstIds.Reverse();
                        }

                        lstMineSec = new List<MineSection>();
                        // A section ID the layout cannot resolve gives a null entry. The loop then
                        // prints a "no path" message for that leg instead of driving it.
                        for (int i = 0; i < lstIds.Count; i++) {
                            lstMineSec.Add(layout.FindSection(lstIds[i]));
                        }
                    } else {
                        // With no route, the found section is the only leg, and nextLocation falls
                        // back to target.
                        lstMineSec = new List<MineSection>() { mineSectionOfTravel };
                    }
                    if (!calculateOnly) {
                        this.ChangeSubState(VehicleSubStateEnum.MovingLoaded);
                    }

                    // Tracks the light-vehicle disturbance configuration in force. It is stopped
                    // when the next section has a different configuration, and again after the
                    // loop.
                    LightVehicleDisturbanceStatus configurationInUse = null;
                    // j indexes lstMineSec and locationIndex indexes routeList. Both step by one
                    // each iteration, so leg j runs toward routeList[j] and, once the list is used
                    // up, toward target.
                    int j = 0;
                    do {
                        //Update "currentLocation" to the location where this part of the travel starts
                        this.currentLocation = fromLocation;

                        //Find the location where we are going
                        if (routeList != null && locationIndex < routeList.Count) {
                            // Intermediate route stop for this leg. When routeList is null or used
                            // up, the leg heads for target, which also ends the loop.
                            nextLocation = routeList[locationIndex];
                        } else {
                            nextLocation = target;
                        }

                        currentSection = lstMineSec[j];
                        if (!calculateOnly) {
                            // Updated before the section is driven, so the per-section time
                            // statistics further down are charged to this section.
                            LastSectionTravelledOn = currentSection;
                        }
                        #region De; Departure distance done by slave vehicles
                        // Only on the first leg, a master vehicle leaving a development location
                        // has the distance its slave vehicles already covered from that location
                        // removed from this leg. On later legs the deduction is zero.
                        if (j == 0) {
                            if (this.TheVehicle.MasterVehicle == ObjectTypeEnum.Yes && fromLocation.Type == BaseLocation.LocationTypeEnum.Development) {
                                slaveDoneDistance += ((MineLocation)fromLocation).SlaveVehicleDistanceFromLoc;
                            }
                        } else {
                            slaveDoneDistance = 0.0;
                        }
                        #endregion

                        if (currentSection != null) {

                            // Sections that share one TrafficStatusShared form a single locked
                            // zone. The lock taken on an earlier section is released only when the
                            // vehicle moves into a section with a different status object and it
                            // still owns that lock.
                            if (!calculateOnly && lastSection != null && lastSection.MeetingModeForVehicles == MeetingModeEnum.WaitAtLockedSection && currentSection.TrafficStatusShared != lastSection.TrafficStatusShared && lastSection.TrafficStatusShared.CurrentVehicle == this) {
                                #region Debug verbose
                                if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.Off) && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.SectionLockedActivities) != 0 && Simulator.DebugFilters.ShallDebugVehicle(this)) {
                                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} releases lock on section {2}. Locked vehicles:{3}", Simulator.Instance.CurrentSimulationTime, this.Name, lastSection.Name, lastSection.TrafficStatusShared.WaitingVehicles.Count);
                                }
                                #endregion
                                lastSection.TrafficStatusShared.CurrentVehicle = null;
                                lastSection.TrafficStatusShared.TimeAtList = 0;
                                if (lastSection.TrafficStatusShared.WaitingVehicles.Count > 0) {
                                    lastSection.TrafficStatusShared.WaitingVehicles[0].IdleOL.Order();
                                }
                            }

                            // The grade is read in the direction of travel, from fromLocation. A
                            // positive value counts as uphill in GetSpeedAtGrade.
                            double grade = currentSection.GetGrade(fromLocation.ID) * 100; // grade is in %
                            currentSpeed = GetSpeedAtGrade(grade);
                            if (!calculateOnly) {
                                // A change of disturbance configuration between consecutive
                                // sections ends the old one before the new one is registered.
                                if (configurationInUse != null && configurationInUse.TheConfiguration != currentSection.LightVehicleDisturbance) {
                                    configurationInUse.StopToUse();
                                }

                                if (currentSection.LightVehicleDisturbance != null) {
                                    if (LightVehicleDisturbanceStatus.TotalUndoneDisturbanceTime > 0) // change only to disturbance if there realy is any undone disturbance time left, otherwise orginal subsate is kept without change
                                    {
                                        // The substate is WaitAtBusyArea only while
                                        // StartDisturbance runs, then it returns to MovingLoaded,
                                        // so the disturbance time is recorded under the waiting
                                        // substate.
                                        ChangeSubState(VehicleSubStateEnum.WaitAtBusyArea);
                                        LightVehicleDisturbanceStatus.StartDisturbance(this);

                                        //go back to standard substate
                                        ChangeSubState(VehicleSubStateEnum.MovingLoaded);
                                    }
                                    // The section's configuration is registered even when there is
                                    // no undone disturbance time, so configurationInUse always
                                    // reflects the current section.
                                    LightVehicleDisturbanceStatus.StartToUseConfiguration(currentSection.LightVehicleDisturbance);
                                    configurationInUse = LightVehicleDisturbanceStatus.CurrentConfiguration;
                                } else {
                                    configurationInUse = null;
                                }
                            }

                            // if vehicle can travel faster than what the speed limit rule by that section allows? then change speed
                            if (this.TheVehicle.OverrideSpeedLimitForLayout == false) {
                                // Speed is scaled by (1.03 - rolling resistance), then capped by
                                // the section limit. Example: 20 at resistance 0.08 gives 20 ×
                                // 0.95 = 19, which an uphill or flat limit of 15 cuts to 15. A
                                // grade of exactly 0 uses the up-and-flat limit.
                                currentSpeed *= 1.03 - currentSection.RollingResistance;
                                if (grade >= 0.0) {
                                    if (currentSpeed > currentSection.SpeedLimitUpAndFlat) {
                                        currentSpeed = currentSection.SpeedLimitUpAndFlat;
                                    }
                                } else {
                                    if (currentSpeed > currentSection.SpeedLimitDown) {
                                        currentSpeed = currentSection.SpeedLimitDown;
                                    }
                                }
                            }

                            // Published before waiting or driving. Other vehicles compare
                            // currentLocation with nextLocation to tell whether this one has
                            // arrived, as the dead-lock check below does.
                            this.nextLocation = nextLocation;
                            try {
                                // On the first leg of a real run with a 3D engine, one event
                                // positions the vehicle between two locations and a second gives
                                // its stop position along a section. Any exception while building
                                // these is swallowed and travel goes on.
                                if (!eventSlaveSignaled && Simulator.Instance.Does3DEngineExist && !calculateOnly) { // tell the 3D engine that the vehicle start driving to an location and event timed...
                                    eventSlaveSignaled = true;
                                    BaseLocation loc1 = null;
                                    BaseLocation loc2 = null;
                                    double startPos = 0.0;
                                    // With no direct section between the two ends, both event
                                    // locations fall back to target at offset 0.
                                    MineSection section1 = fromLocation.FindSection(nextLocation, false, true);
                                    if (section1 == null) {
                                        loc1 = target;
                                        loc2 = target;
                                        startPos = 0.0;
                                    } else {
                                        startPos = section1.Distance;
                                        loc1 = GetLocationIDfor3DEvent(false, fromLocation, nextLocation);
                                        if (fromLocation is DevelopmentLocation) {
                                            section1 = loc1.FindSection(nextLocation, false, true);
                                            startPos = section1.Distance;
                                        }
                                        loc2 = GetLocationIDfor3DEvent(true, fromLocation, nextLocation);
                                        if (nextLocation is DevelopmentLocation) {
                                            startPos = currentSection.Distance;
                                        }
                                    }
                                    Add3DEvent(SimEvent.SimEventEnum.PositionMine3DObject, 0.0, loc1.ID, loc2.ID);

                                    loc1 = GetLocationIDfor3DEvent(false, this.currentLocation, this.nextLocation);
                                    if (fromLocation is DevelopmentLocation) {
                                        // Leaving a development location, the start offset is the
                                        // length already done in that section, less any slave
                                        // vehicle distance, and never below 0.
                                        startPos = ((DevelopmentLocation)fromLocation).ThisSection.TotalLengthDone;
                                        if (TheVehicle.MasterVehicle == ObjectTypeEnum.Yes && fromLocation.Type == BaseLocation.LocationTypeEnum.Development && ((MineLocation)fromLocation).SlaveVehicleDistanceFromLoc > 0.0) {// do not subtract more lengh than what is done...
                                            startPos -= ((MineLocation)fromLocation).SlaveVehicleDistanceFromLoc;
                                        }
                                    }
                                    if (startPos < 0.0) {
                                        startPos = 0.0;
                                    }

                                    loc2 = GetLocationIDfor3DEvent(true, this.currentLocation, this.nextLocation);
                                    section1 = loc1.FindSection(loc2, false, true);
                                    if (fromLocation is DevelopmentLocation) {
                                        // For a development start, the offset is measured along
                                        // the section toward loc2. Otherwise it is given as the
                                        // section distance minus the offset, measured from loc1.
                                        Add3DEvent(SimEvent.SimEventEnum.StopPositioningMine3DObject, startPos, section1.ID, loc2.ID);
                                    } else {
                                        Add3DEvent(SimEvent.SimEventEnum.StopPositioningMine3DObject, section1.Distance - startPos, loc1.ID, section1.ID);
                                    }
                                }
                            } catch { }

                            //Check if it is allowed to enter the section
                            if (!calculateOnly && currentSection.MeetingModeForVehicles == MeetingModeEnum.WaitAtLockedSection && currentSection.TrafficStatusShared.CurrentVehicle != this) {

                                //wait until the current vehicle "releases" the section
                                while (currentSection.TrafficStatusShared.CurrentVehicle != null && currentSection.TrafficStatusShared.CurrentVehicle != this) {

                                    // Warns when the lock holder works at the same work location
                                    // and has arrived (its currentLocation equals its
                                    // nextLocation), since it may never release the section. The
                                    // warning is skipped when both are master vehicles and the
                                    // activity needs more than one slave vehicle.
                                    if (workLocation != null && workLocation.IsEqual(currentSection.TrafficStatusShared.CurrentVehicle.workLocation) && currentSection.TrafficStatusShared.CurrentVehicle.currentLocation == currentSection.TrafficStatusShared.CurrentVehicle.nextLocation) {
                                        if (this.TheVehicle.MasterVehicle != ObjectTypeEnum.Yes
                                            || currentSection.TrafficStatusShared.CurrentVehicle.TheVehicle.MasterVehicle != ObjectTypeEnum.Yes
                                            || workLocation.Activity.SlaveVehiclesNeeded <= 1) {
                                            Simulator.SendEventToUser(MessageTypeEnum.Normal, String.Format("Veh {0} dead-locks the vehicle {1} while travel. The section {2} only allows one vehicle, and the two vehicles are working on the same location {3}",
                                                currentSection.TrafficStatusShared.CurrentVehicle.Name, this.Name, currentSection.Name, workLocation.Loc.Name));
                                        }
                                    }

                                    // Queues behind the holder and saves the substate.
                                    // DistanceRecorded is reset before the wait state is shown.
                                    currentSection.TrafficStatusShared.WaitingVehicles.Add(this);
                                    VehicleSubStateEnum tempSubState = this.SubState;
                                    TravelDistanceInfo.DistanceRecorded = 0.0;
                                    ChangeSubState(VehicleSubStateEnum.WaitAtBusyArea);

                                    //hold until we are first in line
                                    while (currentSection.TrafficStatusShared.CurrentVehicle != null) {

                                        #region Debug verbose
                                        if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.Off) && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.SectionLockedActivities) != 0 && Simulator.DebugFilters.ShallDebugVehicle(this)) {
                                            Simulator._logger.InfoFormat("Time:{0}; Vehicle {1}. Is locked on section {2}", Simulator.Instance.CurrentSimulationTime, this.Name, currentSection.Name);
                                        }
                                        #endregion
                                        // Blocks this process until another one orders IdleOL.
                                        // That happens when a vehicle releasing this section wakes
                                        // the head of WaitingVehicles. The loop then checks again
                                        // that the section is really free.
                                        IdleOL.Wait(this);
                                    }

                                    // Leaves the queue and takes the lock, recording when it was
                                    // taken in TimeAtList.
                                    ChangeSubState(tempSubState);
                                    currentSection.TrafficStatusShared.WaitingVehicles.Remove(this);
                                    currentSection.TrafficStatusShared.CurrentVehicle = this;
                                    currentSection.TrafficStatusShared.TimeAtList = Simulator.Instance.CurrentSimulationTime;

                                    // Holds 5 time units after taking the lock. The outer loop
                                    // then ends because CurrentVehicle is now this vehicle.
                                    base.Hold(5);
                                }

                                #region Debug verbose
                                if ((Simulator.SimulationDebugLevel != Simulator.SimulationDebugLevelEnum.Off) && (Simulator.SimulationDebugLevel & Simulator.SimulationDebugLevelEnum.SectionLockedActivities) != 0 && Simulator.DebugFilters.ShallDebugVehicle(this)) {
                                    Simulator._logger.InfoFormat("Time:{0}; Vehicle {1} locks section {2}", Simulator.Instance.CurrentSimulationTime, this.Name, currentSection.Name);
                                }
                                #endregion
                                // Also covers a section that was free on arrival: the vehicle
                                // claims it without waiting.
                                currentSection.TrafficStatusShared.CurrentVehicle = this;
                                currentSection.TrafficStatusShared.TimeAtList = Simulator.Instance.CurrentSimulationTime;

                            }

                            //check if we are the first to travel at this section, continue...
                            if (this.currentLocation == travelTowards && !calculateOnly) {

                                // On a single-lane section, vehicles already heading toward this
                                // location through this section are oncoming traffic.
                                if (!currentSection.DoubleLanes) {
                                    //The section is not a double-lane section
                                    //Check if some one is currenly travelling from the opposite direction towards the end-node of this section.
                                    objectsTravellingTowardsLoc = this.currentLocation.GetObjectsTravelTowardsThis(currentSection.ID);

                                    // WaitJust waits MeetingTime once per oncoming vehicle, for
                                    // example 2 vehicles give 2 × MeetingTime. WaitAtA_Location
                                    // waits on the location's list until no oncoming vehicle is
                                    // left, then one MeetingTime. Other modes do not wait.
                                    if (objectsTravellingTowardsLoc != null && objectsTravellingTowardsLoc.Count > 0) {

                                        //Yes, then stop for a while
                                        TravelDistanceInfo.DistanceRecorded = 0.0;
                                        VehicleSubStateEnum tempSubState = this.SubState;

                                        ChangeSubState(VehicleSubStateEnum.WaitAtBusyArea);
                                        StartPeriodicStatisticCounter(PeriodicStatisticTypeEnum.MovingLoadWaitingAtBusyArea);

                                        switch (currentSection.MeetingModeForVehicles) {
                                            case MeetingModeEnum.WaitJust:
                                                base.Hold(GeneralSettings.MeetingTime * objectsTravellingTowardsLoc.Count);
                                                break;

                                            case MeetingModeEnum.WaitAtA_Location:
                                                while (objectsTravellingTowardsLoc != null && objectsTravellingTowardsLoc.Count > 0) {
                                                    this.currentLocation.WaitingVehicles.Add(this);
                                                    IdleOL.Wait(this);
                                                    this.currentLocation.WaitingVehicles.Remove(this);
                                                    // fromLocation is the same object as currentLocation
                                                    // at this point, so the re-check looks at the same
                                                    // location and port.
                                                    objectsTravellingTowardsLoc = fromLocation.GetObjectsTravelTowardsThis(currentSection.ID);
                                                }
                                                base.Hold(GeneralSettings.MeetingTime);
                                                break;

                                            default:
                                                break;
                                        }

                                        StopPeriodicStatisticsCounter(false);

                                        ChangeSubState(tempSubState);
                                    }

                                    // It is time to go towards the next target   
                                    //set "port" to use
                                    if (currentSection.MeetingModeForVehicles == MeetingModeEnum.WaitJust) {
                                        // WaitJust reserves only the next stop, using this section
                                        // as the port.
                                        travelTowards = nextLocation;
                                        sectionIDThatContainsObject = currentSection.ID;
                                    } else {
                                        // Other modes reserve the path up to the next meeting spot
                                        // toward target, and the layout returns the section ID
                                        // through which that spot is entered.
                                        travelTowards = layout.GetNextPossibleMeetingSpot(mineSectionOfTravel, this.currentLocation, target, out sectionIDThatContainsObject);
                                    }
                                    // When the layout gives no port section, the current section
                                    // is used so the reservation below still has a key.
                                    if (sectionIDThatContainsObject == Guid.Empty) {
                                        sectionIDThatContainsObject = currentSection.ID;
                                    }

                                    // Vehicles already heading to the same spot through the same
                                    // port are ahead of this one. Each gets this vehicle in its
                                    // TailingMachines, and NumberOfVehiclesTailing counts them. On
                                    // reaching the spot, this vehicle waits until that count drops
                                    // back to zero.
                                    if (currentSection.MeetingModeForVehicles == MeetingModeEnum.WaitAtA_Location) {

                                        // keep track of vehicle that are waiting on other one...
                                        objectsTravellingTowardsLoc = travelTowards.GetObjectsTravelTowardsThis(sectionIDThatContainsObject);
                                        if (objectsTravellingTowardsLoc != null && objectsTravellingTowardsLoc.Count > 0) {
                                            MineVehicleProcess vp = null;
                                            for (int i = 0; i < objectsTravellingTowardsLoc.Count; i++) {
                                                vp = (MineVehicleProcess)objectsTravellingTowardsLoc[i];
                                                vp.TailingMachines.Add(this);
                                                NumberOfVehiclesTailing++;
                                            }
                                        }
                                    }
                                    objectsTravellingTowardsLoc = null;
                                } else {
                                    // On a double-lane section there is no oncoming check; only
                                    // the next stop is reserved.
                                    travelTowards = nextLocation;
                                    sectionIDThatContainsObject = currentSection.ID;
                                }

                                //Tell our next location which port(section) this mobile unit will arrive at the location.
                                travelTowards.AddObjectTravelTowardsThis(sectionIDThatContainsObject, this);
                            }

                            // The distance actually driven. On the last leg to a non-HP target, a
                            // master vehicle heading for a development location drops the slave
                            // vehicle distance. The departure deduction is then subtracted, and
                            // the result never goes below 0. Example: 100 − 30 − 10 = 60.
                            distance = currentSection.Distance;

                            if (nextLocation.ID == target.ID && target.Type != BaseLocation.LocationTypeEnum.HP) {
                                //last section to tarvel to, menauver for load and empty units
                                if (this.TheVehicle.MasterVehicle == ObjectTypeEnum.Yes && target.Type == BaseLocation.LocationTypeEnum.Development) {
                                    //task done on account of slave machines
                                    distance -= ((MineLocation)target).SlaveVehicleDistanceFromLoc;
                                }
                                if (distance < 0.0) {
                                    distance = 0.0;
                                }
                            }
                            distance -= slaveDoneDistance;
                            if (distance < 0.0) {
                                distance = 0.0;
                            }

                            // Travel time for the leg goes to the MovingLoadTravelTime statistic.
                            // The third argument is true for every leg except the one ending at
                            // target.
                            StartPeriodicStatisticCounter(PeriodicStatisticTypeEnum.MovingLoadTravelTime);
                            if (nextLocation.ID != target.ID) {
                                totalTimeSpent += Travel(currentSpeed, distance, true, calculateOnly, Simulator.Instance.Does3DEngineExist || Simulator.Instance.DoesLoggingExist);
                            } else {
                                totalTimeSpent += Travel(currentSpeed, distance, false, calculateOnly, Simulator.Instance.Does3DEngineExist || Simulator.Instance.DoesLoggingExist);
                            }
                            StopPeriodicStatisticsCounter(false);
                            if (!calculateOnly) {
                                // Remembered so that the next leg can release this section's lock
                                // when the traffic status changes.
                                lastSection = currentSection;
                                if (State == ObjectStateEnum.Work && TheVehicle.CollectSpentTimeStatisticsPerSection) { // if the vehicle is busy or travelling we want to add this time spent to current section
                                    LastSectionTravelledOn.AddSpentTimeStatistics(this.ID, Simulator.Instance.CurrentSimulationTime - lastSpentTimeStatisticsTime);
                                    lastSpentTimeStatisticsTime = Simulator.Instance.CurrentSimulationTime;
                                }
                            }
                            // The returned length sums full section distances, so it can be longer
                            // than the distance driven after the slave deductions.
                            length += currentSection.Distance;

                            if (nextLocation.Type == BaseLocation.LocationTypeEnum.MeetingLocation && !calculateOnly) {
                                ((MeetingLocation)nextLocation).StatisticCurrentVehiclePasses++;
                            }

                            // Arrival at the reserved spot: the reservation is removed so oncoming
                            // vehicles stop counting this one, and vehicles waiting here are
                            // woken.
                            if (nextLocation == travelTowards && !calculateOnly) {

                                //We are making sure that other vehicle travelling towards us from the opposite direction removes "us" from its internal record of the section
                                //that we are "currently" on.
                                travelTowards.RemoveObjectTravelTowardsThis(sectionIDThatContainsObject, this);

                                //when you release the section so can other get in, this shall only be done if the section is not double track
                                if (currentSection.DoubleLanes == false && currentSection.MeetingModeForVehicles == MeetingModeEnum.WaitAtA_Location) {
                                    // Every vehicle waiting at the location is ordered, not only
                                    // the first. Each re-checks oncoming traffic in its own loop.
                                    if (nextLocation.WaitingVehicles.Count > 0) {
                                        for (int i = 0; i < nextLocation.WaitingVehicles.Count; i++) {
                                            nextLocation.WaitingVehicles[i].IdleOL.Order();
                                        }
                                    }
                                }
                                // Followers of this vehicle are detached, their counts lowered and
                                // each one woken, since their leader has now arrived.
                                while (TailingMachines.Count > 0) {
                                    TailingMachines[0].NumberOfVehiclesTailing--;
                                    TailingMachines[0].IdleOL.Order();
                                    TailingMachines.RemoveAt(0);
                                }
                                // Waits until all vehicles this one follows have arrived. While it
                                // holds a WaitAtLockedSection lock on the last section, it does
                                // not block and instead removes itself from the tailing lists of
                                // the vehicles it follows.
                                while (NumberOfVehiclesTailing > 0) {
                                    if (lastSection != null && lastSection.MeetingModeForVehicles == MeetingModeEnum.WaitAtLockedSection && lastSection.TrafficStatusShared.CurrentVehicle == this) {
                                        objectsTravellingTowardsLoc = travelTowards.GetObjectsTravelTowardsThis(sectionIDThatContainsObject);
                                        MineVehicleProcess vp = null;
                                        for (int i = 0; numberOfVehiclesTailing > 0 && i < objectsTravellingTowardsLoc.Count; i++) {
                                            vp = (MineVehicleProcess)objectsTravellingTowardsLoc[i];
                                            if (vp.TailingMachines.Contains(this)) {
                                                NumberOfVehiclesTailing--;
                                                vp.TailingMachines.Remove(this);
                                            }
                                        }
                                    } else {
                                        IdleOL.Wait(this);
                                    }
                                }
                                // A pending abort takes effect only here, at a reached spot, and
                                // it ends the loop after this leg.
                                if (abortTravelPending) {
                                    abortTravelPending = false;
                                    abort = true;
                                }
                            }
                        } else {
                            // A leg with no section is not driven: the message names both ends,
                            // using section names for development locations, and the loop still
                            // advances to nextLocation.
                            string sCurrent = fromLocation.Name;
                            string sTo = nextLocation.Name;
                            if (fromLocation.Type == BaseLocation.LocationTypeEnum.Development) {
                                sCurrent = ((DevelopmentLocation)fromLocation).ThisSection.Name;
                            }
                            if (nextLocation.Type == BaseLocation.LocationTypeEnum.Development) {
                                sTo = ((DevelopmentLocation)nextLocation).ThisSection.Name;
                            }
                            Scheduler.PrintMessage(string.Format("Veh {0} hittar inte vägen mellan {1}(ID:{2}) och {3}(ID:{4})!",
                                  TheVehicle.Name, sCurrent, fromLocation.ID, sTo, nextLocation.ID));
                        }

                        // Marks where the final leg began. The post-travel 3D placement uses it to
                        // put the vehicle on that leg.
                        if (nextLocation == target || abortTravelPending) {
                            previousLocation = fromLocation;
                        }
                        // Between legs currentLocation reads as target. The next leg resets it to
                        // fromLocation, and after a normal finish it is left at target.
                        this.currentLocation = target;
                        fromLocation = nextLocation;
                        #region a bypass in travelling when the destination changes at a checkpoint
                        // At the checkpoint, a destination that differs from the current target
                        // replaces the rest of the trip.
                        if (!(checkpoint == null) && fromLocation == checkpoint) {
                            BaseLocation checkTarget = GetTravelDestination();
                            if (checkTarget != null && checkTarget != target) {
                                //remove the paths below, but get most back...
                                routeList.RemoveRange(locationIndex + 1, routeList.Count - locationIndex - 1);
                                lstMineSec.RemoveRange(j + 1, lstMineSec.Count - j - 1);
                                // Searched from the trip's start location. Any exception while
                                // finding or creating the route leaves locations null.
                                mineSectionOfTravel = startLocation.FindSection(checkTarget, true, true);
                                List<BaseLocation> locations = null;
                                try {

                                    if (mineSectionOfTravel == null) {
                                        mineSectionOfTravel = Simulator.Instance.Layout.FindWithCreateRouteBetween(startLocation, checkTarget, true);
                                    }
                                    locations = mineSectionOfTravel.Route.GetLocations();
                                } catch (Exception) {
                                };

                                if (locations != null) {
                                    List<Guid> lstIds = mineSectionOfTravel.GetSectionIDsInRoute();
                                    // Reversed when the new route starts at the new destination,
                                    // so it runs away from the start.
                                    if (mineSectionOfTravel.StartLoc == checkTarget) {
                                        locations.Reverse();
                                        lstIds.Reverse();
                                    }

                                    // Joins at the last place where the new route passes the
                                    // checkpoint. Example: for [S, X, C, Y] with checkpoint C,
                                    // only Y is appended. If the checkpoint is not on the route,
                                    // the whole route is appended.
                                    int iii = locations.FindLastIndex(l => l.ID == fromLocation.ID);

                                    if (iii < 0) {
                                        routeList.AddRange(locations);
                                    } else if (iii + 1 < locations.Count) {
                                        routeList.AddRange(locations.GetRange(iii + 1, locations.Count - iii - 1));
                                    }

                                    for (int i = (iii < 0) ? 0 : iii + 1; i < lstIds.Count; i++) {
                                        lstMineSec.Add(layout.FindSection(lstIds[i]));
                                    }
                                } else {
                                    // With no route list, the new destination is appended directly
                                    // with the section that was found, as a single leg.
                                    routeList.Add(checkTarget);
                                    lstMineSec.Add(mineSectionOfTravel);
                                }

                                target = checkTarget;
                                // Makes the next leg count as starting at the meeting spot, so the
                                // meeting and reservation logic runs again on the new path.
                                travelTowards = nextLocation;
                            }
                        }
                        #endregion
                        locationIndex++;
                        j++;
                    } while (abort == false && nextLocation != target);

                    // An aborted trip leaves the vehicle where the last leg ended, not at target.
                    if (abort) {
                        this.currentLocation = nextLocation;
                    }

                    if (!calculateOnly) {
                        // Clears the substate and ends any disturbance configuration in real runs
                        // only.
                        this.ChangeSubState(VehicleSubStateEnum.None);
                        if (configurationInUse != null) {
                            configurationInUse.StopToUse();
                        }
                    }
                }
                #endregion

                #region Update post-travel locations to ensure stop in correct location
                // Places the 3D model at the final stop position on the last leg. It is skipped
                // when no previousLocation was recorded.
                if (Simulator.Instance.Does3DEngineExist && !calculateOnly) {
                    BaseLocation newLoc = null;
                    BaseLocation loc = null;
                    double startPos = 0.0;
                    if (previousLocation != null) {
                        mineSectionOfTravel = previousLocation.FindSection(this.nextLocation, false, true);
                        if (mineSectionOfTravel == null) {
                            newLoc = target;
                            loc = target;
                            startPos = 0.0;
                            Add3DEvent(SimEvent.SimEventEnum.PlaceMine3DObject, 0.0, loc.ID, Guid.Empty);
                        } else {
                            startPos = mineSectionOfTravel.Distance;
                            newLoc = GetLocationIDfor3DEvent(false, previousLocation, target);
                            if (previousLocation is DevelopmentLocation) {
                                newLoc.FindSection(this.nextLocation, false, true);
                                startPos = mineSectionOfTravel.Distance;
                            }
                            loc = GetLocationIDfor3DEvent(true, previousLocation, target);
                            if (this.nextLocation is DevelopmentLocation) {
                                startPos = currentSection.Distance;
                            }
                            #region De; Subtract slave priority distance done
                            // A master vehicle stopping at a development location stops short by
                            // the slave vehicle distance, never below offset 0.
                            if (TheVehicle.MasterVehicle == ObjectTypeEnum.Yes && target.Type == BaseLocation.LocationTypeEnum.Development) {
                                startPos -= ((MineLocation)target).SlaveVehicleDistanceFromLoc;
                            }
                            if (startPos < 0.0) {
                                startPos = 0.0;
                            }
                            #endregion
                            mineSectionOfTravel = newLoc.FindSection(loc, false, true);
                            try {
                                if (previousLocation is DevelopmentLocation) {
                                    Add3DEvent(SimEvent.SimEventEnum.StopPositioningMine3DObject, startPos, mineSectionOfTravel.ID, loc.ID);
                                } else {
                                    Add3DEvent(SimEvent.SimEventEnum.StopPositioningMine3DObject, startPos, newLoc.ID, mineSectionOfTravel.ID);
                                }
                            } catch { }
                        }
                    }
                }
                #endregion

                // Adds the simulated time since the trip started to DieselTime, in both modes,
                // then resets the start to -1.
                this.TheVehicle.DieselTime += Simulator.Instance.CurrentSimulationTime - this.TimeCountStarted;
                this.TimeCountStarted = -1.0;
                if (calculateOnly) {
                    // Undoes the location changes made while estimating, so the vehicle's real
                    // position is unchanged.
                    this.currentLocation = startLocation;
                    this.nextLocation = startNextLocation;
                }
                retVal = new TravelResult(totalTimeSpent, length);
                return retVal;
            }
            retVal = new TravelResult(0.0, 0.0);
            return retVal;
        }

        /// <summary>
        /// With a 3D engine, shows the vehicle at loc. For a development location it is positioned
        /// TotalLengthDone (never below 0) into the section, measured from StartLoc when
        /// ConnectedStations[0] is the section's start development location and from EndLoc
        /// otherwise. Any other location gets a plain placement event.
        /// </summary>
        public void Add3DEventForVehicleAtLocation(BaseLocation loc) {
            if (Simulator.Instance.Does3DEngineExist) { // tell the 3D engine where the vehicle is
                if (loc.Type == BaseLocation.LocationTypeEnum.Development) {
                    DevelopmentSectionData sect = ((DevelopmentLocation)loc).ThisSection;
                    BaseLocation locStart = null;
                    if (sect.ConnectedStations[0] == sect.StartDevelopmentLoc.ID) {
                        locStart = sect.StartLoc;
                    } else {
                        locStart = sect.EndLoc;
                    }
                    double distStart = sect.TotalLengthDone;
                    if (distStart < 0.0) {
                        distStart = 0.0;
                    }
                    Add3DEvent(SimEvent.SimEventEnum.StopPositioningMine3DObject, distStart, locStart.ID, sect.ID);
                } else {
                    Add3DEvent(SimEvent.SimEventEnum.PlaceMine3DObject, 0.0, loc.ID, Guid.Empty);
                }

            }
        }

        /// <summary>
        /// Only a strictly positive grade uses SpeedUp. A grade of 0 or below uses
        /// SpeedFlatAndDown. Travel passes the grade in percent.
        /// </summary>
        public virtual double GetSpeedAtGrade(double grade) {
            if (grade > 0.0) {
                return TheVehicle.SpeedUp;
            }

            return TheVehicle.SpeedFlatAndDown;
        }
        #endregion

        #region Location processing

        /// <summary>
        /// Moves the vehicle to newLoc. nextLocation is replaced only when it has the same ID, so
        /// it then refers to the newLoc instance while its target stays the same.
        /// </summary>
        public void Transfer(BaseLocation newLoc) {
            if (nextLocation.ID == newLoc.ID) // to make sure we are not are going to travel backwards along our path, for example 
                nextLocation = newLoc;
            currentLocation = newLoc;
        }

        #endregion
        #region DE; shift things
        /// <summary>
        /// Replaces any previous schedule with a new Shift built from the three values.
        /// </summary>
        public void AssignShiftSchedule(int shiftUtilization, double hoursPerShift, int shiftPerWeek) {
            SyvoLia.Baseclasses.Shift sch = new Shift(shiftUtilization, hoursPerShift, shiftPerWeek);
            ShiftSchedule = sch;
        }
        #endregion



        #region Process handling...
        /// <summary>
        /// Ends the vehicle's own processes and clears its IdleOL and WaitOL queues and LockList
        /// first. It then terminates the availability, preventive maintenance and MTBF helpers, and
        /// finally the base process.
        /// </summary>
        public override void terminate() {
            TerminateMyProcesses();

            if (IdleOL != null) { IdleOL.Clear(); }
            if (WaitOL != null) { WaitOL.Clear(); }
            LockList.Clear();


            if (TimePerformanceProcess != null) { TimePerformanceProcess.terminate(); }
            if (AdvancedGeneralAvailabilityProcess != null) { AdvancedGeneralAvailabilityProcess.terminate(); }

            if (PMProcess != null) { PMProcess.Terminate(); }
            if (MTBF != null) { MTBF.terminate(); }

            base.terminate();
        }
        #endregion


        /// <summary>
        /// During activity switch time only the precheck wait at the work location is ended.
        /// Otherwise a stop happens when it is forced, or when CanActivityStop holds and
        /// preparation is ongoing, the last activity allows interruption and the vehicle can work
        /// independently, or the vehicle is in a non-empty location wait list and holds no vehicle
        /// locks. In all other cases only a waiting loader is released.
        /// </summary>
        public virtual void StopActivity(bool releaseLocationLock, StopActivityMethodEnum stopType) {
            if (this.State == ObjectStateEnum.ActivitySwitchTime) {
                this.WorkLocation.Loc.EndWaitForPrecheckActivity(this);
            } else if (stopType == StopActivityMethodEnum.ForceStop || stopType == StopActivityMethodEnum.ForceAndFindNewWork || CanActivityStop() && (PreparationState == PreparationStateEnum.Ongoing || ((LastActivityDone != null && LastActivityDone.ActivityStatus.TheActivity.AllowInteruption && (CanWorkIndependent(this.WorkLocation.Loc))) || (this.WorkLocation.Loc.WaitList.Current > 0 && this.WorkLocation.Loc.WaitListContains(this) && !VehicleLocks.HasLocks)))) {
                #region let now the unit stop with the current activity...
                if (stopType == StopActivityMethodEnum.ForceAndFindNewWork) {
                    // ForceAndFindNewWork also makes the vehicle drop its work location.
                    ForgetWorkLocation = true;
                }

                // Stored for use by the location calls below and by other code that reads
                // ReleaseLocationLock.
                ReleaseLocationLock = releaseLocationLock;
                // During preparation the process is woken at once. The location's activity is
                // stopped, with true as the last argument, only when it is this vehicle's last
                // activity.
                if (PreparationState == PreparationStateEnum.Ongoing) { // not done planned or unplanned
                    base.ReActivate();
                    if (lastActivityDone != null && workLocation.Loc.CurrentActivityStatus == this.LastActivityDone.ActivityStatus) {
                        workLocation.Loc.StopActivity(ReleaseLocationLock, ID, true);
                    }
                } else if (IsWorkingAutonomous == false || CanWorkAutonomous == false || IsBroken == true) {
                    if (DoActivitySwitchTime == true) {
                        base.ReActivate();
                    } else {
                        //The current activity is stopped
                        if (lastActivityDone != null && workLocation.Loc.CurrentActivityStatus == LastActivityDone.ActivityStatus) {
                            // The location activity is stopped only while the vehicle holds no
                            // vehicle locks.
                            if (VehicleLocks == null || !VehicleLocks.HasLocks) {
                                workLocation.Loc.StopActivity(ReleaseLocationLock, ID, false);

                                //used when vehilce are not in the same location
                                if (PreparationState == PreparationStateEnum.UndoneAndPlanned && workLocation.Activity.TheActivity.Type != ActivityTypeEnum.LightVehicleDisturbance && IsTravelling) {
                                    WorkAbortedDuringTravel = true;
                                }
                            }
                        }

                        //anyway order the vehicle from the location wait que
                        workLocation.Loc.OrderVehicleFromWaitList(this);
                    }
                }
                #endregion
            } else {
                // A busy loader waiting at its destination, and not in the location wait list, is
                // released from that wait instead.
                if (state == ObjectStateEnum.Busy && subState == VehicleSubStateEnum.WaitAtDestination && !workLocation.Loc.WaitList.Contains(this) && TheVehicle.Type == MineVehicle.VehicleTypeEnum.Loader) {
                    //current status is that the loader is waiting at the destination
                    ((LoaderVehicleProcess)this).StopWaitingAtDestination(null);
                }
            }
        }
    }
}
