using System;

namespace SimDataStorage
{
    /// <summary>
    /// Reads models saved by older versions: maps their type names to the current types (DataStorage.BindToTypeVersion1To2),
    /// admitting, as its base, only the program's own types and plain data types.
    /// </summary>
    public class ConvertDeserializationBinderVersion1To2 : SimBasics.OwnTypesDeserializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = DataStorage.Instance.BindToTypeVersion1To2(assemblyName, typeName);
            return type != null && IsAdmitted(type) ? type : base.BindToType(assemblyName, typeName);
        }
    }

    /// <summary>
    /// Models saved by 2.04 to 3.08.
    /// </summary>
    public class ConvertDeserializationBinderTo309 : ConvertDeserializationBinderVersion1To2
    {
    }

    /// <summary>
    /// Models saved before 7.4.
    /// </summary>
    public class ConvertDeserializationBinderTo74 : ConvertDeserializationBinderVersion1To2
    {
    }
}
