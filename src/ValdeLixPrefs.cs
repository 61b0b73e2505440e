/*
 * Static wrapper over ObscuredPrefs that stores every typed value as its string form and parses it
 * back on read. Setters write the value with ToString. Getters check HasKey, then TryParse the
 * stored string, and return the given default when the key is absent. The string, key, delete and
 * save calls pass straight through.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class ValdeLixPrefs {

    public static void SetBool(string key, bool value) {
        ObscuredPrefs.SetString(key, value.ToString());
    }

    /// <summary>
    /// The default is true, whereas the numeric getters default to zero.
    /// </summary>
    public static bool GetBool(string key, bool defaultvalue = true) {
        var retVal = defaultvalue;
        // Both conditions must hold for the early return; a missing key short-circuits before
        // TryParse runs, leaving retVal as the default.
        if (ObscuredPrefs.HasKey(key) && bool.TryParse(ObscuredPrefs.GetString(key), out retVal)) {
            return retVal;
        }
        return retVal;
    }

    public static void SetInt(string key, int value) {
        ObscuredPrefs.SetString(key, value.ToString());
    }

    public static int GetInt(string key, int defaultvalue = 0) {
        var retVal = defaultvalue;
        if (ObscuredPrefs.HasKey(key) && int.TryParse(ObscuredPrefs.GetString(key), out retVal)) {
            return retVal;
        }
        return retVal;
    }

    public static void SetFloat(string key, float value) {
        ObscuredPrefs.SetString(key, value.ToString());
    }
    public static float GetFloat(string key, float defaultvalue = 0.0f) {
        var retVal = defaultvalue;
        if (ObscuredPrefs.HasKey(key) && float.TryParse(ObscuredPrefs.GetString(key), out retVal)) {
            return retVal;
        }
        return retVal;
    }

    public static void SetLong(string key, long value) {
        ObscuredPrefs.SetString(key, value.ToString());
    }
    public static long GetLong(string key, long defaultvalue = 0) {
        var retVal = defaultvalue;
        if (ObscuredPrefs.HasKey(key) && long.TryParse(ObscuredPrefs.GetString(key), out retVal)) {
            return retVal;
        }
        return retVal;
    }

    public static void SetDecimal(string key, decimal value) {
        ObscuredPrefs.SetString(key, value.ToString());
    }
    public static decimal GetDecimal(string key, decimal defaultvalue = 0.0M) {
        var retVal = defaultvalue;
        if (ObscuredPrefs.HasKey(key) && decimal.TryParse(ObscuredPrefs.GetString(key), out retVal)) {
            return retVal;
        }
        return retVal;
    }

    public static void SetString(string key, string value) {
        // Null is stored as an empty string, so a later GetString returns empty rather than the
        // caller's default.
        if (value == null) value = string.Empty;
        ObscuredPrefs.SetString(key, value);
    }

    public static string GetString(string key, string defaultvalue = "") {
        // The default is handed to ObscuredPrefs, which returns it when the key is missing.
        return ObscuredPrefs.GetString(key, defaultvalue);
    }

    public static bool HasKey(string key) {
        return ObscuredPrefs.HasKey(key);
    }

    public static void DeleteAll() {
        ObscuredPrefs.DeleteAll();
    }

    public static void Save() {
        ObscuredPrefs.Save();
    }

    public static void DeleteKey(string key) {
        ObscuredPrefs.DeleteKey(key);
    }
}
