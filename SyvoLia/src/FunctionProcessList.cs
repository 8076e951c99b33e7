using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Provides a stronly typed list of FunctionInfoProcess.
    /// </summary>
    public class FunctionProcessList : List<FunctionInfoProcess>
    {

        #region Constructor(s)

        /// <summary>
        /// The constructor for FunctionProcessList
        /// </summary>
        /// <param name="fl">A generic reference to a FunctionList used to populate this list</param>
        public FunctionProcessList(FunctionList fl)
        {
            
            //For each FunctionInfo in the list passed, add it's typed object counterpart to the internal list.
            for (int i = 0; i < fl.Count; i++)
            {
                // Items are created in the same order as the passed FunctionList, so index i here
                // matches index i there. Each new process wraps the FunctionInfo passed in, so
                // TheFunction can be used to compare types later.
                switch (fl[i].FunctionType)
                {
                    case ActivityTypeEnum.Bolting: this.Add(new FunctionInfoBoltingProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.FaceBolting: this.Add(new FunctionInfoFaceBoltingProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.FaceMeshing: this.Add(new FunctionInfoFaceMeshingProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.Cablebolting: this.Add(new FunctionInfoCableBoltingProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.Drilling: this.Add(new FunctionInfoDrillingProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.LoadingBlast: this.Add(new FunctionInfoChargingProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.Scaling: this.Add(new FunctionInfoScalingProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.FaceScaling: this.Add(new FunctionInfoFaceScalingProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.Shotcreting: this.Add(new FunctionInfoShotcreteProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.Other: this.Add(new FunctionInfoOtherProcess(fl[i]));
                        break;
                    case ActivityTypeEnum.User: this.Add(new FunctionInfoOtherProcess(fl[i]));
                        break; //FunctionInfoOtherProcess so that UserDefined activities can be modified rather than only overwritten
                    // Any activity type without its own case, including ones added to the enum
                    // later, gets the base FunctionInfoProcess and no type specific behaviour.
                    default: this.Add(new FunctionInfoProcess(fl[i]));
                        break;
                }
            }

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Used to determine if a function is in the list.  If the type is user defined (ActivityTypes.UserDefined), it will also
        /// compare the TypeID to the function passed.
        /// </summary>
        /// <param name="actType">The type of function to check (required)</param>
        /// <param name="typeID">The TypeID of the function to check (optional)</param>
        /// <returns>True if the function is in the list otherwise false</returns>
        public bool CanPerformActivity(ActivityTypeEnum actType, Guid typeID)
        {

            //Cycle through the list
            for (int i = 0; i < this.Count; i++)
            {

                //If the activity type is user defined, we have to look at the typeID as well
                if (actType == ActivityTypeEnum.User)
                {

                    //If the type and the typeid match, return true
                    if (this[i].TheFunction.FunctionType == actType
                        && this[i].TheFunction.TypeID == typeID)
                    {
                        // For user defined types both the type and the TypeID must match. A
                        // Guid.Empty typeID therefore matches only a function whose TypeID is also
                        // Guid.Empty.
                        return true;
                    }

                }
                else
                {

                    //If the types match, return true
                    if (this[i].TheFunction.FunctionType == actType)
                    {
                        // For all other types typeID is ignored and the first function of that
                        // type counts.
                        return true;
                    }

                }

            }

            //If we get here, it is not in the list, so return false.
            return false;
        }

        /// <summary>
        /// A method to return a reference to a function in the list.  If the type is user defined (ActivityTypes.UserDefined), it will also
        /// compare the TypeID to the function passed.
        /// </summary>
        /// <param name="actType">The type of the function requested (required)</param>
        /// <param name="typeID">THe typeID of the function requested (optional)</param>
        /// <returns>The reference to the requested FunctionInfo otherwise null if not in the list</returns>
        public FunctionInfoProcess GetFunction(ActivityTypeEnum actType, Guid typeID)
        {

            //Cycle through the list
            if (actType != ActivityTypeEnum.User)
            {
                // Only the first function of the type is returned, so a second function of the
                // same type can never be reached through this method.
                for (int i = 0; i < this.Count; i++)
                {
                    //If the types match return the function
                    if (this[i].TheFunction.FunctionType == actType)
                    {
                        return this[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.Count; i++)
                {
                    //If both the type and typeID are the same, return the function
                    if (this[i].TheFunction.FunctionType == actType && this[i].TheFunction.TypeID == typeID)
                    {
                        return this[i];
                    }
                }
            }

            //If we get here, it is not in the list, so return null
            return null;

        }

        /// <summary>
        /// Returns a new list holding the same process objects, so adding to or removing from it
        /// leaves this list unchanged. If there are no user defined functions it is empty, never
        /// null.
        /// </summary>
        public List<FunctionInfoProcess> GetUserDefinedFunctions()
        {
            List<FunctionInfoProcess> userDefined = new List<FunctionInfoProcess>();

            //Cycle through the list
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].TheFunction.FunctionType == ActivityTypeEnum.User)
                {
                    userDefined.Add(this[i]);
                }
            }

            return userDefined;

        }

        /// <summary>
        /// Used to remove a function from the list which matches the activity type provided.  If type is user defined (ActivityTypes.UserDefined), the
        /// TypeID is also used to ensure the correct user defined type is removed.
        /// </summary>
        /// <param name="type">The activity type to remove from the list</param>
        /// <param name="typeID">THe typeID to remove from the list if type is user defind, otherwise Guid.Empty</param>
        /// <returns>True if removed from the list otherwise false.</returns>
        public bool RemoveFunction(ActivityTypeEnum type, Guid typeID)
        {
            //Cycle through the list, looking for a function with a matching
            for (int i = 0; i < this.Count; i++)
            {
                //If the type match, look for user defined type, if not remove the function
                if (this[i].TheFunction.FunctionType == type)
                {
                    //If its user defined, check th typeID
                    if (type == ActivityTypeEnum.User)
                    {
                        //if the type id match, remove it & return true
                        if (this[i].TheFunction.TypeID == typeID)
                        {
                            // Returning straight after RemoveAt means the index shift never skips
                            // an item. Only the first match is removed, so any duplicates of the
                            // same type or TypeID stay in the list.
                            this.RemoveAt(i);
                            return true;
                        }
                    }
                    else
                    {
                        // For types other than user defined the typeID argument is ignored and the
                        // first function of that type is removed.
                        this.RemoveAt(i);
                        return true;
                    }

                }

            }

            //If we get here, it doesn't exist, so return false;
            return false;

        }
        
        /// <summary>
        /// Every profile in the list is applied to every activity time of every function. The work
        /// grows as functions × times × profiles, and an empty list changes nothing. If a GUID
        /// appears twice, the later entry wins.
        /// </summary>
        public void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            for (int i = 0; i < this.Count; i++)
            {
                for (int j = 0; j < this[i].TheFunction.ActivityTimes.Length; j++)
                {
                    for (int k = 0; k < list.Count; k++)
                    {
                        this[i].TheFunction.ActivityTimes[j].SetActiveState(list[k].ID, list[k].Active);
                    }
                }
            }
        }

        /// <summary>
        /// Functions stay in the list after this call. If one Terminate throws, the functions after
        /// it are not terminated.
        /// </summary>
        public void Terminate()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Terminate();
            }
        }
       
        #endregion
    }
}
