namespace Match3Board
{
    /// <summary>
    /// Token is 0, the default for an unset field.
    /// </summary>
    public enum TipoToken { Token, Box, Rock, Bomb }
}
