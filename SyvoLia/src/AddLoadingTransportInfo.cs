/*
 * Holds loading transport settings in a grid with two alternatives per row and one column per
 * rock-type kind, and reads and writes them through the framework's owned-data serialization.
 * LoadingTransportInfoList starts with a 2x2 grid of empty LoadingTransportInfo entries and grows
 * it to 2x3 the first time its two-index indexer is asked for column 2. Add and Deserialize both
 * go through that indexer, so the grid grows before they write into it. The other indexers read
 * entries and stamp each one with its alternative and rock type. A list writes a version, its flag
 * and its column count, then hands off to each entry, which writes its own versioned fields.
 */
using System;
namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class LoadingTransportInfoList : Framework.Serialization.IOwnedDataSerializableAndRecreatable
    {
        /// <summary>
        /// Rows are alternatives (always two) and columns are rock-type kinds, since the indexers
        /// cast the column number to RockTypeEnum; when the grid grows it is replaced by a new
        /// array, not resized.
        /// </summary>
        LoadingTransportInfo[,] LTInfo = new LoadingTransportInfo[2, 2];

        /// <summary>
        /// Defaults to true, so a new list checks its first entry in Verify.
        /// </summary>
        bool transportDestinationMustExist = true;

        public LoadingTransportInfoList()
        {
            // Filling every cell means no indexer or Serialize call finds a null entry in the
            // starting grid.
            LTInfo[0, 0] = new LoadingTransportInfo();
            LTInfo[0, 1] = new LoadingTransportInfo();
            LTInfo[1, 0] = new LoadingTransportInfo();
            LTInfo[1, 1] = new LoadingTransportInfo();
        }

        public virtual bool Verify(out string Error)
        {
            Error = "";

            // Should not apply for stockpiling ones
            if (transportDestinationMustExist)
            {
                string er;

                // Only the entry for alternative 0 and column 0 is checked; the other entries may
                // lack a destination and still pass.
                if (!LTInfo[0, 0].Verify(out er))
                    Error += er;
            }

            // Error stays empty when the flag is false, so the list then always verifies.
            if (Error == "")
                return true;

            return false;
        }

        public int GetLength(int dimension)
        {
            return LTInfo.GetLength(dimension);
        }


        public LoadingTransportInfo this[int i, int j]
        {
            get
            {
                // Only a request for column 2 on a two-column grid grows it: the four existing
                // entries keep their cells in a new 2x3 grid, and the new column gets two fresh
                // entries. Any other out-of-range index reaches the array access below and throws
                // IndexOutOfRangeException.
                if (j == 2 && LTInfo.GetLength(1) == 2)
                {
                    LoadingTransportInfo[,] temp = new LoadingTransportInfo[2, 3];
                    temp[0, 0] = LTInfo[0, 0];
                    temp[1, 0] = LTInfo[1, 0];
                    temp[0, 1] = LTInfo[0, 1];
                    temp[1, 1] = LTInfo[1, 1];
                    temp[0, 2] = new LoadingTransportInfo();
                    temp[1, 2] = new LoadingTransportInfo();
                    LTInfo = temp;
                }

                return LTInfo[i, j];
            }
        }
        public LoadingTransportInfo this[int alternative, RockTypeEnum rockType]
        {
            get
            {
                // Stamped as this[int index] stamps it: the row controls read the alternative.
                LoadingTransportInfo lti = this[alternative, (int)rockType];
                lti.Alternative = alternative;
                lti.RockType = rockType;
                return lti;
            }
        }

        /// <summary>
        /// All entries, alternative by alternative; each is stamped with its alternative and rock type.
        /// </summary>
        public LoadingTransportInfo this[int index]
        {
            get
            {
                int kinds = LTInfo.GetLength(1);
                // With a 2x3 grid, index 4 gives row 4 / 3 = 1 and column 4 % 3 = 1; with a 2x2
                // grid, index 3 gives row 1 and column 1. This indexer never grows the grid, so
                // valid indices run from 0 to Count - 1.
                LoadingTransportInfo lti = LTInfo[index / kinds, index % kinds];
                lti.Alternative = index / kinds;
                lti.RockType = (RockTypeEnum)(index % kinds);
                return lti;
            }
        }

        public int Count
        {
            // Total cells: 4 before the grid grows, 6 after.
            get { return LTInfo.Length; }
        }

        /// <summary>
        /// Number of transport alternatives for a rock type.
        /// </summary>
        public int GetAlternatives(RockTypeEnum rockType)
        {
            // The rock type is not used; every kind has the same number of alternatives, which is
            // the grid's row count.
            return LTInfo.GetLength(0);
        }

        public bool DoesConfigExist(RockTypeEnum rockType, int alternative)
        {
            // A column-2 rock type counts as missing until the grid has grown; the alternative is
            // checked only against its upper bound.
            return rockType >= 0 && (int)rockType < LTInfo.GetLength(1) && alternative < LTInfo.GetLength(0);
        }

        /// <summary>
        /// Puts the entry at its alternative and rock type, growing the grid for the third kind.
        /// </summary>
        public void Add(LoadingTransportInfo lti, bool replace)
        {
            // Without replace, an entry whose cell already exists is left in place and the call
            // does nothing.
            if (replace || !DoesConfigExist(lti.RockType, lti.Alternative))
            {
                // Reading through the indexer first grows the grid for the third kind.
                if (this[lti.Alternative, lti.RockType] != lti)
                    LTInfo[lti.Alternative, (int)lti.RockType] = lti;
            }
        }
        public bool TransportDestinationMustExist
        {
            get { return transportDestinationMustExist; }
            set { transportDestinationMustExist = value; }
        }
        public bool JustOreWaste
        {
            get
            {
                // True until a read of column 2 has grown the grid.
                return LTInfo.GetLength(1) == 2;
            }
        }

        #region IOwnedDataSerializableAndRecreatable Members

        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        #endregion

        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {

            // Version 2 carries the column count so that a grown grid can be restored; Deserialize
            // must read these items in the same order.
            writer.WriteOptimized((short)2); // Version
            writer.Write(TransportDestinationMustExist);

            int len = LTInfo.GetLength(1);
            writer.WriteOptimized(len);

            // Entries go out column by column, alternative 0 then 1, so a 2x3 grid writes [0,0],
            // [1,0], [0,1], [1,1], [0,2], [1,2].
            for (int i = 0; i < len; i++)
            {
                this[0, i].SerializeOwnedData(writer, context);
                this[1, i].SerializeOwnedData(writer, context);
            }
        }

        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {

            // An unknown version matches no case and reads nothing more, leaving the current
            // entries and flag unchanged.
            short version = reader.ReadOptimizedInt16();
            int len, i;
            switch (version)
            {
                case 1:
                    TransportDestinationMustExist = reader.ReadBoolean();
                    // Version 1 has a fixed 2x2 layout stored row by row, unlike the column order
                    // of version 2.
                    this[0, 0].DeserializeOwnedData(reader, context);
                    this[0, 1].DeserializeOwnedData(reader, context);
                    this[1, 0].DeserializeOwnedData(reader, context);
                    this[1, 1].DeserializeOwnedData(reader, context);
                    break;
                case 2:
                    TransportDestinationMustExist = reader.ReadBoolean();

                    // Reading in place through the indexer lets a stored count of 3 grow the grid
                    // at column 2 before those entries are filled; a stored count of 2 leaves any
                    // third column of an already grown grid untouched.
                    len = reader.ReadOptimizedInt32();
                    for (i = 0; i < len; i++)
                    {
                        this[0, i].DeserializeOwnedData(reader, context);
                        this[1, i].DeserializeOwnedData(reader, context);
                    }
                    break;
            }
        }
    }

    [Serializable]
    public class LoadingTransportInfo : Framework.Serialization.IOwnedDataSerializable
    {
        /// <summary>
        /// Guid.Empty means no destination is set, which Verify rejects.
        /// </summary>
        public Guid TransportDestinationID = Guid.Empty;
        public RockTypeEnum RockType;
        public bool OnlyWithinSameArea;
        public TransportMethodEnum TransportMethod;
        public byte MaximumNumberOfLocationsToCheck;
        /// <summary>
        /// Index of the transport alternative this info describes.
        /// </summary>
        public int Alternative;
        /// <summary>
        /// These initial values remain when a version 1 or 2 stream is read, because those versions
        /// stop before these fields.
        /// </summary>
        public DestinationEnum TransportDestinationType = DestinationEnum.Location;
        public DestinationEnum TruckLoadingLocationType = DestinationEnum.None;
        public Guid TruckLoadingLocation = Guid.Empty;
        public LoaderToTruckWorkModeEnum LoaderToTruckWorkMode = LoaderToTruckWorkModeEnum.Normal;
        public DestinationAreaLoadingSearchOptionEnum DestinationSearchOption = DestinationAreaLoadingSearchOptionEnum.Default;
        /// <summary>
        /// Mine areas a CurrentAndSelected search may haul to; null for all.
        /// </summary>
        public System.Collections.Generic.List<int> DestinationMineAreas;
        public bool UseDefaultMaximumNumberOfTrucks = true;
        public int MaximumNumberOfTrucks;
        public bool DoUseDestinationTruckHaulSettings;

        public LoadingTransportInfo(TransportMethodEnum method, Guid destID, bool withinSameArea)
        {
            TransportDestinationID = destID;
            TransportMethod = method;
            OnlyWithinSameArea = withinSameArea;
        }

        public LoadingTransportInfo()
        {
        }

        /// <summary>
        /// Only the grid position is set here; every other field keeps its default.
        /// </summary>
        public LoadingTransportInfo(RockTypeEnum rockType, int alternative)
        {
            RockType = rockType;
            Alternative = alternative;
        }

        public virtual bool Verify(out string Error)
        {
            Error = "";

            // Only the destination is checked, so this message is the one text the method can
            // return.
            if (TransportDestinationID == Guid.Empty)
            {
                Error += "The transport destination isn't set!";
            }

            if (Error == "")
                return true;

            return false;
        }

        #region IOwnedDataSerializableAndRecreatable Members

        public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        #endregion

        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {

            // Version 4 writes every field, and this order is the order Deserialize reads for
            // versions 3 and 4.
            writer.WriteOptimized((short)4); // Version
            writer.Write(OnlyWithinSameArea);
            writer.Write(TransportDestinationID);
            writer.WriteOptimized((int)TransportMethod);
            writer.Write(MaximumNumberOfLocationsToCheck);
            writer.WriteOptimized(Alternative);
            writer.WriteOptimized((int)TransportDestinationType);
            writer.WriteOptimized((int)TruckLoadingLocationType);
            writer.Write(TruckLoadingLocation);
            writer.WriteOptimized((int)LoaderToTruckWorkMode);
            writer.WriteOptimized((int)DestinationSearchOption);
            // A null list is passed as a null array, and a null array read back leaves the list
            // null.
            writer.WriteOptimized(DestinationMineAreas == null ? null : DestinationMineAreas.ToArray());
            writer.Write(UseDefaultMaximumNumberOfTrucks);
            writer.WriteOptimized(MaximumNumberOfTrucks);
            writer.Write(DoUseDestinationTruckHaulSettings);
        }

        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {

            // Fields that a version does not carry keep their current values; an unknown version
            // reads nothing after the version number.
            short version = reader.ReadOptimizedInt16();

            switch (version)
            {
                case 1:
                    OnlyWithinSameArea = reader.ReadBoolean();
                    // Version 1 stored the destination as an int id and has no further fields.
                    TransportDestinationID = OldDestinationID(reader.ReadInt32());
                    TransportMethod = (TransportMethodEnum)reader.ReadOptimizedInt32();
                    break;
                case 2:
                case 3:
                case 4:
                    OnlyWithinSameArea = reader.ReadBoolean();
                    // Only version 4 stores the destination as a Guid; versions 2 and 3 hold the
                    // int id and convert it.
                    TransportDestinationID = version == 4 ? reader.ReadGuid() : OldDestinationID(reader.ReadInt32());
                    TransportMethod = (TransportMethodEnum)reader.ReadOptimizedInt32();
                    MaximumNumberOfLocationsToCheck = reader.ReadByte();
                    // Version 2 ends after the byte, while versions 3 and 4 read the same
                    // remaining fields.
                    if (version == 2)
                        break;
                    Alternative = reader.ReadOptimizedInt32();
                    TransportDestinationType = (DestinationEnum)reader.ReadOptimizedInt32();
                    TruckLoadingLocationType = (DestinationEnum)reader.ReadOptimizedInt32();
                    TruckLoadingLocation = reader.ReadGuid();
                    LoaderToTruckWorkMode = (LoaderToTruckWorkModeEnum)reader.ReadOptimizedInt32();
                    DestinationSearchOption = (DestinationAreaLoadingSearchOptionEnum)reader.ReadOptimizedInt32();
                    int[] areas = reader.ReadOptimizedInt32Array();
                    DestinationMineAreas = areas == null ? null : new System.Collections.Generic.List<int>(areas);
                    UseDefaultMaximumNumberOfTrucks = reader.ReadBoolean();
                    MaximumNumberOfTrucks = reader.ReadOptimizedInt32();
                    DoUseDestinationTruckHaulSettings = reader.ReadBoolean();
                    break;
            }
        }

        /// <summary>
        /// A destination saved as an int location id (before location Guids); 0 and -1 are unset.
        /// </summary>
        public static Guid OldDestinationID(int id)
        {
            // Any id at or below zero gives Guid.Empty. A positive id fills the first 32-bit field
            // and zeros the rest, so 5 becomes 00000005-0000-0000-0000-000000000000 and distinct
            // ids stay distinct.
            return id > 0 ? new Guid(id, 0, 0, new byte[8]) : Guid.Empty;
        }
    }
}
