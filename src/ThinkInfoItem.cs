/*
 * Stores one result line of a search: optional time, depth, selective depth, nodes, score or mate,
 * PV moves, info message and rank. Each is nullable so that a missing value can be told apart from
 * zero. Lines are filled field by field by the engine-output conversion code or from a saved
 * comment line through Parse. ToString, ToStringWithoutMoves and GetMoveString turn them back into
 * text. GetEvalString turns a score into a worded verdict. The ThinkInfoMate struct carries mate
 * status, sign and distance, and its EvaluationValue maps a mate to a score near ±32000.
 */
using System;
using System.Collections.Generic;

using ShogiLib;
using ShogiGUI.Properties;

namespace ShogiGUI
{
    /// <summary>
    /// 考察結果を記録します。
    /// </summary>
    public class ThinkInfoItem
    {
        /// <summary>
        /// Taken from ThinkInfo.NextTransactionNo when the line is created.
        /// </summary>
        public int TransactionNo;
        /// <summary>
        /// Set only by Parse; lines built from engine output keep the enum's default.
        /// </summary>
        private AnalyzeCommentKind kind;
        private int? time; // 経過時間
        private int? depth; // 完了深さ（MultiPVが1以上のとき）
        private int? selDepth; // 選択深さ（(MultiPVが1以上のとき）
        private long? nodes; // 経過nodes数
        private int? eval; // 最終評価値（特殊局面のときはnull）
        private ThinkInfoMate? mate; // 最終評価値(詰み・不詰み情報)
        private List<MoveDataEx> moveDataList; // 読み筋
        private string message; // "info string"で始まるメッセージ
        private int? multipv; // multipv番号
        private string evalText; // cpの後ろの文字
        private ThinkInfoScoreFlag scoreFlag; // 平常時ならNONE
        /// <summary>
        /// Stays -1 until Parse reads an engine number from a comment line.
        /// </summary>
        private int engineNo = -1;

        public ThinkInfoItem(int transactionNo)
        {
            TransactionNo = transactionNo;
            time = null;
            depth = null;
            selDepth = null;
            nodes = null;
            mate = null;
            multipv = null;
            moveDataList = null;
            message = null;
            evalText = null;
            scoreFlag = ThinkInfoScoreFlag.NONE;
        }

        public AnalyzeCommentKind Kind
        {
            get { return kind; }
        }

        /// <summary>
        /// This getter and the other numeric getters return 0 when unset; HasTime, HasDepth and the
        /// like tell a missing value from a real 0.
        /// </summary>
        public int Time
        {
            get { return time ?? 0; }
            set { time = value; }
        }
        public bool HasTime()
        {
            return time != null;
        }
        public int Depth
        {
            get { return depth ?? 0; }
            set { depth = value; }
        }
        public bool HasDepth()
        {
            return depth != null;
        }
        public int SelDepth
        {
            get { return selDepth ?? 0; }
            set { selDepth = value; }
        }
        public bool HasSelDepth()
        {
            return selDepth != null;
        }
        public long Nodes
        {
            get { return nodes ?? 0; }
            set { nodes = value; }
        }
        public bool HasNodes()
        {
            return nodes != null;
        }
        public int Eval
        {
            get { return eval ?? 0; }
            set { eval = value; }
        }
        public string EvalText // "cp"の後ろの文字
        {
            get { return evalText; }
            set { evalText = value; }
        }
        public bool HasEval()
        {
            return eval != null;
        }
        public ThinkInfoMate Mate
        {
            get
            {
                // Casting a null Nullable throws InvalidOperationException, so callers must check
                // HasMate before reading Mate.
                return (ThinkInfoMate)mate;
            }
            set
            {
                mate = value;
            }
        }
        public bool HasMate()
        {
            return mate != null;
        }
        public List<MoveDataEx> MoveDataList
        {
            get { return moveDataList; }
            set { moveDataList = value; }
        }
        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        public bool HasMultiPv()
        {
            return multipv != null;
        }
        public int MultiPv
        {
            get { return multipv ?? 0; }
            set { multipv = value; }
        }
        /// <summary>
        /// 詰み情報を点数化する
        /// </summary>
        public int EvaluationValue
        {

            get
            {
                // Only a MATE status scores as a mate; THREAT_MATE, NOMATE and the rest fall back
                // to Eval, which is 0 when unset.
                if (mate != null && mate.Value.CheckMate == ThinkInfoCheckMate.MATE)
                {
                    return mate.Value.EvaluationValue;
                }
                return Eval;
            }
        }

        public ThinkInfoScoreFlag ScoreFlag
        {
            get { return scoreFlag; }
            set { scoreFlag = value; }
        }

        public int EngineNo
        {
            get { return engineNo; }
            set { engineNo = value; }
        }

        public string ToString(MoveStyle style, RankStyle rankStyle)
        {
            string ret = ToStringWithoutMoves();
            // A non-empty PV takes priority; the message is shown only when there are no moves.
            if (MoveDataList != null && MoveDataList.Count != 0)
            {
                ret += " " + Resources.Moves_Text + " " + GetMoveString(style, rankStyle);
            }
            else if (!string.IsNullOrEmpty(Message))
            {
                ret += " " + Resources.String_Text + " ";
                ret += Message;
            }
            return ret;
        }

        public string ToStringWithoutMoves()
        {
            string ret = string.Empty;
            if (HasMultiPv())
            {
                ret += string.Format(" {1}{0}", MultiPv, Resources.Rank_Text);
            }
            if (HasTime())
            {
                // Milliseconds are split into minutes, seconds and tenths. Example: 125430 gives
                // min 2, sec 5 and millisec 430, shown as 02:05.4.
                int min = Time / 60000;
                int sec = (Time - min * 60 * 1000) / 1000;
                int millisec = (Time - min * 60 * 1000) % 1000;
                ret += string.Format(" {3} {0:00}:{1:00}.{2}", min, sec, millisec / 100, Resources.Time_Text);
            }
            // The selective depth is shown only together with depth, as depth/seldepth.
            if (HasDepth() && HasSelDepth())
            {
                ret += string.Format(" {2} {0}/{1}", Depth, SelDepth, Resources.Depth_Text);
            }
            else if (HasDepth())
            {
                ret += string.Format(" {1} {0}", Depth, Resources.Depth_Text);
            }
            if (HasNodes())
            {
                ret += string.Format(" {1} {0}", Nodes, Resources.Nodes_Text);
            }
            // A mate hides the plain score. A mate whose text is empty (Eval 0 and not a threat)
            // adds nothing.
            if (HasMate())
            {
                string s = Mate.ToString();
                if (s != string.Empty)
                {
                    ret += " " + Resources.Value_Text + " " + s;
                }
            }
            else
            {
                if (HasEval())
                {
                    ret += string.Format(" {1} {0}", Eval, Resources.Value_Text);
                    // An arrow marks a score that is only a lower or upper bound.
                    if (ScoreFlag == ThinkInfoScoreFlag.FAIL_HIGH)
                    {
                        ret += "↑";
                    }
                    else if (ScoreFlag == ThinkInfoScoreFlag.FAIL_LOW)
                    {
                        ret += "↓";
                    }
                }
            }
            return ret;
        }

        public string GetMoveString(MoveStyle moveStyle, RankStyle rankStyle)
        {
            string ret = string.Empty;
            foreach (MoveDataEx x in MoveDataList)
            {
                // Each move is prefixed with its side's character and followed by a space, so the
                // result ends with a trailing space.
                ret += x.Turn.ToChar() + x.ToString(moveStyle, rankStyle);
                ret += " ";
            }
            return ret;
        }

        /// <summary>
        /// Refills the line from one saved comment line. Kind, rank, score, message and engine
        /// number are always overwritten. Time, depth and nodes change only when their text is
        /// present.
        /// </summary>
        public void Parse(string line)
        {
            AnalyzeComment analyzeComment = new AnalyzeComment();
            analyzeComment.Parse(line);

            kind = analyzeComment.Kind;
            multipv = analyzeComment.Rank;
            // The plain score is kept only when there is no mate, so HasEval and HasMate are not
            // both true after parsing.
            eval = analyzeComment.Mate == null ? analyzeComment.Value : null;
            if (analyzeComment.Time != string.Empty)
            {
                time = (int)AnalyzeCommentTokenizer.ParseTime(analyzeComment.Time);
            }
            if (analyzeComment.Depth != string.Empty)
            {
                // Depth text may use a slash or spaces. Example: "12/20" gives depth 12 and
                // selective depth 20, while "12" sets only depth.
                string[] words = analyzeComment.Depth.Split(new char[] { '/', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 1)
                {
                    depth = (int)AnalyzeCommentTokenizer.ParseNum(words[0]);
                }
                if (words.Length >= 2)
                {
                    selDepth = (int)AnalyzeCommentTokenizer.ParseNum(words[1]);
                }
            }
            if (analyzeComment.Nodes != string.Empty)
            {
                nodes = AnalyzeCommentTokenizer.ParseNum(analyzeComment.Nodes);
            }
            if (analyzeComment.Mate != null)
            {
                ThinkInfoMate mate = new ThinkInfoMate();
                mate.CheckMate = ThinkInfoCheckMate.MATE;
                mate.Eval = analyzeComment.Value.GetValueOrDefault();
                mate.Num = (int)analyzeComment.Mate;
                this.mate = mate;
            }
            message = analyzeComment.Moves;
            engineNo = analyzeComment.EngineNo;
        }

        /// <summary>
        /// Returns an empty string for a null line or a line with neither score nor mate.
        /// </summary>
        public static string GetEvalString(ThinkInfoItem item)
        {
            if (item == null)
            {
                return string.Empty;
            }
            string ret;
            if (item.HasEval())
            {
                int val = item.Eval;
                // Thresholds are symmetric: above 1500, 800 and 300 map to the Black texts, below
                // -1500, -800 and -300 to the White texts, and anything else is balanced. Example:
                // 950 gives the Black better text followed by "(950)".
                if (val > 1500)
                {
                    ret = Resources.BlackWonPosition_Text;
                }
                else if (val > 800)
                {
                    ret = Resources.BlackBetterPosition_Text;
                }
                else if (val > 300)
                {
                    ret = Resources.BlackAdvantage_Text;
                }
                else if (val < -1500)
                {
                    ret = Resources.WhiteWonPosition_Text;
                }
                else if (val < -800)
                {
                    ret = Resources.WhiteBetterPosition_Text;
                }
                else if (val < -300)
                {
                    ret = Resources.WhiteAdvantage_Text;
                }
                else
                {
                    ret = Resources.Balanced_Text;
                }
                ret += string.Format("({0})", val);
                return ret;
            }
            // A plain score is checked first, so the mate branch is reached only when the line has
            // no score.
            if (item.HasMate())
            {
                ret = string.Empty;
                // Eval 0 means a threat or no mate. Num 0 means a mate with no known distance,
                // shown without a move count.
                if (item.Mate.Eval == 0)
                {
                    if (item.Mate.CheckMate == ThinkInfoCheckMate.THREAT_MATE)
                    {
                        ret += Resources.Threatmate_Text;
                    }
                    else
                    {
                        ret += Resources.NoMate_Text;
                    }
                }
                else if (item.Mate.Num == 0)
                {
                    ret += (item.Mate.Eval > 0 ? Resources.BlackVictory_Text : Resources.WhiteVictory_Text) + "(" + Resources.Mate_Text + ")";
                }
                else
                {
                    ret += string.Format("{0} ({2} {1}{3})",
                            item.Mate.Eval > 0 ? Resources.BlackVictory_Text : Resources.WhiteVictory_Text,
                            item.Mate.Num, Resources.Mate_Text, Resources.Te_Text);
                }
                return ret;
            }
            return string.Empty;
        }
    }

    public struct ThinkInfoMate
    {
        public ThinkInfoCheckMate CheckMate;
        public int Eval;
        public int Num;

        /// <summary>
        /// Eval 0 gives the threat-mate text or an empty string. Otherwise the sign of Eval and the
        /// mate character are written, then Num when it is not 0.
        /// </summary>
        public override string ToString()
        {
            string ret = string.Empty;
            if (Eval == 0)
            {
                if (CheckMate == ThinkInfoCheckMate.THREAT_MATE)
                {
                    ret = Resources.Threatmate_Text;
                }
            }
            else
            {
                if (Num == 0)
                {
                    ret += (Eval > 0 ? "+" : "-") + Resources.MateChar_Text;
                }
                else
                {
                    ret += string.Format("{0} {1}", (Eval > 0 ? "+" : "-") + Resources.MateChar_Text, Num);
                }
            }
            return ret;
        }

        public int EvaluationValue
        {

            // Starts at 32000 and subtracts the distance when Num is positive, then takes the sign
            // from Eval. Example: Num 7 with a negative Eval gives -31993; Num 0 gives ±32000, and
            // Eval 0 counts as positive.
            get
            {
                int value = 32000;
                if (Num > 0)
                {
                    value -= Num;
                }
                if (Eval < 0)
                {
                    value = -value;
                }
                return value;
            }
        }

    }
}
