// Stand-in for the Anti-Cheat Toolkit's obscured types (namespace CodeStage.AntiCheat.ObscuredTypes):
// values kept XOR-ed with a random key of their own, and prefs kept in an encoded form. Not the real
// package.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class ObscuredKeys
    {
        // A random key, never 0, so that no value is kept as it is.
        internal static int NewKey()
        {
            int key;
            do
            {
                key = System.Random.Shared.Next(int.MinValue, int.MaxValue);
            }
            while (key == 0);
            return key;
        }
    }

    // An int kept as value XOR key, with a key per instance. default(ObscuredInt) is 0.
    public struct ObscuredInt
    {
        private int cryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            cryptoKey = ObscuredKeys.NewKey();
            hiddenValue = value ^ cryptoKey;
        }

        private int Value
        {
            get { return hiddenValue ^ cryptoKey; }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }
    }

    // A float kept as its bits XOR key, with a key per instance. default(ObscuredFloat) is 0.
    public struct ObscuredFloat
    {
        private int cryptoKey;
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            cryptoKey = ObscuredKeys.NewKey();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ cryptoKey;
        }

        private float Value
        {
            get { return BitConverter.Int32BitsToSingle(hiddenValue ^ cryptoKey); }
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.Value;
        }
    }

    // Keeps strings in PlayerPrefs under an encoded key, the value XOR-ed with a fixed key and written
    // in base64, so the saved text is not plain.
    public static class ObscuredPrefs
    {
        private static readonly byte[] cryptoKey = Encoding.UTF8.GetBytes("stand-in-obscured-prefs-key");

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(EncodeKey(key), Encode(value ?? string.Empty));
        }

        // The stored string, or defaultValue when the key is absent or its value cannot be read.
        public static string GetString(string key, string defaultValue)
        {
            string encodedKey = EncodeKey(key);
            if (!PlayerPrefs.HasKey(encodedKey))
            {
                return defaultValue;
            }

            try
            {
                return Decode(PlayerPrefs.GetString(encodedKey, string.Empty));
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        private static string EncodeKey(string key)
        {
            return "op_" + Encode(key);
        }

        private static string Encode(string text)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
        }

        private static string Decode(string stored)
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored)));
        }

        private static byte[] Xor(byte[] data)
        {
            byte[] result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = (byte)(data[i] ^ cryptoKey[i % cryptoKey.Length]);
            }

            return result;
        }
    }
}
