/*
 * Groups four weapons' power, token, unlocked flag and to-unlock value into one serializable
 * record, with no logic of its own.
 */
using System;

[Serializable]
public class Powers
{
    public int DragonPower;

    public string DragonToken;
    public bool DragonUnlocked;
    public int KatanaPower;

    public string KatanaToken;
    public bool KatanaUnlocked;
    public int KunaiPower;

    public string KunaiToken;
    public bool KunaiUnlocked;
    public int ShurikenPower;

    public string ShurikenToken;
    public bool ShurikenUnlocked;
    /// <summary>
    /// Only the four to-unlock fields have defaults; the others start at zero, null or false.
    /// </summary>
    public int DragonToUnlock = 110;

    public int KatanaToUnlock = 40;
    public int KunaiToUnlock = 90;
    public int ShurikenToUnlock = 60;
}
