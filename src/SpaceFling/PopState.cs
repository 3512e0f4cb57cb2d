namespace SpaceFling
{
    /// <summary>
    /// Pop is either resting on a planet or flying between planets.
    /// </summary>
    public enum PopState
    {
        Idle,
        Fly
    }
}
