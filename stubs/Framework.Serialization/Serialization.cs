// Stand-in for the Framework.Serialization library: a compact binary writer/reader on
// BinaryWriter/BinaryReader with 7-bit encoded "optimized" integers, the owned-data
// interfaces and the binder hook, with only the members the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Framework.Serialization
{
    /// <summary>
    /// A class that writes its own data to a SerializationWriter and reads it back.
    /// </summary>
    public interface IOwnedDataSerializable
    {
        void SerializeOwnedData(SerializationWriter writer, object context);
        void DeserializeOwnedData(SerializationReader reader, object context);
    }

    /// <summary>
    /// An owned-data class that WriteObject/ReadObject recreate by its type (it needs a parameterless constructor).
    /// </summary>
    public interface IOwnedDataSerializableAndRecreatable : IOwnedDataSerializable
    {
    }

    /// <summary>
    /// Type hooks used by SerializationReader when it recreates objects saved by older versions.
    /// </summary>
    public static class Binder
    {
        private static Func<string, string, bool> skipType;
        private static SerializationBinder binder;
        private static readonly Stack<object[]> previous = new Stack<object[]>();

        public static void SetBinders(Func<string, string, bool> shallTypeBeSkipped, SerializationBinder serializationBinder)
        {
            previous.Push(new object[] { skipType, binder });
            skipType = shallTypeBeSkipped;
            binder = serializationBinder;
        }

        public static void RestorePreviousBinder()
        {
            if (previous.Count == 0)
            {
                skipType = null;
                binder = null;
                return;
            }
            object[] p = previous.Pop();
            skipType = (Func<string, string, bool>)p[0];
            binder = (SerializationBinder)p[1];
        }

        internal static SerializationBinder Current { get { return binder; } }

        internal static bool ShallSkip(string assemblyName, string typeName)
        {
            return skipType != null && skipType(assemblyName, typeName);
        }

        internal static Type GetType(string assemblyName, string typeName)
        {
            Type t = binder == null ? null : binder.BindToType(assemblyName, typeName);
            return t ?? Type.GetType(typeName + ", " + assemblyName, true);
        }
    }

    internal enum ObjectCode : byte
    {
        Null, Boolean, Byte, Int16, Int32, Int64, Single, Double, String, Guid, DateTime, TimeSpan, Bytes, Owned, Enum, Formatted
    }

    /// <summary>
    /// Writes values into an in-memory buffer; ToArray gives the bytes.
    /// </summary>
    public class SerializationWriter : BinaryWriter
    {
        public SerializationWriter() : base(new MemoryStream())
        {
        }

        public byte[] ToArray()
        {
            Flush();
            return ((MemoryStream)BaseStream).ToArray();
        }

        public override void Write(string value)
        {
            Write(value != null);
            if (value != null)
                base.Write(value);
        }

        public void Write(Guid value)
        {
            base.Write(value.ToByteArray());
        }

        public void Write(DateTime value)
        {
            Write(value.ToBinary());
        }

        public void Write(BitVector32 value)
        {
            Write(value.Data);
        }

        public void Write(string[] values)
        {
            WriteArray(values, Write);
        }

        public void Write(int[] values)
        {
            WriteArray(values, Write);
        }

        public void Write(double[] values)
        {
            WriteArray(values, Write);
        }

        public void Write(float[] values)
        {
            WriteArray(values, Write);
        }

        public void Write(ArrayList values)
        {
            WriteOptimized(values == null ? -1 : values.Count);
            if (values != null)
                foreach (object o in values)
                    WriteObject(o);
        }

        public void Write<T>(List<T> values)
        {
            WriteOptimized(values == null ? -1 : values.Count);
            if (values != null)
                foreach (T o in values)
                    WriteObject(o);
        }

        private void WriteArray<T>(T[] values, Action<T> write)
        {
            WriteOptimized(values == null ? -1 : values.Length);
            if (values != null)
                foreach (T v in values)
                    write(v);
        }

        /// <summary>
        /// Writes an int in 7-bit groups, low group first; small values take one byte.
        /// </summary>
        public void WriteOptimized(int value)
        {
            WriteOptimized((long)(uint)value);
        }

        public void WriteOptimized(short value)
        {
            WriteOptimized((int)(ushort)value);
        }

        public void WriteOptimized(long value)
        {
            ulong v = (ulong)value;
            while (v >= 0x80)
            {
                Write((byte)(v | 0x80));
                v >>= 7;
            }
            Write((byte)v);
        }

        public void WriteOptimized(BitVector32 value)
        {
            WriteOptimized(value.Data);
        }

        public void WriteOptimized(int[] values)
        {
            WriteArray(values, WriteOptimized);
        }

        public void WriteBytesDirect(byte[] value)
        {
            base.Write(value);
        }

        public void WriteNullable(object value)
        {
            WriteObject(value);
        }

        public void WriteTypedArray(Array values)
        {
            Write(values != null);
            if (values == null)
                return;
            base.Write(values.GetType().GetElementType().AssemblyQualifiedName);
            WriteOptimized(values.Length);
            foreach (object o in values)
                WriteObject(o);
        }

        /// <summary>
        /// Writes any value with a type code; owned-data objects write themselves, others go through BinaryFormatter.
        /// </summary>
        public void WriteObject(object value)
        {
            if (value == null) { Write((byte)ObjectCode.Null); return; }
            if (value is Enum) { Write((byte)ObjectCode.Enum); WriteTypeName(value.GetType()); Write(Convert.ToInt64(value)); return; }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Boolean: Write((byte)ObjectCode.Boolean); Write((bool)value); return;
                case TypeCode.Byte: Write((byte)ObjectCode.Byte); Write((byte)value); return;
                case TypeCode.Int16: Write((byte)ObjectCode.Int16); Write((short)value); return;
                case TypeCode.Int32: Write((byte)ObjectCode.Int32); Write((int)value); return;
                case TypeCode.Int64: Write((byte)ObjectCode.Int64); Write((long)value); return;
                case TypeCode.Single: Write((byte)ObjectCode.Single); Write((float)value); return;
                case TypeCode.Double: Write((byte)ObjectCode.Double); Write((double)value); return;
                case TypeCode.String: Write((byte)ObjectCode.String); base.Write((string)value); return;
                case TypeCode.DateTime: Write((byte)ObjectCode.DateTime); Write((DateTime)value); return;
            }
            if (value is Guid) { Write((byte)ObjectCode.Guid); Write((Guid)value); return; }
            if (value is TimeSpan) { Write((byte)ObjectCode.TimeSpan); Write(((TimeSpan)value).Ticks); return; }
            if (value is byte[]) { Write((byte)ObjectCode.Bytes); WriteOptimized(((byte[])value).Length); base.Write((byte[])value); return; }
            IOwnedDataSerializableAndRecreatable owned = value as IOwnedDataSerializableAndRecreatable;
            if (owned != null) { Write(owned, null); return; }
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, value);
                Write((byte)ObjectCode.Formatted);
                WriteOptimized((int)ms.Length);
                base.Write(ms.ToArray());
            }
        }

        /// <summary>
        /// Writes an owned-data object with its type, so ReadObject recreates it.
        /// </summary>
        public void Write(IOwnedDataSerializable value, object context)
        {
            if (value == null) { Write((byte)ObjectCode.Null); return; }
            Write((byte)ObjectCode.Owned);
            WriteTypeName(value.GetType());
            SerializationWriter inner = new SerializationWriter();
            value.SerializeOwnedData(inner, context);
            byte[] data = inner.ToArray();
            WriteOptimized(data.Length);
            base.Write(data);
        }

        private void WriteTypeName(Type type)
        {
            base.Write(type.Assembly.FullName);
            base.Write(type.FullName);
        }
    }

    /// <summary>
    /// Reads back what a SerializationWriter wrote.
    /// </summary>
    public class SerializationReader : BinaryReader
    {
        public SerializationReader(byte[] data) : base(new MemoryStream(data))
        {
        }

        public override string ReadString()
        {
            return ReadBoolean() ? base.ReadString() : null;
        }

        public Guid ReadGuid()
        {
            return new Guid(ReadBytes(16));
        }

        public DateTime ReadDateTime()
        {
            return DateTime.FromBinary(ReadInt64());
        }

        public BitVector32 ReadBitVector32()
        {
            return new BitVector32(ReadInt32());
        }

        public string[] ReadStringArray()
        {
            return ReadArray(ReadString);
        }

        public int[] ReadInt32Array()
        {
            return ReadArray(ReadInt32);
        }

        public double[] ReadDoubleArray()
        {
            return ReadArray(ReadDouble);
        }

        public float[] ReadSingleArray()
        {
            return ReadArray(ReadSingle);
        }

        public int[] ReadOptimizedInt32Array()
        {
            return ReadArray(ReadOptimizedInt32);
        }

        private T[] ReadArray<T>(Func<T> read)
        {
            int count = ReadOptimizedInt32();
            if (count < 0)
                return null;
            T[] values = new T[count];
            for (int i = 0; i < count; i++)
                values[i] = read();
            return values;
        }

        public ArrayList ReadArrayList()
        {
            int count = ReadOptimizedInt32();
            if (count < 0)
                return null;
            ArrayList list = new ArrayList(count);
            for (int i = 0; i < count; i++)
                list.Add(ReadObject());
            return list;
        }

        public ArrayList ReadOptimizedArrayList()
        {
            return ReadArrayList();
        }

        public List<T> ReadList<T>()
        {
            int count = ReadOptimizedInt32();
            if (count < 0)
                return null;
            List<T> list = new List<T>(count);
            for (int i = 0; i < count; i++)
                list.Add((T)ReadObject());
            return list;
        }

        public long ReadOptimizedInt64()
        {
            ulong v = 0;
            int shift = 0;
            byte b;
            do
            {
                b = ReadByte();
                v |= (ulong)(b & 0x7F) << shift;
                shift += 7;
            }
            while ((b & 0x80) != 0);
            return (long)v;
        }

        public int ReadOptimizedInt32()
        {
            return (int)(uint)ReadOptimizedInt64();
        }

        public short ReadOptimizedInt16()
        {
            return (short)(ushort)ReadOptimizedInt32();
        }

        public BitVector32 ReadOptimizedBitVector32()
        {
            return new BitVector32(ReadOptimizedInt32());
        }

        public byte[] ReadBytesDirect(int count)
        {
            return ReadBytes(count);
        }

        public Array ReadTypedArray()
        {
            if (!ReadBoolean())
                return null;
            Type elementType = Type.GetType(base.ReadString(), true);
            Array values = Array.CreateInstance(elementType, ReadOptimizedInt32());
            for (int i = 0; i < values.Length; i++)
                values.SetValue(ReadObject(), i);
            return values;
        }

        public object ReadObject()
        {
            switch ((ObjectCode)ReadByte())
            {
                case ObjectCode.Null: return null;
                case ObjectCode.Boolean: return ReadBoolean();
                case ObjectCode.Byte: return ReadByte();
                case ObjectCode.Int16: return ReadInt16();
                case ObjectCode.Int32: return ReadInt32();
                case ObjectCode.Int64: return ReadInt64();
                case ObjectCode.Single: return ReadSingle();
                case ObjectCode.Double: return ReadDouble();
                case ObjectCode.String: return base.ReadString();
                case ObjectCode.Guid: return ReadGuid();
                case ObjectCode.DateTime: return ReadDateTime();
                case ObjectCode.TimeSpan: return new TimeSpan(ReadInt64());
                case ObjectCode.Bytes: return ReadBytes(ReadOptimizedInt32());
                case ObjectCode.Enum:
                    return Enum.ToObject(ReadType(), ReadInt64());
                case ObjectCode.Owned:
                    {
                        string assemblyName = base.ReadString();
                        string typeName = base.ReadString();
                        byte[] data = ReadBytes(ReadOptimizedInt32());
                        if (Binder.ShallSkip(assemblyName, typeName))
                            return null;
                        Type type = Binder.GetType(assemblyName, typeName);
                        IOwnedDataSerializable owned = (IOwnedDataSerializable)Activator.CreateInstance(type, true);
                        using (SerializationReader inner = new SerializationReader(data))
                            owned.DeserializeOwnedData(inner, null);
                        return owned;
                    }
                case ObjectCode.Formatted:
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        if (Binder.Current != null)
                            bf.Binder = Binder.Current;
                        using (MemoryStream ms = new MemoryStream(ReadBytes(ReadOptimizedInt32())))
                            return bf.Deserialize(ms);
                    }
            }
            throw new SerializationException("Unknown object code in stream.");
        }

        private Type ReadType()
        {
            string assemblyName = base.ReadString();
            return Binder.GetType(assemblyName, base.ReadString());
        }
    }
}
