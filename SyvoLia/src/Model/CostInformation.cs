using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This class can contain information about cost and currency for an object
    /// </summary>
    [Serializable]
    public class CostInformation : Framework.Serialization.IOwnedDataSerializableAndRecreatable
    {
        public object CostObject;

        private string currency;
        public string Currency
        {
            get
            {
                return this.currency;
            }
        }

        public CostInformation()
        {
        }

        public CostInformation(string currency, object costObject)
        {
            // A cost object is required, while currency may be null. A non-null currency is
            // upper-cased, so "eur" is stored as "EUR".
            if (costObject == null)
            {
                throw new Exception("The cost object cannot have its cost set to null!");
            }

            if (currency != null)
            {
                this.currency = currency.ToUpper();
            }
            this.CostObject = costObject;
        }

        #region IOwnedDataSerializableAndRecreatable Members

        public virtual void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);
        }

        public virtual void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }

        private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
        {
            short ver = 1;
            writer.WriteOptimized(ver);

            writer.WriteObject(this.CostObject);
            writer.Write(this.currency);
        }

        private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
        {
            // Only one layout exists, so the version number is read but not checked.
            short ver = reader.ReadOptimizedInt16();

            this.CostObject = reader.ReadObject();
            this.currency = reader.ReadString();
        }

        #endregion
    }
}
