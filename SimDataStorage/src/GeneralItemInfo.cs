namespace SimDataStorage
{
    /// <summary>
    /// Holds the id and Text for list boxes
    /// </summary>
    public class GeneralItemInfo
    {
        /// <summary>
        /// ID holds the old enum value for flag or state
        /// </summary>
        public int ID = 0;
        /// <summary>
        /// Text holds the text explaning the flag and state
        /// </summary>
        public string Text = "";

        /// <summary>
        /// Text is what the list box shows; ID carries the value read back after selection.
        /// </summary>
        public GeneralItemInfo(string text, int id)
        {
            Text = text;
            ID = id;
        }

        /// <summary>
        /// ToString() printout for the instance. This info is sent to the list box to print item name.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Text;
        }
    }
}
