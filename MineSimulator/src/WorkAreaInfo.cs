namespace MineSimulator
{
    /// <summary>
    /// Pairs an area number with a work place ID.
    /// </summary>
    public class WorkAreaInfo
    {
        public int Area;
        /// <summary>
        /// -1 is the initial value, but the constructor always overwrites it with the value passed
        /// in.
        /// </summary>
        public int WorkPlaceID = -1;

        public WorkAreaInfo(int area, int workPlaceID)
        {
            this.Area = area;
            this.WorkPlaceID = workPlaceID;
        }
    }
}
