public enum PlayerLabelInfo
{
    /// <summary>
    /// Level is 0. Values follow declaration order.
    /// </summary>
    Level,
    ExtraMoves,
    Score,
    Gold    
}
