// Stand-in for the CodeStage AntiCheat asset-store plug-in: ObscuredInt and ObscuredPrefs as the game
// calls them. Values stay plain (nothing is encrypted); ObscuredPrefs saves through PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int value;
        ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }
        public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.value + 1); }
        public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.value - 1); }
        public override string ToString() { return value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    }
}
