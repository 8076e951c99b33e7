namespace MineSimulator
{
    /// <summary>
    /// Tags which kind of data an item carries: section data or location data.
    /// </summary>
    internal class DataInfo
    {
        public DataEnum DataType;

        public DataInfo(DataEnum dataType)
        {
            this.DataType = dataType;
        }

        public enum DataEnum
        {
            SectionData,
            LocationData
        }
    }
}
