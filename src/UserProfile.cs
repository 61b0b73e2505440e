using System;
using System.Collections.Generic;

public class UserProfile
{
    public int bestscore;
    public int gems;
    public int equip_w_id;
    public DateTime hourly_reward;
    public DateTime lastSave;
    public Dictionary<string, bool> unlockweapon = new Dictionary<string, bool>();

    public void UnlockWID(int id)
    {
        unlockweapon["w_" + id] = true;
    }
}
