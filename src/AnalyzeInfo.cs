/*
 * Holds automatic-analysis results per position in a list sorted by move number, and tallies for
 * each side how the played moves compared with the engine. Add creates or reuses an entry, clears
 * its content and gives it a new transaction number. Total rebuilds both tallies from scratch,
 * passing each played move whose previous move number also has a node to AnalyzeMoveInfo.Add,
 * which counts matches and bins the loss.
 */
using System;
using System.Collections.Generic;
using ShogiGUI;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 自動解析の1局面分の結果 (Number 手目の後の局面)
    /// </summary>
    public class AnalyzeInfo
    {
        public int Number;

        /// <summary>
        /// 内容を入れ直すたびに新しくなる番号
        /// </summary>
        public int TransactionNo;

        /// <summary>
        /// Number 手目の節 (次の手の場所取りのときは null)
        /// </summary>
        public MoveNode MoveData;

        /// <summary>
        /// 1位の読み筋
        /// </summary>
        public ThinkInfoItem ThinkInfo { get; set; }

        /// <summary>
        /// 全順位の読み筋 (0 番が1位)
        /// </summary>
        public List<ThinkInfoItem> Items { get; } = new List<ThinkInfoItem>();
    }

    /// <summary>
    /// 一方の指し手の集計。損は指した側から見た評価値の下がり幅
    /// </summary>
    public class AnalyzeMoveInfo
    {
        /// <summary>集計した指し手の数</summary>
        public int Count;

        /// <summary>最善手と一致した数</summary>
        public int Matches;

        /// <summary>最善手以外の候補手と一致した数</summary>
        public int SecondMatch;

        /// <summary>Moves[i] は損が (10 - i) * 100 未満の手の数 (Moves[9] は 100 未満、Moves[8] は 200 未満)</summary>
        public int[] Moves = new int[10];

        /// <summary>指す前の評価値の絶対値が 700 以下の手の数、その損の合計、うち疑問手・悪手の数</summary>
        public int BadMoves700, BadTotal700, BadCount700;

        /// <summary>同じく 1500 以下</summary>
        public int BadMoves1500, BadTotal1500, BadCount1500;

        /// <summary>
        /// Called from Total; node.Parent is read only once node.HasScore is true.
        /// </summary>
        internal void Add(MoveNode node)
        {
            Count++;
            if (node.BestMove == MoveMatche.Best)
            {
                Matches++;
            }
            else if (node.BestMove == MoveMatche.Better)
            {
                SecondMatch++;
            }
            if (!node.HasScore || !node.Parent.HasScore)
            {
                return;
            }
            // Losses are the negated move value, clamped at 0, so a gain counts as no loss; a move
            // value of -250 gives loss 250.
            int loss = Math.Max(0, -node.GetMoveValuel(node.Parent));
            // The bins are cumulative: loss 250 increments Moves[0] through Moves[7] (limits 1000
            // down to 300), not Moves[8] (200) or Moves[9] (100).
            for (int i = 0; i < Moves.Length; i++)
            {
                if (loss < (10 - i) * 100)
                {
                    Moves[i]++;
                }
            }
            MoveEval eval = node.GetMoveEval(node.Parent);
            int bad = eval == MoveEval.Bad || eval == MoveEval.Blunder ? 1 : 0;
            // The band uses the score before the move; the 700 band lies inside the 1500 band, so
            // a move at 500 counts in both.
            int score = Math.Abs(node.Parent.Score);
            if (score <= 700)
            {
                BadMoves700++;
                BadTotal700 += loss;
                BadCount700 += bad;
            }
            if (score <= 1500)
            {
                BadMoves1500++;
                BadTotal1500 += loss;
                BadCount1500 += bad;
            }
        }
    }
}

namespace ShogiAnalyzer
{
    /// <summary>
    /// 自動解析の結果 (キーは手数)
    /// </summary>
    public class AnalyzeInfoList : SortedList<int, AnalyzeInfo>
    {
        public string EngineName { get; set; } = string.Empty;

        /// <summary>
        /// 解析結果を棋譜のコメントにも書いている
        /// </summary>
        public bool NotationFlag { get; set; }

        public AnalyzeMoveInfo BlackMoveInfo { get; private set; } = new AnalyzeMoveInfo();

        public AnalyzeMoveInfo WhiteMoveInfo { get; private set; } = new AnalyzeMoveInfo();

        /// <summary>
        /// New tally objects replace the old ones, so a reference taken earlier keeps its old
        /// counts.
        /// </summary>
        public void ClearAll()
        {
            Clear();
            NotationFlag = false;
            BlackMoveInfo = new AnalyzeMoveInfo();
            WhiteMoveInfo = new AnalyzeMoveInfo();
        }

        /// <summary>
        /// number 手目の結果を新しくする (すでにあれば入れ直す)
        /// </summary>
        public AnalyzeInfo Add(int number, MoveNode node)
        {
            // An existing entry is reused as the same object, so holders of it see the new
            // content; the fresh TransactionNo tells the refills apart.
            AnalyzeInfo info = GetInfo(number);
            if (info == null)
            {
                info = new AnalyzeInfo { Number = number };
                base.Add(number, info);
            }
            info.MoveData = node;
            info.ThinkInfo = null;
            info.Items.Clear();
            info.TransactionNo = ThinkInfo.NextTransactionNo();
            return info;
        }

        public AnalyzeInfo GetInfo(int number)
        {
            AnalyzeInfo info;
            return TryGetValue(number, out info) ? info : null;
        }

        /// <summary>
        /// 直前の局面を解析した指し手を先後別に集計する
        /// </summary>
        public void Total()
        {
            BlackMoveInfo = new AnalyzeMoveInfo();
            WhiteMoveInfo = new AnalyzeMoveInfo();
            foreach (AnalyzeInfo info in Values)
            {
                MoveNode node = info.MoveData;
                // Entries 10 and 11 both with nodes count move 11; move 10 counts only if entry 9
                // also has a node. The side comes from node.Turn.
                if (node != null && node.MoveType.IsMove() && GetInfo(info.Number - 1)?.MoveData != null)
                {
                    (node.Turn == PlayerColor.Black ? BlackMoveInfo : WhiteMoveInfo).Add(node);
                }
            }
        }
    }
}
