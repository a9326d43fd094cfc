using UnityEngine;
using DG.Tweening;
using I2.Loc;using TMPro;

/// <summary>
/// JsonUtility reads GamePlatform in games.txt as this enum's integer, so reordering or inserting
/// members changes which store entries match.
/// </summary>
public enum Publisher
{
    Default,
    BigFish,
    MacAppStore,
    GameHouse,
    IWIN,
    Alawar,
    Immanitas,
    WindowsStore,
    GarriTix,
    SAD,
    Wildtangent,
    Intenium,
    MacGameStore,
    GoogleAndroidFree,
    GoogleAndroidFull,
    iOSFree,
    iOSFull,
    AmazonAndroidFree,
    AmazonAndroidFull,
    Steam,
    PellaNo,
    Rennetra
}
