/*
 * Wraps an OperatorCost so that converting it to a string yields the cost's name, while Name and
 * ID read through to the wrapped Cost field and Name also writes through to it.
 */
using SyvoLia.Baseclasses;

namespace MineSimulator
{
    public class OperatorCostInfo
    {
        public OperatorCost Cost;

        public OperatorCostInfo(OperatorCost oc)
        {
            this.Cost = oc;
        }

        public override string ToString()
        {
            return this.Cost.Name;
        }

        public string Name
        {
            get { return this.Cost.Name; }
            set { this.Cost.Name = value; }
        }

        public int ID { get { return this.Cost.ID; } }
    }
}
