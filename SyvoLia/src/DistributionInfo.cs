/*
 * Holds a distribution type with its parameter array, draws samples from it and persists it. Every
 * instance draws from one static SimCore.CDistribution stream, so each draw and each reset affect
 * all instances alike. The type constructor decides how many parameters each type has, and the
 * DistributionType setter reuses it to resize and zero ValueList on a type change. For LogNormal,
 * the stored mean and spread become log-space values cached in logNormalValues, which are filled
 * on the first draw, after deserialization and after Clone. .NET serialization wraps the binary
 * form written by Serialize in one byte array, and Clone round-trips through that same binary
 * form.
 */
using System;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public partial class DistributionInfo : ISerializable, IOwnedDataSerializableAndRecreatable
    {
        /// <summary>
        /// The numeric values are written by Serialize, so existing members must keep their
        /// numbers. UserDefined draws from a plug-in's distribution (UserDefinedDistributionID);
        /// Unknown is no type.
        /// </summary>
        public enum DistributionEnum { Triangular = 0, LogNormal = 1, Normal = 2, Exponential = 3, Uniform = 4, Constant = 5, UserDefined, Unknown };
        /// <summary>
        /// Parameters by position, sized by the type constructor: one value for Constant and
        /// Exponential, two for Normal, LogNormal and Uniform, three for Triangular.
        /// </summary>
        public double[] ValueList;

        /// <summary>
        /// Constructors and Deserialize assign this field directly, bypassing the DistributionType
        /// setter, so loaded parameters are not replaced by a fresh zeroed array.
        /// </summary>
        DistributionEnum m_DistributionType;

        /// <summary>
        /// The plug-in distribution drawn from when the type is UserDefined.
        /// </summary>
        public Guid UserDefinedDistributionID = Guid.Empty;

        /// <summary>
        /// Log-space parameters for LogNormal and the simulation run they were worked out for.
        /// </summary>
        [NonSerialized]
        public double[] LogNormalValues;
        [NonSerialized]
        public int LastSimulationRun = -1;

        /// <summary>
        /// The first parameter: the value, the mean or the minimum.
        /// </summary>
        public double MainValue { get { return ValueList[0]; } }

        #region HELP-OBJECTS
        /// <summary>
        /// Cached log-space values for LogNormal: index 0 is mu, index 1 is sigma. Null means not
        /// yet computed, and the DistributionType setter clears it on a type change.
        /// </summary>
        double[] logNormalValues = null;

        /// <summary>
        /// Random Stream for probabilistic draws
        /// </summary>
        static SimCore.CDistribution Distribution = new SimCore.CDistribution(SimCore.CDistribution.MGSeed, SimCore.CDistribution.LCGSeed);
        #endregion


        /// <summary>
        /// Leaves ValueList null and the type at its default of Triangular (value 0). Clone relies
        /// on this before filling the object through Deserialize.
        /// </summary>
        public DistributionInfo()
        {

        }
        /// <summary>
        /// Creates a distribution of the given type
        /// </summary>
        /// <param name="dist"></param>
        public DistributionInfo(DistributionEnum dist)
        {
            // Only the six types listed here have a parameter count, so UserDefined and Unknown
            // reach the default branch and throw.
            switch (dist)
            {
                case DistributionEnum.Constant:
                    this.ValueList = new double[1]; break;

                case DistributionEnum.Exponential:
                    this.ValueList = new double[1]; break;
                case DistributionEnum.LogNormal:
                    this.ValueList = new double[2]; break;
                case DistributionEnum.Normal:
                    this.ValueList = new double[2]; break;
                case DistributionEnum.Triangular:
                    this.ValueList = new double[3]; break;
                case DistributionEnum.Uniform:
                    this.ValueList = new double[2]; break;
                default:
                    throw new Exception("Not a valid distribution!");
            }

            m_DistributionType = dist;

        }

        /// <summary>
        /// Serializer method
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DistributionInfo(SerializationInfo info, StreamingContext context)
        {
            int version = 0;

            // Data written without a dVersion entry makes GetInt32 throw; the empty catch then
            // leaves version at 0, which is read as the oldest format.
            try
            {
                version = info.GetInt32("dVersion");
            }
            catch { }

            switch (version)
            {
                // Version 0 stored the parameters inside a DoubleList wrapper, and version 1
                // stored them as a plain double array under the same key.
                case 0:
                    DoubleList list = (DoubleList)info.GetValue("DistrData", typeof(DoubleList));
                    this.ValueList = list.TheList;
                    this.m_DistributionType = (DistributionEnum)info.GetValue("DistrType", typeof(DistributionEnum));
                    break;
                case 1:
                    this.ValueList = (double[])info.GetValue("DistrData", typeof(double[]));
                    this.m_DistributionType = (DistributionEnum)info.GetValue("DistrType", typeof(DistributionEnum));
                    break;
                // Version 2 holds a single byte array in the layout that Serialize writes, which
                // is also the only form GetObjectData produces.
                case 2: //version with binary serializations
                    byte[] data = (byte[])info.GetValue("diData", typeof(byte[]));
                    SerializationReader reader = new SerializationReader(data);
                    Deserialize(reader, null);
                    reader.Close();
                    break;
                default:
                    throw new Exception("This version dont exist for Distribution info class!");
            }

            // The log-normal cache is filled here so that the first draw after loading does not
            // have to build it.
            if (this.DistributionType == DistributionEnum.LogNormal)
                this.SetDistributionValues();

        }

        #region ISerializable Members

        /// <summary>
        /// Serializer method
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This outer version must stay 2 so that the deserialization constructor takes its
            // binary branch.
            info.AddValue("dVersion", 2);
            SerializationWriter writer = new SerializationWriter();
            this.Serialize(writer, null);
            info.AddValue("diData", writer.ToArray());
            writer.Close();
        }
        #endregion

        /// <summary>
        /// Retrieves the avarage value from the distribution
        /// </summary>
        /// <returns></returns>
        public double GetAverageValue()
        {
            // Triangular returns ValueList[1], the stored middle parameter, rather than an
            // arithmetic mean. Uniform averages its two bounds; for bounds 2 and 6 the result is
            // 4.
            switch (DistributionType)
            {
                case DistributionEnum.Constant:
                    return ValueList[0];
                case DistributionEnum.Exponential:
                    throw new Exception("Not done!");
                case DistributionEnum.LogNormal:
                    throw new Exception("Not done!");
                case DistributionEnum.Normal:
                    return ValueList[0];
                case DistributionEnum.Triangular:
                    return ValueList[1];
                case DistributionEnum.Uniform:
                    return (ValueList[0] + ValueList[1])/2;
                default:
                    throw new Exception(String.Format("Distribution {0} not implemented yet!", DistributionType.ToString()));
            }

        }
        /// <summary>
        /// Retrieves the next value from the distribution
        /// </summary>
        /// <returns></returns>
        public double GetNextValue()
        {
            double sampleValue = 0;

            switch (DistributionType)
            {
                // Constant returns its value without calling the random stream, so it does not
                // advance the stream shared by all instances.
                case DistributionEnum.Constant:
                    return ValueList[0];
                case DistributionEnum.Exponential:
                    sampleValue = Distribution.Exponential(ValueList[0]); ;
                    break;
                case DistributionEnum.LogNormal:
                    // Builds the log-normal cache on first use. The cache is only rebuilt after a
                    // type change, so later writes into ValueList do not reach draws until then.
                    if (logNormalValues == null)
                        SetDistributionValues();

                    return Distribution.Lognormal2(logNormalValues[0], logNormalValues[1]);
                case DistributionEnum.Normal:
                    return Distribution.Normal(ValueList[0], ValueList[1]);
                case DistributionEnum.Triangular:
                    // The parameters are passed in the order 0, 2, 1, so the stored middle value
                    // goes in as the last argument.
                    sampleValue = Distribution.Triangular(ValueList[0], ValueList[2], ValueList[1]);
                    break;
                case DistributionEnum.Uniform:
                    return Distribution.Uniform(ValueList[0], ValueList[1]);
                default:
                    throw new Exception(string.Format("Distribution {0} not implemented yet!", DistributionType.ToString()));
            }

            return sampleValue;
            
        }
        /// <summary>
        /// Resets the the random stream for distributions
        /// </summary>
        public void reset()
        {
            // The stream is static, so resetting through any instance resets draws for every
            // DistributionInfo.
            Distribution.reset();
        }
        /// <summary>
        /// Make a deep copy of the Distribution
        /// </summary>
        /// <returns></returns>
        public DistributionInfo Clone()
        {
            // The copy is made by writing this object to the binary form and reading it into a new
            // instance, so the type, the parameters and UserDefinedDistributionID all carry over.
            DistributionInfo di = null;
            SerializationWriter writer = null;
            SerializationReader reader = null;

            try
            {
                writer = new SerializationWriter();
                this.Serialize(writer, null);

                reader = new SerializationReader(writer.ToArray());
                di = new DistributionInfo();
                di.Deserialize(reader, null);

                if (di.DistributionType == DistributionEnum.LogNormal)
                    di.SetDistributionValues();

            }
            catch (Exception e)
            {
                // Any failure in the round trip writes the message to the console and returns
                // null, so callers must handle a null copy.
                di = null;

                Console.WriteLine(e.Message);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                if (writer != null)
                    writer.Close();
            }

            return di;

        }

        /// <summary>
        /// Sets the value for Lognormal distribution. 
        /// This has to be done precalculated to reduce calculations because it didnt "fit" the generic distribution routine
        /// </summary>
        private void SetDistributionValues()
        {
            // The cache array is created once and reused; this method only overwrites its two
            // entries.
            if (logNormalValues == null)
                this.logNormalValues = new double[2];

            // Sigma comes from the mean m in ValueList[0] and the spread s in ValueList[1]. For m
            // = 3 and s = 4 it is sqrt(ln(1 + 16/9)) = sqrt(ln 2.778) ≈ 1.011.
            this.logNormalValues[1] = Math.Sqrt(Math.Log(1 + (ValueList[1] * ValueList[1]) / (ValueList[0] * ValueList[0])));
            // Takes ValueList[0] as the mean m and ValueList[1] as s, and sets mu = ln(m² /
            // sqrt(m² + s²)). For m = 3 and s = 4 this gives ln(9/5) ≈ 0.588. The second cached
            // value is sigma = sqrt(ln(1 + s²/m²)).
            this.logNormalValues[0] = Math.Log((ValueList[0] * ValueList[0]) / (Math.Sqrt(ValueList[0] * ValueList[0] + ValueList[1] * ValueList[1])), Math.E);

        }

        /// <summary>
        /// Empty callback
        /// </summary>
        private void ValueChangedCallback()
        {

        }

        #region PublicMethods

        /// <summary>
        /// Returns 0 when ValueList is null, as after the parameterless constructor.
        /// </summary>
        public int NumberOfValues
        {
            get
            {
                if (this.ValueList != null)
                    return this.ValueList.Length;
                return 0;
            }
        }

        /// <summary>
        /// Setting the current type does nothing. A new type gets a fresh zeroed array sized for it
        /// and drops the log-normal cache. For UserDefined or Unknown the inner constructor throws
        /// before any field changes.
        /// </summary>
        public DistributionEnum DistributionType { get { return m_DistributionType; } set { if (value != m_DistributionType) { ValueList = new DistributionInfo(value).ValueList; m_DistributionType = value; logNormalValues = null; } } }

        /// <summary>
        /// Compares only the parameter arrays, not the type or UserDefinedDistributionID. A
        /// Constant [5] and an Exponential [5] therefore count as equal.
        /// </summary>
        public bool EqualsTo(DistributionInfo obj)
        {
            if (this.ValueList.Length == obj.ValueList.Length)
            {
                for (int i = 0; i < this.ValueList.Length; i++)
                {
                    if (this.ValueList[i] != obj.ValueList[i])
                        return false;
                }

                return true;
            }

            return false;

        }

        #endregion

        #region IRecreatableObject Members

        /// <summary>
        /// Both interface members pass straight to the private binary routines that Clone and
        /// GetObjectData also use.
        /// </summary>
        public virtual void SerializeOwnedData(SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);
        }

        public virtual void DeserializeOwnedData(SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }

        private void Serialize(SerializationWriter writer, object context)
        {
           
            // The inner format version, then the parameters, the type as an int and the GUID.
            // Deserialize reads these fields in the same order.
            writer.WriteOptimized((short)2);
            writer.Write(ValueList);
            writer.WriteOptimized((int)this.m_DistributionType);
            writer.Write(UserDefinedDistributionID);

        }

        private void Deserialize(SerializationReader reader, object context)
        {
            short ver = reader.ReadOptimizedInt16();
            ValueList = reader.ReadDoubleArray();
            m_DistributionType = (DistributionInfo.DistributionEnum)reader.ReadOptimizedInt32();
            // Binary data with an inner version below 2 has no GUID, so UserDefinedDistributionID
            // keeps its default of Guid.Empty.
            if (ver >= 2)
                UserDefinedDistributionID = reader.ReadGuid();

        }

        #endregion
    }
}
