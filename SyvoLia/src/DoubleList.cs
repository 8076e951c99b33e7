/*
 * Wraps a double array behind an indexer that invokes Callback after each write through it. Only
 * the array is serialized, so Callback is not restored on load. Writes made directly to TheList
 * skip the callback. DistributionInfo reads this type only when loading its version 0 data.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{ 
    [Serializable]
    public class DoubleList: ISerializable
    {
        
        public delegate void ValueSetDelegate();
        public ValueSetDelegate Callback;

        public double[] TheList;

        public DoubleList(int size)
        {
            this.TheList = new double[size];
        }

        #region ISerializable Members

        protected DoubleList(SerializationInfo info, StreamingContext context)
        {
            this.TheList = (double[])info.GetValue("TheList", typeof(double[]));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("TheList", this.TheList);
        }

        #endregion
        
        public double this[int index]
        {
            get{return this.TheList[index];}
            set 
            {
                this.TheList[index] = value;
                if (Callback != null)
                    Callback.Invoke();
            }
        }

        public int Length
        {
            get
            {
                return this.TheList.Length;
            }
        }
    }
}
