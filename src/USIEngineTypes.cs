/*
 * Shared types for talking to a USI shogi engine. They cover the result and command enums, event
 * argument classes that pair a transaction number with a best move, an info line or a checkmate
 * result, and value classes for parsed engine output. USIEngineGoOption holds the search limits
 * and builds one go command string through ToGoCommand. USIMove.Parse turns one USI move token
 * into a move type and board coordinates, with suji and dan from 1 to 9, or returns null. The
 * bestmove, checkmate, curmove and pv types hold one or more of these parsed moves.
 */
using System;
using System.Collections.Generic;

namespace ShogiGUI
{
    /// <summary>USIエンジンとの通信結果</summary>
    public enum USIEngineError
    {
        NO_ERROR = 0,
        /// <summary>
        /// Error_No is an alias with the same value 0 as NO_ERROR, so a switch cannot list both as
        /// separate cases.
        /// </summary>
        Error_No = NO_ERROR,
        /// <summary>プロセスを起動できない</summary>
        START_FAILED,
        /// <summary>usiok/readyokが来ない</summary>
        TIMEOUT,
        /// <summary>接続していない、またはエンジンが終了した</summary>
        NOT_CONNECTED,
        /// <summary>待ちを中断した</summary>
        CANCELED,
    }

    /// <summary>goの種類</summary>
    public enum USIEngineGoType
    {
        /// <summary>
        /// NORMAL is 0, so it is the GoType of every USIEngineGoOption built by the first two
        /// constructors.
        /// </summary>
        NORMAL,
        MATE,
    }

    /// <summary>USIエンジンへのコマンド (USIEngineEventArgs用)</summary>
    public enum USIEngineCommand
    {
        Connect,
        Go,
        Quit,
    }

    /// <summary>エンジンスレッドへのコマンド</summary>
    public enum EngineCommand
    {
        CheckEngine,
        Connect,
        Go,
        GetInfo,
        BookMove,
        Quit,
        ThreadEnd,
    }

    /// <summary>エンジンとの入出力の文字コード</summary>
    public enum EngineEncording
    {
        /// <summary>システム既定</summary>
        Default,
        ShiftJIS,
        UTF8,
    }

    /// <summary>対局結果 (PlayerResultと同じ値)</summary>
    public enum USIGameResult
    {
        Win,
        Lose,
        Draw,
    }

    /// <summary>オプションの型</summary>
    public enum USIOptionType
    {
        CHECK,
        SPIN,
        COMBO,
        BUTTON,
        STRING,
        FILENAME,
    }

    /// <summary>駒 (値はShogiLibの先手の駒と同じ)</summary>
    public enum USIPiece : byte
    {
        /// <summary>
        /// NO_PIECE is 0, so an unset Piece field reads as NO_PIECE. Parse leaves it so for board
        /// moves and uses it to reject drop letters it cannot map.
        /// </summary>
        NO_PIECE,
        P,
        L,
        N,
        S,
        G,
        B,
        R,
        K,
    }

    /// <summary>指し手の種類</summary>
    [Flags]
    public enum USIMoveType
    {
        /// <summary>
        /// MOVE is 0, so a plain board move has no bit set and HasFlag(MOVE) is true for every
        /// value. Parse assigns a single value rather than OR-ing flags: a promoting board move is
        /// PROMOTION_FLAG alone, and a drop is DROP alone.
        /// </summary>
        MOVE = 0,
        PROMOTION_FLAG = 1,
        DROP = 2,
        RESIGN = 4,
        WIN = 8,
        PASS = 16,
        Repetation = 32,
        RepSup = 64,
        RepInf = 128,
    }

    /// <summary>評価値の境界</summary>
    public enum USIScoreFlag
    {
        NONE,
        FAIL_HIGH,
        FAIL_LOW,
    }

    /// <summary>詰み探索の結果</summary>
    public enum USICheckMateResult
    {
        MATE,
        NOMATE,
        NOT_SUPPORTED,
        TIMEOUT,
    }

    public delegate void EngineThreadEventHandler(object sender, EngineThreadEventArgs e);
    public delegate void USIEngineBestMoveRecievedEventHandler(object sender, USIEngineBestMoveRecievedEventArgs e);
    public delegate void USIEngineInformationReceivedEventHandler(object sender, USIEngineInformationRecievedEventArgs e);
    public delegate void USIEngineCheckMateRecievedEventHandler(object sender, USIEngineCheckMateRecievedEventArgs e);

    public class USIEngineBestMoveRecievedEventArgs : EventArgs
    {
        public int TransactionNo;
        public USIBestMove BestMove;
        public USIEngineBestMoveRecievedEventArgs(int transactionNo, USIBestMove bestMove) { TransactionNo = transactionNo; BestMove = bestMove; }
    }

    public class USIEngineInformationRecievedEventArgs : EventArgs
    {
        public int TransactionNo;
        /// <summary>info 1行分のUSIInfo*オブジェクト</summary>
        public List<object> InfoList;
        public USIEngineInformationRecievedEventArgs(int transactionNo, List<object> infoList) { TransactionNo = transactionNo; InfoList = infoList; }
    }

    public class USIEngineCheckMateRecievedEventArgs : EventArgs
    {
        public int TransactionNo;
        public USICheckMate CheckMate;
        public USIEngineCheckMateRecievedEventArgs(int transactionNo, USICheckMate checkMate) { TransactionNo = transactionNo; CheckMate = checkMate; }
    }

    /// <summary>
    /// goコマンドの条件
    /// </summary>
    public class USIEngineGoOption
    {
        public USIEngineGoType GoType;
        /// <summary>対局用の持ち時間[ms] (nullなら検討用)</summary>
        public int? BTime, WTime, Byoyomi;
        /// <summary>検討用の制限 (nullは制限なし)、詰み探索では時間[ms]</summary>
        public long? Time, Nodes, Depth;
        /// <summary>
        /// Adds " ponder" after "go" for normal searches; the mate branch of ToGoCommand ignores
        /// it.
        /// </summary>
        public bool Ponder;
        /// <summary>空ならstartpos</summary>
        public string Sfen = string.Empty;
        /// <summary>空白区切りのUSIの指し手</summary>
        public string Moves = string.Empty;

        /// <summary>
        /// Game-clock form. ToGoCommand then emits the three clocks and ignores Time, Nodes and
        /// Depth.
        /// </summary>
        public USIEngineGoOption(int btime, int wtime, int byoyomi) { BTime = btime; WTime = wtime; Byoyomi = byoyomi; }

        /// <summary>
        /// Analysis form. Each null limit is left out of the command, and all three null gives "go
        /// infinite".
        /// </summary>
        public USIEngineGoOption(long? time, long? nodes, long? depth) { Time = time; Nodes = nodes; Depth = depth; }

        /// <summary>
        /// With MATE, time becomes the go mate limit. With NORMAL it is sent as byoyomi, as in the
        /// analysis form.
        /// </summary>
        public USIEngineGoOption(USIEngineGoType type, int time) { GoType = type; Time = time; }

        /// <summary>
        /// goコマンドの文字列を返します。
        /// </summary>
        public string ToGoCommand()
        {
            // Time > 0 is false for null, so a null or non-positive Time gives "go mate infinite",
            // while Time 5000 gives "go mate 5000". Ponder, Nodes and Depth play no part here.
            if (GoType == USIEngineGoType.MATE)
                return "go mate " + (Time > 0 ? Time.ToString() : "infinite");
            string s = "go" + (Ponder ? " ponder" : string.Empty);
            // Returns at once. For example, BTime 60000, WTime 55000, Byoyomi 10000 and Ponder set
            // give "go ponder btime 60000 wtime 55000 byoyomi 10000".
            if (BTime != null)
                return s + " btime " + BTime + " wtime " + WTime + " byoyomi " + Byoyomi;
            // An analysis time limit is sent as byoyomi with both clocks at zero. So Time 3000
            // with Depth 20 and no Nodes gives "go btime 0 wtime 0 byoyomi 3000 depth 20".
            if (Time != null)
                s += " btime 0 wtime 0 byoyomi " + Time;
            if (Nodes != null)
                s += " nodes " + Nodes;
            if (Depth != null)
                s += " depth " + Depth;
            // Only a bare "go" is widened to "go infinite". Ponder with no limits stays "go
            // ponder".
            return s == "go" ? "go infinite" : s;
        }
    }

    /// <summary>
    /// USIの指し手
    /// </summary>
    public class USIMove
    {
        public USIMoveType MoveType;
        public int FromSuji, FromDan, ToSuji, ToDan;
        public USIPiece Piece;

        /// <summary>
        /// 7g7f, 8h2b+, P*5e, resign などを解析します。解析できなければnull
        /// </summary>
        public static USIMove Parse(string s)
        {
            var m = new USIMove();
            // Special tokens are matched first. Each returns a move with only MoveType set and all
            // coordinates 0; "pass" and "0000" both map to PASS.
            switch (s)
            {
                case "resign": m.MoveType = USIMoveType.RESIGN; return m;
                case "win": m.MoveType = USIMoveType.WIN; return m;
                case "pass":
                case "0000": m.MoveType = USIMoveType.PASS; return m;
                case "rep_draw": m.MoveType = USIMoveType.Repetation; return m;
                case "rep_sup": m.MoveType = USIMoveType.RepSup; return m;
                case "rep_inf": m.MoveType = USIMoveType.RepInf; return m;
            }
            // A token shorter than four characters that is not special, such as "7g7", gives null.
            if (s.Length < 4)
                return null;
            // A drop such as "P*5e" takes its piece from the first letter through PieceFromChar
            // and leaves the From coordinates at 0. A letter that yields NO_PIECE or a king gives
            // null.
            if (s[1] == '*')
            {
                m.MoveType = USIMoveType.DROP;
                m.Piece = USIPieceExtentions.PieceFromChar(s[0]);
                if (m.Piece == USIPiece.NO_PIECE || m.Piece == USIPiece.K)
                    return null;
            }
            else
            {
                // Suji is a digit and dan a letter counted from 'a' as 1. So "7g7f" gives from 7,7
                // and to 7,6, and a digit or letter outside 1..9 fails OnBoard and gives null.
                m.FromSuji = s[0] - '0';
                m.FromDan = s[1] - 'a' + 1;
                if (!OnBoard(m.FromSuji, m.FromDan))
                    return null;
                // Only a '+' in the fifth place marks promotion, so "8h2b+" is PROMOTION_FLAG from
                // 8,8 to 2,2. Characters after the fourth are not otherwise examined.
                if (s.Length > 4 && s[4] == '+')
                    m.MoveType = USIMoveType.PROMOTION_FLAG;
            }
            // Drops and board moves share this step: the destination comes from the third and
            // fourth characters and is checked the same way.
            m.ToSuji = s[2] - '0';
            m.ToDan = s[3] - 'a' + 1;
            return OnBoard(m.ToSuji, m.ToDan) ? m : null;
        }

        private static bool OnBoard(int suji, int dan)
        {
            return suji >= 1 && suji <= 9 && dan >= 1 && dan <= 9;
        }
    }

    /// <summary>bestmove</summary>
    public class USIBestMove
    {
        public USIMove Move;
        /// <summary>予想手 (無ければnull)</summary>
        public USIMove Ponder;
        public USIBestMove(USIMove move, USIMove ponder) { Move = move; Ponder = ponder; }
    }

    /// <summary>checkmate</summary>
    public class USICheckMate
    {
        public USICheckMateResult Result;
        /// <summary>詰み手順 (無ければnull)</summary>
        public List<USIMove> Moves;
        public USICheckMate(USICheckMateResult result, List<USIMove> moves) { Result = result; Moves = moves; }
    }

    public class USIInfoDepth
    {
        public int Depth;
        public USIInfoDepth(int depth) { Depth = depth; }
    }

    public class USIInfoNodes
    {
        public long Nodes;
        public USIInfoNodes(long nodes) { Nodes = nodes; }
    }

    public class USIInfoNps
    {
        public int Nps;
        public USIInfoNps(int nps) { Nps = nps; }
    }

    public class USIInfoHashFull
    {
        /// <summary>使用率[‰]</summary>
        public int Permil;
        public USIInfoHashFull(int permil) { Permil = permil; }
    }

    public class USIInfoScoreCP
    {
        public int Score;
        /// <summary>数値の後ろに続く文字 (無ければnull)</summary>
        public string Text;
        public USIInfoScoreCP(int score, string text) { Score = score; Text = text; }
    }

    public class USIInfoScoreMate
    {
        /// <summary>手番側が詰ますなら+32000、詰まされるなら-32000</summary>
        public int Mate;
        /// <summary>詰みまでの手数 (不明なら0)</summary>
        public int Score;
        public USIInfoScoreMate(int mate, int score) { Mate = mate; Score = score; }
    }

    public class USIInfoScoreFlag
    {
        public USIScoreFlag Flag;
        public USIInfoScoreFlag(USIScoreFlag flag) { Flag = flag; }
    }

    public class USIInfoCurMove
    {
        public USIMove Move;
        public USIInfoCurMove(USIMove move) { Move = move; }
    }

    public class USIInfoMultiPv
    {
        public int MultiPv;
        public USIInfoMultiPv(int multiPv) { MultiPv = multiPv; }
    }

    public class USIInfoPv
    {
        public List<USIMove> Moves;
        public USIInfoPv(List<USIMove> moves) { Moves = moves; }
    }
}
