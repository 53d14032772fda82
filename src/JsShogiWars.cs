/*
 * Plain property holders with no logic. Root wraps a ShogiWars record (game id and kif text) plus
 * a login flag. WarsShowProps pairs a ply number with a WarsGameHash, which holds the players,
 * their dan values, the result, the handicap, a starting SFEN position and a WarsGameMove array.
 */
namespace ShogiGUI
{
    //
    // Root
    //
    public class Root
    {
        public ShogiWars shogi_wars { get; set; }
        public bool login { get; set; }
    }

    public class ShogiWars
    {
        public string game_id { get; set; }
        public string kif { get; set; }
    }

    //
    // WarsShowProps
    //
    public class WarsShowProps
    {
        public int ply { get; set; }
        public WarsGameHash gameHash { get; set; }
    }

    public class WarsGameHash
    {
        public string name { get; set; }
        public string gtype { get; set; }
        public string sente { get; set; }
        public string gote { get; set; }
        public int sente_dan { get; set; }
        public int gote_dan { get; set; }
        public string result { get; set; }
        public int handicap { get; set; }
        public string init_sfen_position { get; set; }
        /// <summary>
        /// Nothing here initialises this array, so it stays null unless assigned; readers should
        /// check before iterating.
        /// </summary>
        public WarsGameMove[] moves { get; set; }
    }

    public class WarsGameMove
    {
        public int t { get; set; }
        public int n { get; set; }
        public string m { get; set; }
    }
}
