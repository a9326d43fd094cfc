public enum PowerType
{
    /// <summary>
    /// Values follow declaration order, with Katana at 0.
    /// </summary>
    Katana, Dragon, Kunai, Shuriken
}
