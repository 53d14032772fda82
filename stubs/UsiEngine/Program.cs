// A stand-in USI engine for trying the program's engine features without a real engine. It reads USI
// commands on stdin and answers on stdout (UTF-8). Its moves come from the position
// it was sent, through the project's own ShogiLib (Sfen, SPosition, MoveCheck): a move that mates, else the
// move that leaves the most material, else the first legal move in square order; `go mate` finds mates in
// one and in three.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ShogiLib;

namespace UsiEngine
{
    /// <summary>
    /// 代役のUSIエンジン
    /// </summary>
    public static class Program
    {
        /// <summary>駒の価値 (駒の値 &amp; 15 で引く。持ち駒は成っていない駒の値)</summary>
        private static readonly int[] Value = { 0, 100, 300, 400, 500, 600, 800, 1000, 0, 600, 600, 600, 600, 0, 1000, 1200 };

        private static readonly Dictionary<string, string> options = new Dictionary<string, string>();
        private static TextWriter output;
        private static SPosition position = new SPosition();
        /// <summary>go ponder / go infinite で ponderhit か stop を待っている bestmove</summary>
        private static string pending;
        private static long nodes;

        public static void Main()
        {
            output = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            var input = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false));
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                switch (t.FirstOrDefault())
                {
                    case "usi":
                        // Besides Style, MultiPV and Comment, the declared options are only stored
                        // by setoption and never read; a USI engine sizes its hash table from
                        // USI_Hash.
                        output.WriteLine("id name UsiEngine (stand-in)\nid author ShogiGUI project\n" +
                            "option name USI_Hash type spin default 16 min 1 max 1024\n" +
                            "option name USI_Ponder type check default false\n" +
                            "option name MultiPV type spin default 1 min 1 max 10\n" +
                            "option name Threads type spin default 1 min 1 max 8\n" +
                            "option name OwnBook type check default false\n" +
                            "option name Style type combo default Capture var Capture var First var Resign\n" +
                            "option name Comment type string default <empty>\n" +
                            "option name BookFile type filename default <empty>\nusiok");
                        break;
                    case "isready":
                        output.WriteLine("readyok");
                        break;
                    case "setoption":
                        int v = Array.IndexOf(t, "value");
                        if (t.Length > 2)
                            options[t[2]] = v < 0 ? string.Empty : string.Join(" ", t.Skip(v + 1));
                        break;
                    case "position":
                        try
                        {
                            var notation = new SNotation();
                            Sfen.LoadNotation(notation, line);
                            notation.Last();
                            position = notation.Position;
                        }
                        catch (NotationException)
                        {
                            position = null;
                        }
                        break;
                    case "go":
                        // go mate looks only for mates in one and three, with no time limit, and
                        // never answers timeout; a USI engine searches within the mate time it is
                        // given and may reply checkmate timeout.
                        if (t.Contains("mate"))
                            output.WriteLine("checkmate " + (position == null ? "nomate" : MoveText(MateMoves(position, 1) ?? MateMoves(position, 3)) ?? "nomate"));
                        else
                            Go(t.Contains("ponder") || t.Contains("infinite"));
                        break;
                    case "stop":
                    // A held bestmove is written as soon as ponderhit arrives; a USI engine goes
                    // on searching on its own clock after ponderhit.
                    case "ponderhit":
                        if (pending != null)
                            output.WriteLine(pending);
                        pending = null;
                        break;
                    case "quit":
                        return;
                }
            }
        }

        /// <summary>
        /// info を出し、bestmove を出す (hold なら stop/ponderhit まで取っておく)。
        /// </summary>
        private static void Go(bool hold)
        {
            string style = Option("Style", "Capture");
            List<MoveData> moves = position == null || style == "Resign" ? new List<MoveData>() : Ordered(position, style == "Capture");
            var watch = Stopwatch.StartNew();
            string best = "bestmove resign";
            if (moves.Count != 0)
            {
                output.WriteLine("info depth 1 currmove " + MoveText(moves.Take(1)));
                int multiPv = Math.Max(1, int.Parse(Option("MultiPV", "1")));
                for (int k = 0; k < multiPv && k < moves.Count; k++)
                {
                    SPosition after = Play(position, moves[k]);
                    List<MoveData> replies = Ordered(after, true);
                    var pv = new List<MoveData> { moves[k] };
                    string score = "mate 1";
                    if (replies.Count != 0 || !MoveCheck.IsCheck(after))
                    {
                        pv.AddRange(replies.Take(1));
                        score = "cp " + Material(after, position.Turn);
                    }
                    long ms = Math.Max(1, watch.ElapsedMilliseconds);
                    output.WriteLine("info depth 2 seldepth " + pv.Count + " time " + ms + " nodes " + nodes + " nps " + nodes * 1000 / ms +
                        " hashfull " + Math.Min(1000, nodes / 10) + " multipv " + (k + 1) + " score " + score + " pv " + MoveText(pv));
                    if (k == 0)
                        best = "bestmove " + MoveText(pv.Take(1)) + (pv.Count > 1 ? " ponder " + MoveText(pv.Skip(1)) : string.Empty);
                }
                output.WriteLine("info string " + Option("Comment", "合法手 " + moves.Count + " 手"));
            }
            if (hold)
                pending = best;
            else
                output.WriteLine(best);
        }

        private static string Option(string name, string defaultValue)
        {
            string v;
            return options.TryGetValue(name, out v) && v != string.Empty ? v : defaultValue;
        }

        /// <summary>
        /// 合法手 (盤上の移動を升目順に、次に打つ手)
        /// </summary>
        private static List<MoveData> Legal(SPosition pos)
        {
            var list = new List<MoveData>();
            for (int from = 0; from < Square.SquareNum; from++)
            {
                Piece p = pos.GetPiece(from);
                if (p.ColorOf() != pos.Turn)
                    continue;
                for (int to = 0; to < Square.SquareNum; to++)
                {
                    list.Add(new MoveData(MoveType.MoveMask) { FromSquare = from, ToSquare = to, Piece = p });
                    if (!MoveCheck.ForcePromotion(p, to))
                        list.Add(new MoveData(MoveType.MoveFlag) { FromSquare = from, ToSquare = to, Piece = p });
                }
            }
            for (int pt = (int)PieceType.FU; pt <= (int)PieceType.HI; pt++)
            {
                for (int to = 0; pos.GetHand(pos.Turn, pt) > 0 && to < Square.SquareNum; to++)
                    list.Add(new MoveData(MoveType.DropFlag) { ToSquare = to, Piece = PieceExtensions.MakePiece((PieceType)pt, pos.Turn) });
            }
            return list.Where(m => MoveCheck.IsValid(pos, m)).ToList();
        }

        /// <summary>
        /// 合法手を、詰ます手、残る駒の価値の順に並べる (byMaterial が false なら升目順のまま)。
        /// </summary>
        private static List<MoveData> Ordered(SPosition pos, bool byMaterial)
        {
            List<MoveData> moves = Legal(pos);
            if (!byMaterial)
                return moves;
            return moves.OrderByDescending(m =>
            {
                SPosition after = Play(pos, m);
                return MoveCheck.IsCheck(after) && Legal(after).Count == 0 ? int.MaxValue : Material(after, pos.Turn);
            }).ToList();
        }

        private static SPosition Play(SPosition pos, MoveData move)
        {
            nodes++;
            var after = (SPosition)pos.Clone();
            after.Move(new MoveData(move));
            return after;
        }

        /// <summary>
        /// color から見た駒の価値の差 (盤上と持ち駒)
        /// </summary>
        private static int Material(SPosition pos, PlayerColor color)
        {
            int sum = 0;
            for (int sq = 0; sq < Square.SquareNum; sq++)
            {
                Piece p = pos.GetPiece(sq);
                sum += p.ColorOf() == color ? Value[(int)p & 15] : -Value[(int)p & 15];
            }
            for (int i = (int)PieceType.FU; i <= (int)PieceType.HI; i++)
                sum += (pos.GetHand(color, i) - pos.GetHand(color.Opp(), i)) * Value[i];
            return sum;
        }

        /// <summary>
        /// 手番側が王手の連続で depth 手以内に詰ます手順 (受け方は最も長く逃れる)。無ければ null
        /// </summary>
        private static List<MoveData> MateMoves(SPosition pos, int depth)
        {
            foreach (MoveData m in Legal(pos))
            {
                SPosition after = Play(pos, m);
                if (!MoveCheck.IsCheck(after))
                    continue;
                List<MoveData> replies = Legal(after);
                if (replies.Count != 0 && depth < 3)
                    continue;
                List<MoveData> line = new List<MoveData>();
                foreach (MoveData r in replies)
                {
                    List<MoveData> rest = MateMoves(Play(after, r), depth - 2);
                    if (rest == null)
                    {
                        line = null;
                        break;
                    }
                    if (rest.Count + 1 > line.Count)
                        line = new[] { r }.Concat(rest).ToList();
                }
                if (line != null)
                    return new[] { m }.Concat(line).ToList();
            }
            return null;
        }

        /// <summary>
        /// USI の指し手 (7g7f、8h2b+、P*5e) を空白区切りで。null なら null
        /// </summary>
        private static string MoveText(IEnumerable<MoveData> moves)
        {
            Func<int, string> sq = s => (9 - s.FileOf()).ToString() + (char)('a' + s.RankOf());
            return moves == null ? null : string.Join(" ", moves.Select(m => (m.MoveType & MoveType.DropFlag) != 0
                ? "PLNSGBR"[(int)m.Piece.TypeOf() - 1] + "*" + sq(m.ToSquare)
                : sq(m.FromSquare) + sq(m.ToSquare) + ((m.MoveType & MoveType.Promotion) != 0 ? "+" : string.Empty)));
        }
    }
}
