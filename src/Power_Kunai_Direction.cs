public enum Power_Kunai_Direction
{
    /// <summary>
    /// Left is 0 and Right is 1.
    /// </summary>
    Left, Right
}
