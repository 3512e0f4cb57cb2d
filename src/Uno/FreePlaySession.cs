/*
 * Builds a free-play session whose sequence is the named game, followed by a "FreePlayResults"
 * step only when more than one player takes part.
 */
namespace Uno
{
    public class FreePlaySession : SessionBase
    {
        public static readonly string kID = "FreePlaySession";

        public FreePlaySession(Data data) : base(eType.FREEPLAY, data)
        {
        }

        public static FreePlaySession Create(string name, GamePlayer.eType[] players)
        {
            Data data = new Data();
            data.numPlayers = players.Length; 
            data.sequence.Add(name);

            // With a one-entry type array the sequence stays a single step.
            if (data.numPlayers > 1)
            {
                data.sequence.Add("FreePlayResults");
            }

            FreePlaySession session = new FreePlaySession(data);
            session.CreatePlayers(players);
            return session;
        }
    }
}
