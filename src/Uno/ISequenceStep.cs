namespace Uno
{
    /// <summary>
    /// A step of a session sequence (a game or another step): Type is the ModeFactory key.
    /// </summary>
    public interface ISequenceStep
    {
        string CodeName { get; }
        string DataPath { get; }
        string Scene { get; set; }
        string Mode { get; }
        string Type { get; }
        float Scale { get; }
    }
}
