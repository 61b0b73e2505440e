/*
 * Saves and loads the player profile through ValdeLixPrefs under "pf_" keys: score, gems, equipped
 * weapon, unlocked weapons as JSON, and two timestamps. Reading builds a fresh UserProfile and
 * keeps its defaults for any key not found.
 */
using UnityEngine;
using System;
using TMPro;
using System.Collections.Generic;
using ValdeLix;

public class UserProfileUtils
{
	/// <summary>
	/// Stores the profile in device prefs; the hourly reward and save times are kept as
	/// DateTime.ToBinary text so ReadProfileFromDevice can rebuild them with FromBinary.
	/// </summary>
	public static void WriteProfileOnDevice(UserProfile profile)
	{
		ValdeLixPrefs.SetInt("pf_best_score", profile.bestscore);
		ValdeLixPrefs.SetInt("pf_gems", profile.gems);
		ValdeLixPrefs.SetInt("pf_equip_wid", profile.equip_w_id);
		ValdeLixPrefs.SetString("pf_hourly_reward", profile.hourly_reward.ToBinary().ToString());
	
		// An empty unlock map is not written, so any earlier saved map stays on the device.
		if (profile.unlockweapon.Count > 0)
			ValdeLixPrefs.SetString("pf_ulock_wid", Facebook.MiniJSON.Json.Serialize(profile.unlockweapon));
		
		// The passed profile's lastSave is overwritten with local time on every write.
		profile.lastSave = DateTime.Now;
		ValdeLixPrefs.SetString("pf_last_save", profile.lastSave.ToBinary().ToString());
		ValdeLixPrefs.Save();		
	}
	public static UserProfile ReadProfileFromDevice()
	{
		Debug.Log("ReadProfileFromDevice::Started..");
		UserProfile o_profile = new UserProfile();
	
		o_profile.bestscore = ValdeLixPrefs.GetInt("pf_best_score", 0);
		o_profile.gems = ValdeLixPrefs.GetInt("pf_gems", 0);
		o_profile.equip_w_id = ValdeLixPrefs.GetInt("pf_equip_wid", 0);
	 
		string temp = ValdeLixPrefs.GetString("pf_last_save", string.Empty);
		if (!string.IsNullOrEmpty(temp))
			o_profile.lastSave = DateTime.FromBinary(long.Parse(temp));
		
		temp = ValdeLixPrefs.GetString("pf_ulock_wid", string.Empty);
		if (!string.IsNullOrEmpty(temp))
		{
			// Saved entries replace whatever the constructor put in; each value is read with
			// Convert.ToBoolean.
			o_profile.unlockweapon.Clear();
		
			var temp_dict = Facebook.MiniJSON.Json.Deserialize(temp) as Dictionary<string, object>;
			foreach (var single in temp_dict)
			{
				o_profile.unlockweapon[single.Key] = Convert.ToBoolean(single.Value);
			}
		}
		else
		{
            // With no saved unlocks, a fresh profile still starts with "w_0" unlocked.
            if (!o_profile.unlockweapon.ContainsKey("w_0"))
                o_profile.unlockweapon["w_0"] = true;
		}
		
		// If the key is absent, hourly_reward keeps the UserProfile default.
		temp = ValdeLixPrefs.GetString("pf_hourly_reward", string.Empty);
		if (!string.IsNullOrEmpty(temp))
			o_profile.hourly_reward = DateTime.FromBinary(long.Parse(temp));
		
		return o_profile;
	}
    
	
}
