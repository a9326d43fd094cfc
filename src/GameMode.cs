public enum GameMode
{
    /// <summary>
    /// gmRelaxed is 0, the default for an unset field.
    /// </summary>
    gmRelaxed, 
    gmChallenge
}
