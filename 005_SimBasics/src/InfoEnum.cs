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
        BasicEnum
    }
}
