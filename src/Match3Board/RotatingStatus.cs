namespace Match3Board
{
    /// <summary>
    /// RotateLeft is 0. NoRotate is last, not the default.
    /// </summary>
    public enum RotatingStatus { RotateLeft, RotateRight, NoRotate }
}
