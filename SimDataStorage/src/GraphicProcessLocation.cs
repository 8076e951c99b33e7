/*
 * Holds the editor-side settings of a process location: input and output rock amounts, an in/out
 * factor and one output location ID per rock type. The settings are saved and restored through
 * ISerializable under version 1. CreateSimLocation copies them into a new ProcessLocation for the
 * simulation and also keeps that object in SimLocation.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses;

namespace SimDataStorage
{
    /// <summary>
    /// A graphic process location
    /// </summary>
    [Serializable]
    public class GraphicProcessLocation : BaseGraphicLocation, ISerializable
    {
        public RockAmountSettings InputRock = new RockAmountSettings();
        /// <summary>
        /// InOutFactor keeps this above 0 and at most 10. Deserialization writes the field
        /// directly, so a restored value never goes through that check.
        /// </summary>
        double inOutFactor = 1.0;
        public RockAmountSettings OutputRock = new RockAmountSettings();
        public int[] OutputLocationIDs;
        #region Constructors

        public GraphicProcessLocation()
            : base(LocationTypeEnum.ProcessLocation)
        {
            LocationSpecificType = LocationEnum.ProcessLocation;
            Events = true;
            MaximumCapacityKilo = 100000;
            // Gives one output location slot per rock type in OutputRock, with every slot starting
            // at 0.
            OutputLocationIDs = new int[OutputRock.NumberOfRockTypes];
        }

        protected GraphicProcessLocation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            LocationSpecificType = LocationEnum.ProcessLocation;
            int version = info.GetInt32("gplVersion");
            switch (version)
            {
                case 1:
                    // A negative capacity coming from the base data is replaced with the same
                    // default that the parameterless constructor uses.
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    InputRock = (RockAmountSettings) info.GetValue("gplInRock", typeof (RockAmountSettings));
                    OutputRock = (RockAmountSettings) info.GetValue("gplOutRock", typeof (RockAmountSettings));
                    inOutFactor = info.GetDouble("gplFactor");
                    // If the stream lacks the output location key, OutputLocationIDs stays null,
                    // because this constructor never allocates the array.
                    try
                    {
                        OutputLocationIDs = (int[]) info.GetValue("gplOutLoc", typeof (int[]));
                    }
                    catch
                    {
                    }

                    break;
                // Any version other than 1 stops deserialization with an exception.
                default:
                    throw new Exception("Not supported version for graphic process location class!");
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This number selects the branch in the deserialization constructor, so adding keys
            // needs a new version number and a matching case there.
            info.AddValue("gplVersion", 1);
            info.AddValue("gplInRock", InputRock);
            info.AddValue("gplOutRock", OutputRock);
            info.AddValue("gplFactor", inOutFactor);
            info.AddValue("gplOutLoc", OutputLocationIDs);
        }
        #endregion

        public override BaseLocation CreateSimLocation()
        {
            ProcessLocation simLocation = new ProcessLocation();
            SetSimLocationProperties(simLocation);
            // The simulation location receives this same array, so later changes to its elements
            // here also reach it.
            simLocation.OutputLocationIDs = OutputLocationIDs;
            simLocation.MaximumCapacity = MaximumCapacityKilo;
            simLocation.UserPriority = userPriority;
            simLocation.InOutFactor = inOutFactor;
            simLocation.InputRock = InputRock;
            simLocation.OutputRock = OutputRock;

            SimLocation = simLocation;
            return simLocation;
        }

        public override Form GetPropertyWindow(DirtyDelegate dirtyCallback)
        {
            return new PropertyBoxes.PropertyProcessLocation(this, dirtyCallback);
        }

        #region Public overrides
        public override bool Events
        {
            set
            {
                // Forwards to the base only when the value actually changes, so setting the
                // current value again does nothing.
                if (events != value)
                {
                    base.Events = value;
                }
            }
            get { return base.Events; }
        }

        public override SyvoLia.Baseclasses.TransportMethodEnum[] AllowedTransportMethods
        {
            get
            {
                return new TransportMethodEnum[] {TransportMethodEnum.Pass};
            }
        }
        #endregion
        #region Public properties

        public double InOutFactor
        {
            get { return inOutFactor; }
            set
            {
                if (value <= 0 || value > 10)
                    throw new Exception("In out factor must be between 0 and 10!");
                inOutFactor = value;
            }
        }
        #endregion
    }
}
