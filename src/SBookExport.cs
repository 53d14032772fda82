/*
 * Exports an opening-book tree as a game record. ExportKif opens the file and SaveToWriter writes
 * the header block: an optional starting board, the handicap and two player lines. WriteMoves then
 * walks the tree depth-first from the first state, writing each state's first move as the main
 * line and each later move as a numbered variation.
 */
using System.IO;
using System.Text;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 定跡のファイル出力
    /// </summary>
    public static class SBookExport
    {
        public static void ExportKif(this SBook book, string filename, Encoding encoding)
        {
            book.SetIds();
            using (StreamWriter wr = new StreamWriter(filename, false, encoding))
            {
                // The version header line is written only for UTF-8; other encodings get no such
                // line.
                if (encoding == Encoding.UTF8)
                {
                    wr.WriteLine("#KIF version=2.0 encoding=UTF-8");
                }
                SaveToWriter(book, wr);
            }
        }

        /// <summary>
        /// 定跡ツリーを棋譜形式でファイル出力
        /// </summary>
        /// <param name="book"></param>
        /// <param name="wr"></param>
        private static void SaveToWriter(SBook book, TextWriter wr)
        {
            Handicap handicap = Handicap.HIRATE;
            wr.WriteLine("# ShogiGUI book export");
            // The board diagram and handicap come from the first state's position; with no states
            // or an empty position, the handicap stays HIRATE.
            if (book.BookStates.Count != 0 &&
                book.BookStates[0].Position != string.Empty)
            {
                // 駒落ち開始図式
                SNotation sn = new SNotation();
                Sfen.LoadPosition(sn, book.BookStates[0].Position);
                if (sn.IsOutputInitialPosition)
                {
                    string str = new Kifu(false).ToBodString(sn);
                    wr.Write(str);
                }
                handicap = sn.Handicap;
            }

            wr.WriteLine("手合割：{0}", handicap.ToKifuString());
            if (handicap.IsSenGo())
            {
                wr.WriteLine("先手：");
                wr.WriteLine("後手：");
            }
            else
            {
                wr.WriteLine("下手：");
                wr.WriteLine("上手：");
            }
            wr.WriteLine("手数----指手---------消費時間--");

            if (book.BookStates.Count != 0)
            {
                // WriteMoves skips any state whose Count is nonzero, so this call comes before the
                // walk.
                book.ClearCount();
                WriteMoves(book.BookStates[0], 0, wr);
            }
        }

        private static void WriteMoves(SBookState bookstate, int column, TextWriter wr)
        {
            if (bookstate == null)
            {
                return;
            }
            // A state reached through several move orders is written only once; any later path to
            // it ends at the move that leads there.
            if (bookstate.Count != 0)
            {
                return;
            }
            bookstate.Count += 1;

            int i = 0;
            if (bookstate.Comment != string.Empty)
            {
                StringReader st = new StringReader(bookstate.Comment);
                string s;
                while ((s = st.ReadLine()) != null)
                {
                    wr.WriteLine("*{0}", s);
                }
            }

            foreach (SBookMove m in bookstate.Moves)
            {
                // Later moves start a variation at the same move number: moves A and B at column 0
                // give "1 A", A's subtree, then "変化：1手" and "1 B".
                if (i != 0) { wr.WriteLine("変化：{0}手", column + 1); }
                wr.WriteLine("{0,4} {1,-11}    (0:00/00:00:00)",
                    column + 1, Kifu.GetMoveString(m.GetMoveData()));
                WriteMoves(m.NextState, column + 1, wr);
                i++;
            }
        }
    }
}
