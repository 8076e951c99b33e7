namespace SimBasics
{
    public enum InfoEnum
    {
        /// <summary>
        /// Sub is the only kind that makes CommonInfo create a SubItems list.
        /// </summary>
        Sub = 0,
        BasicInt,
        BasicDouble,
        ArrayInt,
        ArrayDouble,
        CombiArray,
        BasicEnum,
        /// <summary>
        /// Kinds the older vehicles in SimDataStorage report: a list of values (List), the times of a face profile
        /// (FaceTime), a floating-point value (Floating_point, the BasicDouble of this version).
        /// </summary>
        List,
        FaceTime,
        Floating_point = BasicDouble
    }
}
