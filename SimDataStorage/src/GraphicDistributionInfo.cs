/*
 * Extends a distribution description so the statistics tree can read and write its ValueList
 * through one node, Activity times (min), identified by GuidTimes. GetStructure publishes that
 * node at the leaf level, and GetValue and SetValue then use the node's ExtraValue as the
 * ValueList index. The only data persisted on top of the base class is a short version marker.
 * Binary formatting stores it in a gdidata byte blob, while the owned-data path writes it inline
 * after the base data.
 */
using System;
using System.Collections.Generic;
using SimBasics;
using SyvoLia.Baseclasses;
using SimCore;

namespace SimDataStorage
{
    [Serializable]
    public class GraphicDistributionInfo : DistributionInfo, ISimStat
    {
        /// <summary>
        /// Compared as a string with CommonInfo.GUID.ToString(), whose default format is lowercase
        /// with hyphens, so the constant must keep exactly that form to match.
        /// </summary>
        public const string GuidTimes = "0df56c19-7d0e-4fb1-95c1-d91ab8ca3df5";
        
        public int DBID = 0;
        
        #region Constructors

        public GraphicDistributionInfo()
            : base()
        {
        }

        public GraphicDistributionInfo(DistributionEnum dist)
            : base(dist)
        {
        }

        #endregion

        // Deserialization constructor.
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        protected GraphicDistributionInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Reset the property value using the GetValue method.
            int version = 0;
            // A stream without a dVersion entry makes GetInt32 throw; the empty catch leaves
            // version at 0, which matches no case, so only the base data is restored.
            try
            {
                version = info.GetInt32("dVersion");
            }
            catch
            {
            }

            switch (version)
            {
                case 1:
                    break;
                case 2:
                    // Version 2 streams carry the marker written by Serialize inside this byte
                    // blob.
                    byte[] buffer = (byte[])info.GetValue("gdidata", typeof(byte[]));
                    Framework.Serialization.SerializationReader reader = new Framework.Serialization.SerializationReader(buffer);

                    Deserialize(reader, null);

                    reader.Close();
                    break;
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            Framework.Serialization.SerializationWriter writer = new Framework.Serialization.SerializationWriter();

            Serialize(writer, null);

            info.AddValue("gdidata", writer.ToArray());

            writer.Close();
        }

        /// <summary>
        /// True when every ValueList entry is zero, including an array with no entries; the first
        /// non-zero value ends the scan with false.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                for (int i = 0; i < ValueList.Length; i++)
                {
                    if (ValueList[i] != 0)
                        return false;
                }

                return true;
            }
        }

        #region ISimStat

        /// <summary>
        /// Reads the node at atIndex; with a matching GUID, ExtraValue is converted to an int and
        /// used as the index, e.g. ExtraValue 3 returns ValueList[3]. Any other GUID throws, as
        /// does an index outside ValueList.
        /// </summary>
        public virtual object GetValue(List<SimBasics.CommonInfo> treeInfo, int atIndex)
        {
            SimBasics.CommonInfo curInfo = treeInfo[atIndex++];
            string curGUID = curInfo.GUID.ToString();

            if (curGUID == GuidTimes)
            {
                int index = Convert.ToInt32(curInfo.ExtraValue);
                return ValueList[index];
            }
            else
            {
                throw new Exception("Error in GetDetails. Wrong item guid!");
            }
        }

        /// <summary>
        /// Answers only at the leaf: a null tree or an atIndex at or past its end yields a
        /// one-entry list with the Activity times node, and any deeper path throws.
        /// </summary>
        public virtual CommonInfoList GetStructure(List<CommonInfo> treeInfo, int atIndex, ReportType reportType)
        {
            if (treeInfo == null || atIndex >= treeInfo.Count)
            {
                CommonInfoList list = new CommonInfoList();

                CommonInfo times = new CommonInfo(
                    SimBasics.InfoEnum.Sub, "Activity times (min)", new Guid(GuidTimes), SimBasics.DirectionEnum.In, null);

                list.Add(times);

                return list;
            }
            else
                throw new Exception("Undefined index for get structure!");
        }

        /// <summary>
        /// Same addressing as GetValue; Value is unboxed straight to double, so a boxed int fails
        /// the cast.
        /// </summary>
        public virtual void SetValue(List<CommonInfo> treeInfo, int atIndex, object Value)
        {
            SimBasics.CommonInfo curInfo = treeInfo[atIndex++];
            string curGUID = curInfo.GUID.ToString();

            if (curGUID == GuidTimes)
            {
                int index = Convert.ToInt32(curInfo.ExtraValue);
                ValueList[index] = (double)Value;
            }
            else
                throw new Exception("Error in Set value. Wrong index!");
        }

        public int Values {get{return 1;}}

        #endregion

        #region Serialization

        /// <summary>
        /// Base data is written first and read first in DeserializeOwnedData, so both overrides
        /// must keep this order.
        /// </summary>
        public override void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            base.SerializeOwnedData(writer, context);
            Serialize(writer, context);
        }

        public override void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            base.DeserializeOwnedData(reader, context);
            Deserialize(reader, context);
        }

        void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)2);
        }

        void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            // Version 1 carried a string array that is read only to move the reader past it;
            // version 2 has nothing after the marker, and unknown versions stop here.
            short version = reader.ReadOptimizedInt16();

            switch (version)
            {
                case 1:
                    {
                        string[] str = reader.ReadStringArray();
                        break;
                    }
                case 2:
                    break;
                default:
                    return;
            }
        }

        #endregion
    }
}
