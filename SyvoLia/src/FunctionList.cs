using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This is a generic list class that maintains a lists of FunctionInfo-objects (only for MineVehicle).
    /// All simulation objects need to know how their working locations must be maintained
    /// and this is where that happens.
    /// </summary>
    [Serializable()]
    public partial class FunctionList : List<FunctionInfo>
    {
        #region construction
        /// <summary>
        /// Constructor method.
        /// </summary>
        public FunctionList() : base() { }
        #endregion construction

        #region methods
        /// <summary>
        /// Method for checking if a function exists with input values.
        /// </summary>
        /// <param name="actType">Activity type the function must perform.</param>
        /// <param name="typeID">Function type id.</param>
        /// <returns>True if it exists otherwise false.</returns>
        public bool CanPerformActivity(ActivityTypeEnum actType, Guid typeID)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // User functions are told apart by TypeID; any other type matches on the activity
                // type alone, whatever typeID is given.
                if (actType == ActivityTypeEnum.User)
                {
                    if ((this[i].FunctionType == actType) && (this[i].TypeID == typeID))
                    {
                        return true;
                    }
                }
                else if (this[i].FunctionType == actType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Method that returns the first function found with input values.
        /// </summary>
        /// <param name="actType">The activity type for the function.</param>
        /// <param name="typeID">Function type id.</param>
        /// <returns>Found function otherwise null.</returns>
        public FunctionInfo GetFunction(ActivityTypeEnum actType, Guid typeID)
        {
            // Returns the first match only; for non-User types, typeID is ignored.
            if (actType != ActivityTypeEnum.User)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].FunctionType == actType)
                    {
                        return this[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if ((this[i].FunctionType == actType) && (this[i].TypeID == typeID))
                    {
                        return this[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Method that returns a list with all functions defined with user defined functionality.
        /// If there exists none than an empty list is returned.
        /// </summary>
        /// <returns>List with functions.</returns>
        public List<FunctionInfo> GetUserDefinedFunctions()
        {
            List<FunctionInfo> list = new List<FunctionInfo>();
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].FunctionType == ActivityTypeEnum.User)
                {
                    list.Add(this[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// Removes at most one entry, the first match, using the same matching rule as GetFunction.
        /// </summary>
        public bool RemoveFunction(ActivityTypeEnum type, Guid typeID)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].FunctionType == type)
                {
                    if (type == ActivityTypeEnum.User)
                    {
                        if (this[i].TypeID == typeID)
                        {
                            this.RemoveAt(i);
                            return true;
                        }
                    }
                    else
                    {
                        this.RemoveAt(i);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Changes the active state of the active face profiles.
        /// </summary>
        /// <param name="list">List with active face profiles.</param>
        public void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            // Every activity time of every function is given the active flag of every face profile
            // in the list.
            for (int i = 0; i < this.Count; i++)
            {
                for (int k = 0; k < this[i].ActivityTimes.Length; k++)
                {
                    for (int j = 0; j < list.Count; j++)
                    {
                        this[i].ActivityTimes[k].SetActiveState(list[j].ID, list[j].Active);
                    }
                }
            }
        }

        /// <summary>
        /// Terminates cached data.
        /// </summary>
        public void Terminate()
        {
            // Lets each function release its timers and cached data.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Terminate();
            }
        }
        #endregion methods
    }
}
