/*
 * Extension methods that fold engine output into a ThinkInfo. The main Add walks the token objects
 * of one info message and builds at most one ThinkInfoItem. It copies depth, time, nodes and score
 * into the ThinkInfo summary only when the message is multi-PV rank 1. The other Add, AddCheckMate
 * and AddThreatMate each build a line from a single move or a mate-search result. Each new line
 * goes to the front of Items, so the list runs newest first. Moves are converted by
 * MoveDataFromUSIMove against a cloned position that is advanced move by move. The first PV or
 * mate result also stores the position and move node in the ThinkInfo, so later lines replay from
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ShogiLib;

namespace ShogiGUI
{
    public static class ThinkInfoFromUSIInfoExtentions
    {
        /// <summary>
        /// 思考情報に読み筋かdepthなどの情報を追加します。
        /// </summary>
        /// <param name="thinkInfo">更新する思考情報</param>
        /// <param name="infoList">思考に対する出力メッセージのリスト</param>
        public static void Add(this ThinkInfo thinkInfo, List<Object> infoList, SPosition position, MoveNode movenode, bool rev)
        {
            // infoをセットする構造体
            ThinkInfoItem item = null;

            // multiPv番号を取得する
            int multiPvNum = 1;
            // The rank is found in a separate first pass because the multipv token may come after
            // depth, time or score tokens in the list, and the summary copies below must know the
            // rank before they run. It stays 1 when absent.
            foreach (Object x in infoList)
            {
                if (x.GetType() == typeof(USIInfoMultiPv))
                {
                    multiPvNum = ((USIInfoMultiPv)x).MultiPv;
                    break;
                }
            }

            // Depth, time, nodes, score, string, multipv, PV and bound tokens all write into the
            // one shared line. The line is created lazily by whichever of them comes first.
            foreach (Object x in infoList)
            {
                if (x.GetType() == typeof(USIBestMove))
                {
                    // Best-move objects in the list carry nothing for the line and are skipped.
                    continue;
                }
                else if (x.GetType() == typeof(USIInfoDepth))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    item.Depth = ((USIInfoDepth)x).Depth;
                    if (multiPvNum == 1)
                    {
                        thinkInfo.Depth = item.Depth;
                    }
                }
                else if (x.GetType() == typeof(USIInfoSelDepth))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    item.SelDepth = ((USIInfoSelDepth)x).Depth;
                    if (multiPvNum == 1)
                    {
                        thinkInfo.SelDepth = item.SelDepth;
                    }
                }
                else if (x.GetType() == typeof(USIInfoTime))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    item.Time = ((USIInfoTime)x).Time;
                    if (multiPvNum == 1)
                    {
                        thinkInfo.Time = item.Time;
                    }
                }
                else if (x.GetType() == typeof(USIInfoNodes))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    item.Nodes = ((USIInfoNodes)x).Nodes;
                    if (multiPvNum == 1)
                    {
                        thinkInfo.Nodes = item.Nodes;
                    }
                }
                else if (x.GetType() == typeof(USIInfoScoreCP))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    item.Eval = ((USIInfoScoreCP)x).Score;
                    item.EvalText = ((USIInfoScoreCP)x).Text;
                    if (rev)
                    {
                        // 評価値を反転する
                        item.Eval = -item.Eval;
                    }

                    // The summary score is only taken from the rank-1 line, so lower-ranked lines
                    // never overwrite it.
                    if (multiPvNum == 1)
                    {
                        thinkInfo.Eval = item.Eval;
                    }
                }
                else if (x.GetType() == typeof(USIInfoScoreMate))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }

                    ThinkInfoMate mate = new ThinkInfoMate();
                    mate.CheckMate = ThinkInfoCheckMate.MATE;
                    mate.Eval = ((USIInfoScoreMate)x).Mate;
                    if (rev)
                    {
                        // 評価値を反転する
                        mate.Eval = -mate.Eval;
                    }
                    // Num is taken from the Score field and the sign from the Mate field, matching
                    // how ThinkInfoMate uses Num as a distance and Eval only for its sign.
                    mate.Num = ((USIInfoScoreMate)x).Score;
                    item.Mate = mate;

                    if (multiPvNum == 1)
                    {
                        // Maps a mate to a large score whose size shrinks with distance. Example:
                        // Num 5 with a negative mate.Eval gives 32000 - 5 = 31995, stored as
                        // -31995.
                        int val = 32000 - mate.Num;
                        thinkInfo.Eval = mate.Eval < 0 ? -val : val;
                    }
                }
                else if (x.GetType() == typeof(USIInfoString))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    item.Message = ((USIInfoString)x).Message;
                }
                else if (x.GetType() == typeof(USIInfoHashFull))
                {
                    // Hash fill, speed and the current move update only the summary and never
                    // create a line, so a message with just these tokens adds nothing to Items.
                    thinkInfo.Hash = ((USIInfoHashFull)x).Permil;
                }
                else if (x.GetType() == typeof(USIInfoNps))
                {
                    thinkInfo.Nps = ((USIInfoNps)x).Nps;
                }
                else if (x.GetType() == typeof(USIInfoCurMove))
                {
                    // The current move is converted against the position passed in, not the stored
                    // Position.
                    thinkInfo.Search = MoveDataFromUSIMove(((USIInfoCurMove)x).Move, position);
                }
                else if (x.GetType() == typeof(USIInfoMultiPv))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    item.MultiPv = ((USIInfoMultiPv)x).MultiPv;
                }
                else if (x.GetType() == typeof(USIInfoPv))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    // Only the first PV fixes Position and MoveNode. Later PV lines are replayed
                    // from that stored position even if a different position is passed.
                    if (thinkInfo.Position == null)
                    {
                        thinkInfo.Position = (SPosition)position.Clone();
                        thinkInfo.MoveNode = new MoveNode(movenode);
                    }
                    // A clone is replayed so the stored Position is not changed. If a predicted
                    // reply is set, it is played first, so the PV moves are read in the position
                    // after that reply.
                    SPosition pos = (SPosition)thinkInfo.Position.Clone();
                    if (thinkInfo.Ponder != null)
                    {
                        pos.Move(thinkInfo.Ponder);
                    }
                    // A fresh list replaces any PV set earlier in the same message.
                    item.MoveDataList = new List<MoveDataEx>();
                    foreach (USIMove move in ((USIInfoPv)x).Moves)
                    {
                        MoveDataEx m = MoveDataFromUSIMove(move, pos);

                        // 不正な手が入っていたら読み筋を放棄する
                        if (m.MoveType.IsMove() && !MoveCheck.IsValidLight(pos, m))
                        {
                            break;
                        }

                        item.MoveDataList.Add(m);
                        // Only board moves change the position, so the turn used for later drops
                        // and piece lookups stays in step with the moves played.
                        if (m.MoveType.IsMove())
                        {
                            pos.Move(m);
                        }
                    }
                }
                else if (x.GetType() == typeof(USIInfoScoreFlag))
                {
                    if (item == null)
                    {
                        item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
                    }
                    switch (((USIInfoScoreFlag)x).Flag)
                    {
                        case USIScoreFlag.FAIL_HIGH:
                            item.ScoreFlag = ThinkInfoScoreFlag.FAIL_HIGH;
                            break;
                        case USIScoreFlag.FAIL_LOW:
                            item.ScoreFlag = ThinkInfoScoreFlag.FAIL_LOW;
                            break;
                        default:
                            item.ScoreFlag = ThinkInfoScoreFlag.NONE;
                            break;
                    }
                }
            }

            // infoを逆順に追加
            if (item != null)
            {
                // A line is kept only if it has a PV (even an empty one), a message or a mate. A
                // line with just depth or score is dropped, although its rank-1 values were
                // already copied into the summary.
                if (item.MoveDataList != null || item.Message != null || item.HasMate())
                {
                    // Inserting at index 0 keeps Items newest first.
                    thinkInfo.Items.Insert(0, item);
                }
            }
        }

        /// <summary>
        /// Records one move as its own line and copies the summary score into it when one exists.
        /// </summary>
        public static void Add(this ThinkInfo thinkInfo, MoveDataEx moveData, SPosition position, bool rev)
        {
            ThinkInfoItem item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
            item.MoveDataList = new List<MoveDataEx>();
            item.MoveDataList.Add(moveData);
            if (thinkInfo.HasEval)
            {
                item.Eval = thinkInfo.Eval;
            }
            // A resign move (ResultFlag) with no score yet is turned into a decided result: rev
            // true gives +32000, otherwise -32000. That value is written to both the summary and
            // the line's mate.
            if (moveData.MoveType == MoveType.ResultFlag && !thinkInfo.HasEval)
            {
                thinkInfo.Eval = rev ? 32000 : -32000;
                ThinkInfoMate mate = new ThinkInfoMate();
                mate.CheckMate = ThinkInfoCheckMate.MATE;
                mate.Eval = thinkInfo.Eval;
                item.Mate = mate;
            }
            thinkInfo.Items.Insert(0, item);
        }

        public static void AddCheckMate(this ThinkInfo thinkInfo, USICheckMate checkmate, SPosition position, MoveNode moveNode)
        {
            // The switch has no default, so any other result value leaves the previous CheckMate
            // status unchanged.
            switch (checkmate.Result)
            {
                case USICheckMateResult.MATE:
                    thinkInfo.CheckMate = ThinkInfoCheckMate.MATE;
                    break;
                case USICheckMateResult.NOMATE:
                    thinkInfo.CheckMate = ThinkInfoCheckMate.NOMATE;
                    break;
                case USICheckMateResult.NOT_SUPPORTED:
                    thinkInfo.CheckMate = ThinkInfoCheckMate.NOT_SUPPORTED;
                    break;
                case USICheckMateResult.TIMEOUT:
                    thinkInfo.CheckMate = ThinkInfoCheckMate.TIMEOUT;
                    break;
            }
            ThinkInfoItem item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
            ThinkInfoMate mate = new ThinkInfoMate();
            mate.CheckMate = thinkInfo.CheckMate;
            if (checkmate.Moves != null)
            {
                // Moves are replayed from the given position, and the predicted reply is not
                // applied first, unlike the PV path. Position and MoveNode are recorded only if no
                // earlier line set them.
                SPosition pos = (SPosition)position.Clone();
                if (thinkInfo.Position == null)
                {
                    thinkInfo.Position = (SPosition)pos.Clone();
                    thinkInfo.MoveNode = new MoveNode(moveNode);
                }
                item.MoveDataList = new List<MoveDataEx>();
                foreach (USIMove move in checkmate.Moves)
                {
                    MoveDataEx m = MoveDataFromUSIMove(move, pos);

                    // 不正な手が入っていたら読み筋を放棄する
                    if (m.MoveType.IsMove() && !MoveCheck.IsValidLight(pos, m))
                    {
                        break;
                    }

                    item.MoveDataList.Add(m);
                    if (m.MoveType.IsMove())
                    {
                        pos.Move(m);
                    }
                }
                // The distance is the number of moves kept, so a sequence cut short by an invalid
                // move gives a shorter count.
                mate.Num = thinkInfo.CheckMateNum = item.MoveDataList.Count;
            }
            if (checkmate.Result == USICheckMateResult.MATE)
            {
                // The winner starts as the side to move and switches to the opponent when the kept
                // move count is even and above 0. Example: Black to move with 3 moves gives Black
                // and +32000; with 2 moves it gives White and -32000. With no moves, Black to move
                // gives +32000.
                PlayerColor turn = position.Turn;
                if (mate.Num > 0 && mate.Num % 2 == 0)
                {
                    turn = turn.Opp();
                }
                if (turn == PlayerColor.White)
                {
                    mate.Eval = -32000;
                }
                else
                {
                    mate.Eval = 32000;
                }
            }
            else
            {
                // Non-mate results get Eval 0, which ThinkInfoMate.ToString and GetEvalString read
                // as threat-mate or no-mate text, never as a win.
                mate.Eval = 0;
            }
            item.Mate = mate;
            thinkInfo.Items.Insert(0, item);
        }

        /// <summary>
        /// Like AddCheckMate, but a MATE result is recorded as THREAT_MATE and Eval is always 0, so
        /// the line is shown as a threat and not as a decided win.
        /// </summary>
        public static void AddThreatMate(this ThinkInfo thinkInfo, USICheckMate checkmate, SPosition position, MoveNode moveNode)
        {
            switch (checkmate.Result)
            {
                case USICheckMateResult.MATE:
                    thinkInfo.CheckMate = ThinkInfoCheckMate.THREAT_MATE;
                    break;
                case USICheckMateResult.NOMATE:
                    thinkInfo.CheckMate = ThinkInfoCheckMate.NOMATE;
                    break;
                case USICheckMateResult.NOT_SUPPORTED:
                    thinkInfo.CheckMate = ThinkInfoCheckMate.NOT_SUPPORTED;
                    break;
                case USICheckMateResult.TIMEOUT:
                    thinkInfo.CheckMate = ThinkInfoCheckMate.TIMEOUT;
                    break;
            }
            ThinkInfoItem item = new ThinkInfoItem(ThinkInfo.NextTransactionNo());
            ThinkInfoMate mate = new ThinkInfoMate();
            mate.CheckMate = thinkInfo.CheckMate;
            mate.Eval = 0;
            if (checkmate.Moves != null)
            {
                SPosition pos = (SPosition)position.Clone();
                if (thinkInfo.Position == null)
                {
                    thinkInfo.Position = (SPosition)pos.Clone();
                    thinkInfo.MoveNode = new MoveNode(moveNode);
                }
                item.MoveDataList = new List<MoveDataEx>();

                // nullmove
                MoveDataEx m = new MoveDataEx(MoveType.Pass);
                // The pass is tagged with the side to move and played first, so the returned moves
                // are read as played after that side passes. It also counts toward Num: 3 returned
                // moves give Num 4.
                m.Piece |= PieceExtensions.PieceFlagFromColor(pos.Turn);
                item.MoveDataList.Add(m);
                pos.Move(m);

                // move
                foreach (USIMove move in checkmate.Moves)
                {
                    m = MoveDataFromUSIMove(move, pos);
                    item.MoveDataList.Add(m);
                    if (m.MoveType.IsMove())
                    {
                        pos.Move(m);
                    }
                }
                mate.Num = thinkInfo.CheckMateNum = item.MoveDataList.Count;
            }
            item.Mate = mate;
            thinkInfo.Items.Insert(0, item);
        }

        /// <summary>
        /// 予想手をponderにセットする
        /// </summary>
        public static void AddPonder(this ThinkInfo thinkInfo, MoveData ponder, SPosition position)
        {
            // ponderがnullのときは、Ponderを消去
            if (ponder == null)
            {
                thinkInfo.Ponder = null;
                return;
            }

            // USIとGUIのMoveTypeを合わせる
            thinkInfo.Ponder = new MoveData(ponder);
            // Only board moves are enriched: the piece comes from the origin square, Same is set
            // when the target equals the previous non-pass move's target, Capture records the
            // piece on the target, and Unpromotion is set when IsNotPromotion holds. Drops keep
            // the flags they came with.
            if (thinkInfo.Ponder.MoveType.HasFlag(MoveType.MoveFlag))
            {
                thinkInfo.Ponder.Piece = position.GetPiece(thinkInfo.Ponder.FromSquare);
                if (position.MoveLast.MoveType.IsMoveWithoutPass() && thinkInfo.Ponder.ToSquare == position.MoveLast.ToSquare)
                {
                    thinkInfo.Ponder.MoveType |= MoveType.Same;
                }
                if (position.GetPiece(thinkInfo.Ponder.ToSquare) != Piece.None)
                {
                    thinkInfo.Ponder.MoveType |= MoveType.Capture;
                    thinkInfo.Ponder.CapturePiece = position.GetPiece(thinkInfo.Ponder.ToSquare);
                }
                if (thinkInfo.Ponder.IsNotPromotion())
                {
                    thinkInfo.Ponder.MoveType |= MoveType.Unpromotion;
                }
            }
        }

        /// <summary>
        /// Converts one engine move into the GUI's move form in the given position. Types not
        /// listed in the switch return a MoveDataEx with its default type.
        /// </summary>
        private static MoveDataEx MoveDataFromUSIMove(USIMove move, SPosition position)
        {
            MoveDataEx m = new MoveDataEx();
            switch (move.MoveType)
            {
                case USIMoveType.RESIGN:
                    m.MoveType = MoveType.ResultFlag;
                    break;
                case USIMoveType.WIN:
                    m.MoveType = MoveType.WinNyugyoku;
                    break;
                case USIMoveType.PASS:
                    m.MoveType = MoveType.Pass;
                    break;
                case USIMoveType.DROP:
                    m.MoveType = MoveType.DropFlag;
                    // USI file and rank numbers are mapped through Square.ToFile and Square.ToRank
                    // before the square is built.
                    m.ToSquare = Square.Make(Square.ToFile(move.ToSuji), Square.ToRank(move.ToDan));
                    // The dropped piece type gets the color flag of the side to move.
                    m.Piece = (Piece)((byte)move.Piece | (byte)PieceExtensions.PieceFlagFromColor(position.Turn));
                    m.Action = m.GetAction(position);
                    break;
                case USIMoveType.MOVE:
                case USIMoveType.PROMOTION_FLAG:
                    m.MoveType = MoveType.MoveFlag;
                    m.FromSquare = Square.Make(Square.ToFile(move.FromSuji), Square.ToRank(move.FromDan));
                    m.ToSquare = Square.Make(Square.ToFile(move.ToSuji), Square.ToRank(move.ToDan));
                    // The moving piece is read from the origin square, so the position must be the
                    // one before this move.
                    m.Piece = position.GetPiece(m.FromSquare);
                    // Promotion is tested as a flag. It replaces the plain move type with MoveMask
                    // before the Same, Capture and Unpromotion bits are added.
                    if (move.MoveType.HasFlag(USIMoveType.PROMOTION_FLAG))
                    {
                        m.MoveType = MoveType.MoveMask;
                    }
                    // Same marks a move that lands on the previous move's target square.
                    if (position.MoveLast.MoveType.IsMove() && m.ToSquare == position.MoveLast.ToSquare)
                    {
                        m.MoveType |= MoveType.Same;
                    }
                    if (position.GetPiece(m.ToSquare) != Piece.None)
                    {
                        m.MoveType |= MoveType.Capture;
                        m.CapturePiece = position.GetPiece(m.ToSquare);
                    }
                    if (m.IsNotPromotion())
                    {
                        m.MoveType |= MoveType.Unpromotion;
                    }
                    // The action is derived only after all type flags are set, since it is
                    // computed from the finished move.
                    m.Action = m.GetAction(position);
                    break;
                case USIMoveType.Repetation:
                    m.MoveType = MoveType.Repetition;
                    break;
                case USIMoveType.RepSup:
                    m.MoveType = MoveType.RepeSup;
                    break;
                case USIMoveType.RepInf:
                    m.MoveType = MoveType.RepeInf;
                    break;
            }
            return m;
        }
    }
}
