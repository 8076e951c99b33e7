namespace SyvoLia.Baseclasses
{
    public partial class DrillPattern
    {
        /// <summary>
        /// The name the lists show the pattern by.
        /// </summary>
        public string Name = "";
    }
}
