namespace Uno
{
    /// <summary>
    /// The fishing scene's physics layers, by Unity layer index.
    /// </summary>
    public enum eLayer
    {
        kOnlyFish = 8,
        kCapsuleTrigger = 9
    }
}
