/*
 * Writes an opening book as KIF text: a header with an optional starting board and the handicap,
 * then a depth-first walk of the book's states from the first one. Each state's Count serves as a
 * visited mark, so a position reached by several lines is written only under the first line that
 * reaches it. Every later move from a state is introduced as a variation at the same move number.
 */
using System.IO;
using System.Text;

namespace ShogiLib
{
    /// <summary>定跡の出力クラス</summary>
    public static class SBookExport
    {
        /// <summary>定跡ファイル(KIF)に出力します</summary>
        /// <param name="filename">定跡ファイル名（完全パス）</param>
        /// <param name="encoding">テキストファイルのエンコード方法</param>
        public static void ExportKif(this SBook book, string filename, Encoding encoding)
        {
            book.SetIds();

            // Opens with append set to false, so an existing file is overwritten.
            using (StreamWriter wr = new StreamWriter(filename, false, encoding))
            {
                // The version and encoding header is added only for the Encoding.UTF8 object;
                // other encodings get no such line.
                if (encoding == Encoding.UTF8)
                    wr.WriteLine("#KIF version=2.0 encoding=UTF-8");

                SaveToWriter(book, wr);
            }
        }

        private static void SaveToWriter(SBook book, TextWriter wr)
        {
            // Stays HIRATE when the book is empty or its first state has no position string.
            Handicap ha = Handicap.HIRATE;

            wr.WriteLine("# ShogiGUI book export");

            if (book.BookStates.Count != 0 && book.BookStates[0].Position != string.Empty)
            {
                SNotation no = new SNotation();
                Sfen.LoadPosition(no, book.BookStates[0].Position); // 盤面設定

                if (no.IsOutputInitialPosition)
                {
                    // SFENによる盤面設定出力
                    string sfen = new Kifu(false).ToBodString(no);

                    wr.Write(sfen);
                }

                ha = no.Handicap;
            }

            wr.WriteLine("手合割：{0}", ha.ToKifuString());

            if (ha.IsSenGo())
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
                // Counts must start at zero because WriteMoves skips any state whose Count is
                // nonzero.
                book.ClearCount();

                WriteMoves(book.BookStates[0], 0, wr);
            }
        }

        private static void WriteMoves(SBookState bookstate, int column, TextWriter wr)
        {
            if (bookstate == null)
                return;

            // A nonzero Count means the state was already written, so a transposed position ends
            // this line here.
            if (bookstate.Count != 0)
                return;

            bookstate.Count++;

            int count = 0;

            // コメント出力
            if (bookstate.Comment != string.Empty)
            {
                System.IO.StringReader c = new System.IO.StringReader(bookstate.Comment);

                string s;

                while ((s = c.ReadLine()) != null)
                    wr.WriteLine("*{0}", s);
            }

            foreach (SBookMove m in bookstate.Moves)
            {
                // Every move after the first is an alternative from the same position. For
                // example, at column 2 the second and third moves each get 変化：3手 before their own
                // line numbered 3.
                if (count != 0)
                    wr.WriteLine("変化：{0}手", column + 1);

                wr.WriteLine("{0,4} {1,-11}    (0:00/00:00:00)",
                    column + 1, Kifu.GetMoveString(m.GetMoveData()));

                // Recursing before the next sibling writes a whole line to its end before any of
                // its alternatives are written.
                WriteMoves(m.NextState, column + 1, wr);

                count++;
            }
        }
    }
}
