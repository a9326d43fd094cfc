public enum GlowStatus
{
    /// <summary>
    /// Indo is 0, the value of an unset field.
    /// </summary>
    Indo,
    Vindo
}
