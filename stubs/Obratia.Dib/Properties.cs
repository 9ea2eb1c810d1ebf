// Stand-in for the native media engine (Obratia.Dib): property bags, variants, strings and lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Obratia.Dib
{
    public class CObject : IDisposable
    {
        public virtual uint GetCObjectType()
        {
            return 0;
        }

        public virtual void Dispose()
        {
        }
    }

    public interface IProperties : IDisposable
    {
        Result SetProperty(PropertyName name, bool value);

        Result SetProperty(PropertyName name, int value);

        Result SetProperty(PropertyName name, long value);

        Result SetProperty(PropertyName name, string value);

        Result SetProperty(PropertyName name, CVariant value);
    }

    public class PropertyName
    {
        private readonly string name;

        private PropertyName(string name)
        {
            this.name = name ?? string.Empty;
        }

        public static PropertyName Create(string name)
        {
            return new PropertyName(name);
        }

        public static implicit operator PropertyName(string name)
        {
            return name == null ? null : new PropertyName(name);
        }

        public override bool Equals(object obj)
        {
            PropertyName other = obj as PropertyName;
            return other != null && other.name == name;
        }

        public override int GetHashCode()
        {
            return name.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }

    // The store behind every property bag and filter: values by name, kept in the order first set.
    internal class PropertyStore
    {
        private readonly List<string> keys = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public PropertyStore()
        {
        }

        public PropertyStore(PropertyStore other)
        {
            if (other != null)
            {
                foreach (string key in other.keys)
                {
                    Put(key, other.values[key]);
                }
            }
        }

        public IList<string> Keys
        {
            get { return keys; }
        }

        public void Put(string key, object value)
        {
            if (!values.ContainsKey(key))
            {
                keys.Add(key);
            }
            values[key] = value;
        }

        public void Merge(PropertyStore other)
        {
            if (other != null)
            {
                foreach (string key in other.keys)
                {
                    Put(key, other.values[key]);
                }
            }
        }

        public Result Set(PropertyName name, object value)
        {
            if (name == null)
            {
                return new ResultNullPointer("property name");
            }
            CVariant variant = value as CVariant;
            Put(name.ToString(), variant != null ? variant.Value : value);
            return new ResultOK();
        }

        public CVariant Get(PropertyName name)
        {
            if (name == null || !values.ContainsKey(name.ToString()))
            {
                return null;
            }
            return new CVariant(values[name.ToString()], name.ToString());
        }

        public Result Get<T>(PropertyName name, Func<CVariant, T> convert, out T value)
        {
            CVariant variant = Get(name);
            if (variant == null)
            {
                value = default(T);
                return new ResultError("property " + name + " is not set");
            }
            try
            {
                value = convert(variant);
                return new ResultOK();
            }
            catch (Exception e)
            {
                value = default(T);
                return new ResultInvalidOperation("property " + name + ": " + e.Message);
            }
        }
    }

    public class CString : CObject
    {
        private readonly string chars;

        public CString(string chars)
        {
            this.chars = chars ?? string.Empty;
        }

        public string GetChars()
        {
            return chars;
        }

        public static bool IsNullOrEmpty(CString value)
        {
            return value == null || value.chars.Length == 0;
        }

        public bool EqualsIgnoreCase(string other)
        {
            return other != null && string.Equals(chars, other, StringComparison.OrdinalIgnoreCase);
        }

        public bool EqualsIgnoreCase(CString other)
        {
            return other != null && EqualsIgnoreCase(other.chars);
        }

        public bool Contains(string value)
        {
            return chars.Contains(value);
        }

        public override string ToString()
        {
            return chars;
        }
    }

    public class CByteArray : CObject
    {
        private byte[] bytes;
        private GCHandle handle;

        public CByteArray(IntPtr data, int length)
        {
            bytes = new byte[Math.Max(0, length)];
            if (data != IntPtr.Zero && length > 0)
            {
                Marshal.Copy(data, bytes, 0, length);
            }
        }

        internal CByteArray(byte[] data)
        {
            bytes = data ?? new byte[0];
        }

        internal byte[] Bytes
        {
            get { return bytes; }
        }

        public static void FromByteArray(byte[] data, int length, out CByteArray array)
        {
            byte[] copy = new byte[Math.Max(0, Math.Min(length, data == null ? 0 : data.Length))];
            if (copy.Length > 0)
            {
                Array.Copy(data, copy, copy.Length);
            }
            array = new CByteArray(copy);
        }

        public IntPtr GetData()
        {
            if (!handle.IsAllocated)
            {
                handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            }
            return handle.AddrOfPinnedObject();
        }

        public int GetLength()
        {
            return bytes.Length;
        }

        public override void Dispose()
        {
            if (handle.IsAllocated)
            {
                handle.Free();
            }
        }
    }

    public class CFourList : CObject
    {
        private readonly List<uint> items = new List<uint>();

        public void AddValue(uint value)
        {
            items.Add(value);
        }

        public int GetCount()
        {
            return items.Count;
        }

        public Result GetValue(int index, out uint value)
        {
            if (index < 0 || index >= items.Count)
            {
                value = 0;
                return new ResultInvalidOperation("index " + index + " out of range");
            }
            value = items[index];
            return new ResultOK();
        }

        internal bool Has(uint value)
        {
            return items.Contains(value);
        }
    }

    public class CVariant : CObject
    {
        public enum VariantType
        {
            empty,
            boolean,
            integer,
            real,
            text,
            properties,
            array,
            bytearray,
        }

        private readonly object value;
        private readonly string description;

        public CVariant(CProperties value)
        {
            this.value = value;
        }

        internal CVariant(object value, string description)
        {
            this.value = value;
            this.description = description;
        }

        internal object Value
        {
            get { return value; }
        }

        public VariantType GetVariantType()
        {
            if (value == null)
            {
                return VariantType.empty;
            }
            if (value is bool)
            {
                return VariantType.boolean;
            }
            if (value is float || value is double)
            {
                return VariantType.real;
            }
            if (value is string || value is CString)
            {
                return VariantType.text;
            }
            if (value is CProperties)
            {
                return VariantType.properties;
            }
            if (value is CVariantArray)
            {
                return VariantType.array;
            }
            if (value is CByteArray)
            {
                return VariantType.bytearray;
            }
            return VariantType.integer;
        }

        public CString GetDescription()
        {
            return description == null ? null : new CString(description);
        }

        public bool ToBoolean()
        {
            if (value is string || value is CString)
            {
                return bool.Parse(value.ToString());
            }
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public byte ToByte()
        {
            return Convert.ToByte(Number(), CultureInfo.InvariantCulture);
        }

        public int ToInt32()
        {
            return Convert.ToInt32(Number(), CultureInfo.InvariantCulture);
        }

        public uint ToUInt32()
        {
            return Convert.ToUInt32(Number(), CultureInfo.InvariantCulture);
        }

        public long ToInt64()
        {
            return Convert.ToInt64(Number(), CultureInfo.InvariantCulture);
        }

        public float ToFloat()
        {
            return Convert.ToSingle(Number(), CultureInfo.InvariantCulture);
        }

        public double ToDouble()
        {
            return Convert.ToDouble(Number(), CultureInfo.InvariantCulture);
        }

        public new CString ToString()
        {
            if (value == null)
            {
                return new CString(string.Empty);
            }
            if (value is bool)
            {
                return new CString((bool)value ? "true" : "false");
            }
            IFormattable formattable = value as IFormattable;
            return new CString(formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString());
        }

        public CByteArray ToByteArray()
        {
            return value as CByteArray;
        }

        public CProperties ToProperties()
        {
            return value as CProperties;
        }

        public CVariantArray ToVariantArray()
        {
            return value as CVariantArray;
        }

        private object Number()
        {
            if (value is CString)
            {
                return value.ToString();
            }
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            return value;
        }

        internal static CString AsCString(CVariant v)
        {
            return v.ToString();
        }

        internal static int AsInt32(CVariant v)
        {
            return v.ToInt32();
        }

        internal static CVariant AsVariant(CVariant v)
        {
            return v;
        }

        internal static bool AsBoolean(CVariant v)
        {
            return v.ToBoolean();
        }

        internal static double AsDouble(CVariant v)
        {
            return v.ToDouble();
        }

        internal static uint AsUInt32(CVariant v)
        {
            return v.ToUInt32();
        }

        internal static float AsFloat(CVariant v)
        {
            return v.ToFloat();
        }

        internal static long AsInt64(CVariant v)
        {
            return v.ToInt64();
        }
    }

    public interface CVariantArrayInherit
    {
        Result Set(int index, CVariant value);
    }

    public class CVariantArray : CObject, CVariantArrayInherit, IEnumerable<CVariant>
    {
        private readonly CVariant[] items;

        public CVariantArray(int count)
        {
            items = new CVariant[Math.Max(0, count)];
        }

        public int GetCount()
        {
            return items.Length;
        }

        public Result Get(int index, ref CVariant value)
        {
            if (index < 0 || index >= items.Length)
            {
                return new ResultInvalidOperation("index " + index + " out of range");
            }
            value = items[index];
            return new ResultOK();
        }

        public Result Set(int index, CVariant value)
        {
            if (index < 0 || index >= items.Length)
            {
                return new ResultInvalidOperation("index " + index + " out of range");
            }
            items[index] = value;
            return new ResultOK();
        }

        public IEnumerator<CVariant> GetEnumerator()
        {
            return ((IEnumerable<CVariant>)items).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class CStringCVariantDictionary : CObject
    {
        private readonly PropertyStore store;

        internal CStringCVariantDictionary(PropertyStore store)
        {
            this.store = new PropertyStore(store);
        }

        public int GetCount()
        {
            return store.Keys.Count;
        }

        public CString GetKey(int index)
        {
            return new CString(store.Keys[index]);
        }

        public CVariant GetItem(CString key)
        {
            return store.Get(key.GetChars());
        }
    }

    public class CProperties : CObject, IProperties
    {
        internal readonly PropertyStore store;

        public CProperties()
        {
            store = new PropertyStore();
        }

        public CProperties(CProperties other)
        {
            store = new PropertyStore(other == null ? null : other.store);
        }

        public Result SetProperty(PropertyName name, bool value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, byte value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, short value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, ushort value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, int value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, uint value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, long value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, ulong value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, float value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, double value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, string value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, CString value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, CVariant value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, CVariantArray value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, CProperties value)
        {
            return store.Set(name, value);
        }

        public Result SetProperty(PropertyName name, CByteArray value)
        {
            return store.Set(name, value);
        }

        public CVariant GetProperty(PropertyName name)
        {
            return store.Get(name);
        }

        public Result GetProperty(PropertyName name, out CString value)
        {
            return store.Get(name, CVariant.AsCString, out value);
        }

        public Result GetProperty(PropertyName name, out int value)
        {
            return store.Get(name, CVariant.AsInt32, out value);
        }

        public Result GetProperty(PropertyName name, out CVariant value)
        {
            return store.Get(name, CVariant.AsVariant, out value);
        }

        public Result GetProperty(PropertyName name, ref bool value)
        {
            bool found;
            Result result = store.Get(name, CVariant.AsBoolean, out found);
            if (result.Succeeded())
            {
                value = found;
            }
            return result;
        }

        public Result GetProperty(PropertyName name, ref double value)
        {
            double found;
            Result result = store.Get(name, CVariant.AsDouble, out found);
            if (result.Succeeded())
            {
                value = found;
            }
            return result;
        }

        public Result GetProperty(PropertyName name, ref uint value)
        {
            uint found;
            Result result = store.Get(name, CVariant.AsUInt32, out found);
            if (result.Succeeded())
            {
                value = found;
            }
            return result;
        }

        public Result GetProperty(PropertyName name, ref float value)
        {
            float found;
            Result result = store.Get(name, CVariant.AsFloat, out found);
            if (result.Succeeded())
            {
                value = found;
            }
            return result;
        }

        public Result GetProperty(PropertyName name, ref long value)
        {
            long found;
            Result result = store.Get(name, CVariant.AsInt64, out found);
            if (result.Succeeded())
            {
                value = found;
            }
            return result;
        }

        public CStringCVariantDictionary GetProperties()
        {
            return new CStringCVariantDictionary(store);
        }

        public Result SetProperties(CProperties properties)
        {
            if (properties == null)
            {
                return new ResultNullPointer("properties");
            }
            store.Merge(properties.store);
            return new ResultOK();
        }
    }
}
