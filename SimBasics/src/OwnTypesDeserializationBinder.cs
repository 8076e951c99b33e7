using System;
using System.Runtime.Serialization;

namespace SimBasics
{
    /// <summary>
    /// Binder for a BinaryFormatter that reads files, database rows or clipboard data: it admits only
    /// the program's own types and the plain data types of the framework, and refuses any other type
    /// with a SerializationException, so data from elsewhere cannot create objects of other types.
    /// </summary>
    public class OwnTypesDeserializationBinder : SerializationBinder
    {
        private static readonly string[] ownAssemblies = new string[]
        {
            "SimBasics", "SimCore", "SyvoLia", "PelviNor", "Transport", "DriveDevelopment", "NETFlexGrid",
            "SimDataStorage", "Extensions", "SimStat", "IMOService", "MineSimulator"
        };

        private static readonly string[] dataNamespaces = new string[]
        {
            "System", "System.Collections", "System.Collections.Generic", "System.Collections.ObjectModel", "System.Drawing"
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAdmitted(type))
                throw new SerializationException(string.Format("The type {0} is not allowed in this data.", typeName));
            return type;
        }

        /// <summary>
        /// True when the type, its array element types and its generic arguments are each an own type,
        /// an enum or a framework type of a plain data namespace, and none of them is a delegate or the holder
        /// the framework writes for a delegate or a type.
        /// </summary>
        public static bool IsAdmitted(Type type)
        {
            if (type.HasElementType)
                return IsAdmitted(type.GetElementType());
            if (typeof(Delegate).IsAssignableFrom(type) || type.FullName == "System.DelegateSerializationHolder" || type.FullName == "System.UnitySerializationHolder")
                return false;
            if (!type.IsEnum && Array.IndexOf(ownAssemblies, type.Assembly.GetName().Name) < 0 && Array.IndexOf(dataNamespaces, type.Namespace) < 0)
                return false;
            foreach (Type argument in type.GetGenericArguments())
                if (!IsAdmitted(argument))
                    return false;
            return true;
        }
    }
}
