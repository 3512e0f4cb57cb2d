/*
 * Builds a development session whose sequence holds only the one named step, creating one player
 * per entry in the given type array.
 */
namespace Uno
{
    public class DevelopmentSession : SessionBase
    {
        public static readonly string kID = "DevelopmentSession";

        public DevelopmentSession(Data data) : base(eType.DEVELOPMENT, data)
        {
        }

        public static DevelopmentSession Create(string name, GamePlayer.eType[] players)
        {
            Data data = new Data();
            data.numPlayers = players.Length;
            data.sequence.Add(name);

            DevelopmentSession session = new DevelopmentSession(data);
            session.CreatePlayers(players);
            return session;
        }
    }
}
