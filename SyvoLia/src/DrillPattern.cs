/*
 * Describes a drill pattern by its number of holes, the hole lengths and an area, under an integer
 * ID. When UseEasyPattern is set, every hole counts as GeneralLength long and the per-hole array
 * is only read as raw data. Otherwise HoleLength holds one length per hole and is kept the same
 * size as Holes by the Holes setter. IDs go through CUniqueID.Instance both on construction and on
 * deserialization.
 */
using System;
using System.Runtime.Serialization;
using SimCore;

namespace SyvoLia.Baseclasses
{
    [Serializable]

    public partial class DrillPattern : ISerializable
    {
       

        public bool UseEasyPattern = true;
        int mID = -1;
        int holes = 1;
        double generalLength = 2;
        /// <summary>
        /// Starts with one entry to match the default of one hole.
        /// </summary>
        double[] HoleLength = new double[1];
        double area = 10;

        /// <summary>
        /// A positive id is kept and passed to SetMinID. Zero or a negative id takes a new one from
        /// GetID instead.
        /// </summary>
        public DrillPattern(int id)
        {
            if (id > 0)
            {
                this.mID = id;
                CUniqueID.Instance.SetMinID(id);

            }
            else
                this.mID = CUniqueID.Instance.GetID();
        }

        #region ISerializable Members
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("dpVersion", 1);
            info.AddValue("dpID", this.mID);
            info.AddValue("dpHoles", this.holes);
            info.AddValue("dpUseEasyPattern", this.UseEasyPattern);
            info.AddValue("dpGeneralLength", this.generalLength);
            info.AddValue("dpArea", this.area);
            info.AddValue("dpHoleLength", this.HoleLength);
        }

        /// <summary>
        /// The stored ID is passed to SetMinID here too, just as in the constructor for an explicit
        /// id.
        /// </summary>
        protected DrillPattern(SerializationInfo info, StreamingContext context)
        {

           
            this.mID = info.GetInt32("dpID");
            CUniqueID.Instance.SetMinID(this.mID);

            this.holes = info.GetInt32("dpHoles");
            this.UseEasyPattern = info.GetBoolean("dpUseEasyPattern");
            this.generalLength = info.GetDouble("dpGeneralLength");
            this.area = info.GetDouble("dpArea");

            this.HoleLength = (double[])info.GetValue("dpHoleLength", typeof(double[]));

        }

        #endregion

        /// <summary>
        /// Allowed only when per-hole lengths are in use, with a hole number from 0 to Holes - 1.
        /// </summary>
        public void SetHoleLength(int holeNr, double length)
        {
            if (UseEasyPattern)
                throw new Exception("Easy drill pattern is used!. Use the GeneralLength attribute instead!");

            if (holeNr < 0 || holeNr >= holes)
                throw new Exception(String.Format("Hole number for drill pattern is out of bounds! It only exists {0} holes!", this.holes));

            this.HoleLength[holeNr] = length;
        }

        /// <summary>
        /// With rawData the per-hole array is read even in easy mode. The index wraps by the hole
        /// count; with 3 holes, hole 4 reads entry 1.
        /// </summary>
        public double GetHoleLength(int holeNr, bool rawData)
        {
            if (UseEasyPattern && !rawData)
                return this.generalLength;
            else
                return this.HoleLength[holeNr%holes];
        }

        /// <summary>
        /// Retrieves the total length of all holes in the pattern
        /// </summary>
        /// <returns></returns>
        public double GetTotalHoleLength()
        {
            // In easy mode the total is the general length times the hole count, so 4 holes of 2
            // give 8.
            if (UseEasyPattern)
                return generalLength * holes;
            else
            {
                double totlength = 0;
                for (int i = 0; i < this.holes; i++)
                {
                    totlength += HoleLength[i];
                }

                return totlength;

            }

        }

        #region PublicProperies

        public int ID { get { return this.mID; } }
        public int Holes 
        { 
            get { return this.holes; } 
            set 
            {
                if (value != this.holes)
                {
                    if (value <= 0)
                        throw new Exception("Number of holes in drill pattern must be above 0!");

                    // Resizing keeps the existing lengths up to the smaller count, and new slots
                    // are zero. Going from 3 holes to 5 keeps the first 3 and adds two zeros;
                    // going from 5 to 2 keeps the first 2.
                    double[] temp_Lengths = new double[value];

                    if (this.holes <= value)
                        Array.Copy(this.HoleLength, 0, temp_Lengths, 0, this.holes);
                    else
                        Array.Copy(this.HoleLength, 0, temp_Lengths, 0, value);


                    this.HoleLength = temp_Lengths;


                    this.holes = value;
                }
            } 
        }
        public double GeneralLength 
        { 
            get { return this.generalLength; }
            set 
            {
                // A value of zero or below throws and leaves the old length in place; Area below
                // applies the same check.
                if (value <= 0)
                    throw new Exception("General hole length for drill pattern must be above 0!");

                this.generalLength = value;
            } 
        }
        public double Area 
        {
            get{return this.area;}
            set 
            {
                if (value <= 0)
                    throw new Exception("The area for a drill pattern must be above 0!");

                this.area = value; 
            }
        }

        #endregion
    }
}
