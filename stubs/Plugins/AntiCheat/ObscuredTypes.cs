// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): obscured value types.
// They hold their value plainly and convert to and from the plain type implicitly.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        /// <summary>
        /// SetNewCryptoKey sets this key, but nothing reads it, because m_Value is never encrypted.
        /// The same holds for the keys of the other types here, whereas the toolkit encrypts each
        /// value with its key.
        /// </summary>
        private static byte s_CryptoKey;
        private bool m_Value;

        public ObscuredBool(bool value)
        {
            m_Value = value;
        }

        public static void SetNewCryptoKey(byte newKey)
        {
            s_CryptoKey = newKey;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool && Equals((ObscuredBool)obj);
        }

        public bool Equals(ObscuredBool obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public struct ObscuredShort : IEquatable<ObscuredShort>
    {
        private static short s_CryptoKey;
        private short m_Value;

        public ObscuredShort(short value)
        {
            m_Value = value;
        }

        public static void SetNewCryptoKey(short newKey)
        {
            s_CryptoKey = newKey;
        }

        public static implicit operator ObscuredShort(short value)
        {
            return new ObscuredShort(value);
        }

        public static implicit operator short(ObscuredShort value)
        {
            return value.m_Value;
        }


        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredShort && Equals((ObscuredShort)obj);
        }

        public bool Equals(ObscuredShort obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private static int s_CryptoKey;
        /// <summary>
        /// The toolkit can notice a value changed in memory and report it through
        /// ObscuredCheatingDetector, but nothing in these stubs checks for that.
        /// </summary>
        private int m_Value;

        public ObscuredInt(int value)
        {
            m_Value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
            s_CryptoKey = newKey;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.m_Value;
        }


        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && Equals((ObscuredInt)obj);
        }

        public bool Equals(ObscuredInt obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public struct ObscuredUInt : IEquatable<ObscuredUInt>
    {
        private uint m_Value;

        public ObscuredUInt(uint value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredUInt(uint value)
        {
            return new ObscuredUInt(value);
        }

        public static implicit operator uint(ObscuredUInt value)
        {
            return value.m_Value;
        }


        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredUInt && Equals((ObscuredUInt)obj);
        }

        public bool Equals(ObscuredUInt obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>
    {
        private static long s_CryptoKey;
        private long m_Value;

        public ObscuredLong(long value)
        {
            m_Value = value;
        }

        public static void SetNewCryptoKey(long newKey)
        {
            s_CryptoKey = newKey;
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong value)
        {
            return value.m_Value;
        }


        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredLong && Equals((ObscuredLong)obj);
        }

        public bool Equals(ObscuredLong obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public struct ObscuredULong : IEquatable<ObscuredULong>
    {
        private ulong m_Value;

        public ObscuredULong(ulong value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredULong(ulong value)
        {
            return new ObscuredULong(value);
        }

        public static implicit operator ulong(ObscuredULong value)
        {
            return value.m_Value;
        }

        public static explicit operator long(ObscuredULong value)
        {
            return (long)value.m_Value;
        }

        public static explicit operator float(ObscuredULong value)
        {
            return value.m_Value;
        }


        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredULong && Equals((ObscuredULong)obj);
        }

        public bool Equals(ObscuredULong obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private static int s_CryptoKey;
        private float m_Value;

        public ObscuredFloat(float value)
        {
            m_Value = value;
        }

        public static void SetNewCryptoKey(int newKey)
        {
            s_CryptoKey = newKey;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.m_Value;
        }


        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat && Equals((ObscuredFloat)obj);
        }

        public bool Equals(ObscuredFloat obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>
    {
        private static long s_CryptoKey;
        private double m_Value;

        public ObscuredDouble(double value)
        {
            m_Value = value;
        }

        public static void SetNewCryptoKey(long newKey)
        {
            s_CryptoKey = newKey;
        }

        public static implicit operator ObscuredDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public static implicit operator double(ObscuredDouble value)
        {
            return value.m_Value;
        }


        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredDouble && Equals((ObscuredDouble)obj);
        }

        public bool Equals(ObscuredDouble obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public struct ObscuredVector3 : IEquatable<ObscuredVector3>
    {
        private Vector3 m_Value;

        public ObscuredVector3(Vector3 value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredVector3(Vector3 value)
        {
            return new ObscuredVector3(value);
        }

        public static implicit operator Vector3(ObscuredVector3 value)
        {
            return value.m_Value;
        }

        public static Vector3 operator *(ObscuredVector3 a, float d)
        {
            return a.m_Value * d;
        }

        public static Vector3 operator *(float d, ObscuredVector3 a)
        {
            return d * a.m_Value;
        }

        public override string ToString()
        {
            return m_Value.ToString();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredVector3 && Equals((ObscuredVector3)obj);
        }

        public bool Equals(ObscuredVector3 obj)
        {
            return m_Value.Equals(obj.m_Value);
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        /// <summary>
        /// Kept as a plain string, whereas the toolkit's ObscuredString stores its characters
        /// encrypted with a key.
        /// </summary>
        private string m_Value;

        public ObscuredString(string value)
        {
            m_Value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return value == null ? null : value.m_Value;
        }

        public override string ToString()
        {
            return m_Value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObscuredString);
        }

        public bool Equals(ObscuredString obj)
        {
            return (object)obj != null && m_Value == obj.m_Value;
        }

        public override int GetHashCode()
        {
            return m_Value.GetHashCode();
        }
    }
}
