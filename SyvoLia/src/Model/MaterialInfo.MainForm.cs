namespace SyvoLia.Baseclasses
{
    public partial class MaterialInfo
    {
        private CostInformationList cost;

        /// <summary>
        /// The material's cost per metre by currency; a copy starts with none.
        /// </summary>
        public CostInformationList Cost
        {
            get { return cost ?? (cost = new CostInformationList()); }
        }
    }
}
