// Stand-in for TiltFive.PlayerIndex / TiltFive.ControllerIndex (Tilt Five SDK enums naming a glasses
// wearer and one of their wands): the values src uses.
namespace TiltFive
{
    /// <summary>A player, i.e. one pair of glasses. None (0) means no player; One..Four are 1..4.</summary>
    public enum PlayerIndex
    {
        None = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
    }

    /// <summary>One of a player's wands. Right (0) is the primary wand.</summary>
    public enum ControllerIndex
    {
        Right = 0,
        Left = 1,
    }
}
