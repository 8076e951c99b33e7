/*
 * Wraps a simulation multi-functional vehicle for the editor. The constructor creates the
 * MultiFunctionalVehicle and gives it a GraphicFunctionList, and the Functions property reads and
 * writes that list on the simulation object instead of keeping its own copy. Property panels are
 * built on demand, and the one built last is the one Verify and SaveData use. Face-profile changes
 * go to the base vehicle first and then to the function list. UpdateFromOtherVehicle makes the
 * function list match another vehicle and, if anything changed, rebuilds the allowed activities
 * from the remaining function types.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SimBasics;
using SimCore;
using SyvoLia.Baseclasses;
using SimDataStorage.PropertyBoxes;
using Cloner = SyvoLia.Baseclasses.Cloner;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicMultiFunctionalVehicle : GraphicVehicle
    {
        /// <summary>
        /// After a panel is built, at most one of pbAll and pbSmall is non-null, because each
        /// GetPropertyBox method clears the other field.
        /// </summary>
        private PropertyAllMultiFunctionalVehicle pbAll;
        private PropertySmallMultiFunctionalVehicle pbSmall;

        public GraphicMultiFunctionalVehicle(string name, Guid id)
        {
            // The Functions getter casts the list back to GraphicFunctionList, so the simulation
            // vehicle must receive one here before that property is used.
            m_SimVehicle = new MultiFunctionalVehicle(false, id);
            ((CVehicleBase)m_SimVehicle).Name = name;
            Type = MineVehicle.VehicleTypeEnum.MultiFunctional;
            ((MultiFunctionalVehicle)m_SimVehicle).Functions = new GraphicFunctionList();
        }

        protected GraphicMultiFunctionalVehicle(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Reads the key written by GetObjectData; the panel fields stay null until a panel is
            // requested again.
            Functions = (GraphicFunctionList)info.GetValue("gmfFunctions", typeof(GraphicFunctionList));
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gmfFunctions", Functions);
        }

        public override Control GetPropertyBoxAll(DirtyDelegate setDirty, ToolTip toolTip)
        {
            pbAll = new PropertyAllMultiFunctionalVehicle(this, setDirty, toolTip, NameChange);
            SetDirty = setDirty;
            // Clearing the small panel makes Verify and SaveData work against the big panel from
            // now on.
            pbSmall = null;
            return pbAll;
        }

        public override PropertyBox GetPropertyBoxSmall(DirtyDelegate setDirty, ShowPMPropertiesDelegate pmCallback, ToolTip toolTip, LicenseEnum license)
        {
            pbSmall = new PropertySmallMultiFunctionalVehicle(this, license, setDirty, toolTip, pmCallback);
            SetDirty = setDirty;
            pbAll = null;
            return pbSmall;
        }

        /// <summary>
        /// BigPropertyBox needs GetPropertyBoxAll to have been called after the last
        /// GetPropertyBoxSmall, and SmallPropertyBox needs the reverse, since the other panel field
        /// is null.
        /// </summary>
        public override bool Verify(VerifyTypeEnum type, out string Error)
        {
            Error = "";
            string tmpError;

            switch (type)
            {
                case VerifyTypeEnum.BigPropertyBox:
                    if (!pbAll.Verify(out tmpError)) Error += tmpError;
                    break;
                case VerifyTypeEnum.SmallPropertyBox:
                    // The small panel's result and message are returned as they are, without the
                    // empty-string check below.
                    return pbSmall.Verify(out Error);
                // General checks nothing here and always passes with an empty error.
                case VerifyTypeEnum.General:
                default:
                    break;
            }

            if (Error != "") return false;
            return true;
        }

        public override void SaveData()
        {
            // The big panel wins if both were somehow set; with neither, nothing is saved.
            if (pbAll != null)
                pbAll.SaveData(this);
            else if (pbSmall != null)
            {
                string tmp = "";
                // The small panel's message is discarded.
                pbSmall.SaveData(out tmp);
            }
        }

        public override void ChangeFaceProfiles(object faceObj, bool add)
        {
            base.ChangeFaceProfiles(faceObj, add);

            Functions.ChangeFaceProfiles(faceObj, add);
        }

        public override void ChangeActiveFaceProfiles(GraphicFaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);

            Functions.ChangeActiveFaceProfiles(list);
        }

        public override void FaceProfileListChange(GraphicFaceProfileList list, bool updateActive)
        {
            // The functions are updated before the base, whichever branch runs.
            Functions.FaceProfileListChange(list);

            // Without updateActive, only active states are refreshed, through this class's
            // ChangeActiveFaceProfiles, which also updates the functions a second time.
            if (updateActive)
                base.FaceProfileListChange(list, updateActive);
            else
                ChangeActiveFaceProfiles(list);
        }

        /// <summary>
        /// Three passes: drop functions the other vehicle lacks, add clones of those it has that
        /// this one lacks, then copy sub-function settings. A function is identified by
        /// FunctionType plus TypeID.
        /// </summary>
        internal override void UpdateFromOtherVehicle(GraphicVehicle veh)
        {
            base.UpdateFromOtherVehicle(veh);

            int i;
            GraphicMultiFunctionalVehicle gmfVeh = (GraphicMultiFunctionalVehicle)veh;
            bool changed = false;

            for (i = 0; i < Functions.Count; i++)
            {
                if (gmfVeh.Functions.GetFunction(((FunctionInfo)Functions[i]).FunctionType,
                    ((FunctionInfo)Functions[i]).TypeID) == null)
                {
                    changed = true;
                    // The post-decrement re-checks the slot an element just shifted into. For
                    // [A,B,C] against [A,C], B is removed at i=1, i drops to 0, then becomes 1 and
                    // tests C.
                    Functions.RemoveAt(i--);
                }
            }

            FunctionInfo fi = null;
            for (i = 0; i < gmfVeh.Functions.Count; i++)
            {
                fi = Functions.GetFunction(((FunctionInfo)gmfVeh.Functions[i]).FunctionType,
                    ((FunctionInfo)gmfVeh.Functions[i]).TypeID);
                // Missing functions are added as clones, not shared references. An existing
                // Bolting entry of a non-bolting class is replaced by a clone without setting
                // changed, because the set of types stays the same.
                if (fi == null)
                {
                    Functions.Add((FunctionInfo)Cloner.Clone((FunctionInfo)gmfVeh.Functions[i]));
                    changed = true;
                }
                else if (fi.FunctionType == ActivityTypeEnum.Bolting && !(fi is FunctionInfoBolting))
                    Functions[Functions.IndexOf(fi)] = (FunctionInfo)Cloner.Clone((FunctionInfo)gmfVeh.Functions[i]);
            }

            for (i = 0; i < gmfVeh.Functions.Count; i++)
            {
                // This relies on the previous loop having ensured a match for every function of
                // the other vehicle.
                fi = Functions.GetFunction(((FunctionInfo)gmfVeh.Functions[i]).FunctionType, ((FunctionInfo)gmfVeh.Functions[i]).TypeID);
                if (fi.SubFunctions != ((FunctionInfo)gmfVeh.Functions[i]).SubFunctions)
                {
                    fi.SubFunctions = ((FunctionInfo)gmfVeh.Functions[i]).SubFunctions;
                    changed = true;
                }
            }

            if (changed)
            {
                // A type appears once per function that has it, so two functions of the same type
                // with different TypeIDs add it twice.
                ArrayList acts = new ArrayList();
                for (i = 0; i < Functions.Count; i++)
                {
                    acts.Add(((FunctionInfo)Functions[i]).FunctionType);
                }
                ((MultiFunctionalVehicle)m_SimVehicle).SetAllowedActivities(acts);
            }
        }

        /// <summary>
        /// Only the first function whose type matches the activity is considered. Its sub-function
        /// must fit the section: MIXED fits any, DEVELOPMENT needs a development section and
        /// PRODUCTION a production section. The area, the allowed activities and the possible
        /// activities must then also admit it. For example, a DEVELOPMENT function asked about a
        /// production section returns false.
        /// </summary>
        public override bool CanVehiclePerformActivityAtSection(int area, IActivity act, ObjectTypeEnum master,
            int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
        {
            // This vehicle never sets a step limit, so the out value is 0 in every case.
            maxAllowedStep = 0;
            if (Functions != null)
            {
                int i = 0;
                for (; i < Functions.Count && Functions[i].FunctionType != act.Type; i++)
                    ;
                if (i < Functions.Count)
                {
                    if (Functions[i].SubFunctions == FunctionInfo.SubTypeEnum.MIXED ||
                        (Functions[i].SubFunctions == FunctionInfo.SubTypeEnum.DEVELOPMENT &&
                        master == ObjectTypeEnum.DEVELOPMENT_SECTION) ||
                        (Functions[i].SubFunctions == FunctionInfo.SubTypeEnum.PRODUCTION &&
                        master == ObjectTypeEnum.PRODUCTION_SECTION))
                    {
                        if (!CanWorkInArea(area))
                            return false;
                        // A null AllowedActivities list places no restriction.
                        if (AllowedActivities != null && !AllowedActivities.Contains(act.Type))
                            return false;
                        int j = 0;
                        for (; j < PossibleActivities.Length && PossibleActivities[j] != act.Type; j++)
                            ;
                        if (j < PossibleActivities.Length)
                            return true;
                    }
                }
            }
            return false;
        }

        public override void UpdateFaceProfileInfo(int faceID, Guid faceGuid, bool updateGuid)
        {
            base.UpdateFaceProfileInfo(faceID, faceGuid, updateGuid);

            // Every entry must implement IGraphicFunctionInfo, or the cast throws.
            if (Functions != null)
                for (int index = 0; index < Functions.Count; index++)
                    ((IGraphicFunctionInfo)Functions[index]).UpdateFaceProfileInfo(faceID, faceGuid, updateGuid);
        }

        public void SetAllowedActivities(ArrayList actList)
        {
            ((MultiFunctionalVehicle)m_SimVehicle).SetAllowedActivities(actList);
        }

        /// <summary>
        /// Handed to the big panel so that a rename made there updates this vehicle's Name.
        /// </summary>
        void NameChange(GraphicVehicle veh, string newName)
        {
            Name = newName;
        }

        public GraphicFunctionList Functions
        {
            get { return (GraphicFunctionList)((MultiFunctionalVehicle)SimVehicle).Functions; }
            // A null value is ignored and the existing list is kept.
            set { if (value != null) ((MultiFunctionalVehicle)SimVehicle).Functions = value; }
        }

        public override SyvoLia.Baseclasses.DistributionInfo.DistributionEnum ActivityTimeType
        {
            get { return base.ActivityTimeType; }
            set
            {
                base.ActivityTimeType = value;
                // Each function's per-face activity-time slots get the same distribution type as
                // the vehicle.
                for (int i = 0; i < Functions.Count; i++)
                    for (int j = 0; j < ((FunctionInfo)Functions[i]).ActivityTimes.Length; j++)
                    {
                        // Empty slots get a new list first, so that every slot carries the type
                        // afterwards.
                        if (((FunctionInfo)Functions[i]).ActivityTimes[j] == null)
                            ((FunctionInfo)Functions[i]).ActivityTimes[j] = new DistributionInfoList(true);
                        // Set for all distributions: Use existing method to avoid double statements.
                        if (((FunctionInfo)Functions[i]).ActivityTimes[j] != null)
                            ((FunctionInfo)Functions[i]).ActivityTimes[j].SetDistributionType(value);
                    }
            }
        }
    }
}
