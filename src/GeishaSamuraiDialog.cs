using UnityEngine;
using UnityEngine.UI;

public enum BuildingStatus
{
    /// <summary>
    /// Waiting is 0 and is the value of an unset field.
    /// </summary>
    Waiting,
    GlowUp,
    GlowDown
}

public enum GeishaSamuraiDialog
{
    /// <summary>
    /// Geisha is 0, the value of an unset field.
    /// </summary>
    Geisha,
    Samurai
}
