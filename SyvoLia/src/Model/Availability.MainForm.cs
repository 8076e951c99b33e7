namespace SyvoLia.Baseclasses
{
    public partial class Availability
    {
        /// <summary>
        /// Whether the stepped MTBF/MTTR availability is used.
        /// </summary>
        public bool EnableAdvancedAvailability
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        /// <summary>
        /// Removes the step at the index; the steps after it move up and the last step becomes empty.
        /// </summary>
        public void RemoveAt(int index)
        {
            for (int i = index; i < MAX - 1; i++)
            {
                LimitSeconds[i] = LimitSeconds[i + 1];
                for (int x = 0; x < 3; x++)
                    MtbfDataSeconds[i, x] = MtbfDataSeconds[i + 1, x];
            }
            LimitSeconds[MAX - 1] = 0;
            for (int x = 0; x < 3; x++)
                MtbfDataSeconds[MAX - 1, x] = 0;
        }
    }
}
