/*
 * Loads moves, evaluations, times and lines of reading from a text thinking log, read as code page
 * 932, into a game record. Lines are handled in order and depend on the move number N set by the
 * last "[N]" line. Eval and time lines apply to the current move. A pv line appends its moves
 * after move N-1 and adds their text to a comment, while a best line adds its variation as text
 * only. Empty lines and lines starting with ";" are ignored.
 */
using System;
using System.IO;

namespace ShogiLib {
    /// <summary>
    /// 思考ログから棋譜を読み込む
    /// </summary>
    public class Tutukana {
        private int lineNo;

        public Tutukana() {
            lineNo = 0;
        }

        /// <summary>
        /// 棋譜を読み込む
        /// </summary>
        /// <param name="notation">棋譜</param>
        /// <param name="filename">ファイル名</param>
        public void Load(SNotation notation, string filename) {
            using(StreamReader sr = new StreamReader(filename, System.Text.Encoding.GetEncoding(932))) {
                LoadFromReader(notation, sr);
            }
            notation.ChangeCurrent(0);
        }

        private void LoadFromReader(SNotation notation, TextReader tr) {
            string line;
            // Move number from the last "[N]" header; stays 0 until one is read.
            int number = 0;

            while((line = tr.ReadLine()) != null) {
                lineNo++;
                if(!string.IsNullOrEmpty(line) && !line.StartsWith(";")) {
                    if(line.StartsWith("[")) {
                        int value;
                        // index is the length of the digits: "[12]" has ']' at 3, so Substring(1,
                        // 2) gives "12". A missing ']' or "[]" makes index 0 or less, and the line
                        // is ignored.
                        int index = line.IndexOf(']') - 1;
                        if(index > 0 && int.TryParse(line.Substring(1, index), out value)) {
                            number = value;
                            notation.ChangeCurrent(value);
                        }
                    }
                    else if(line.StartsWith("move:")) {
                    }
                    else if(line.StartsWith("eval:")) {
                        int value;
                        // int.TryParse accepts surrounding spaces, so "eval: -35" sets -35.
                        if(int.TryParse(line.Substring(5), out value)) {
                            notation.MoveCurrent.Eval = value;
                            notation.MoveCurrent.CommentAdd("*対局 評価値 " + value.ToString());
                        }
                    }
                    else if(line.StartsWith("time:")) {
                        int value;
                        // index is the length of the text between "time:" and "sec": "time: 15
                        // sec" gives index 4, and " 15 " parses as 15.
                        int index = line.IndexOf("sec") - 5;
                        if(index > 0 && int.TryParse(line.Substring(5, index), out value)) {
                            notation.MoveCurrent.Time = value;
                        }
                    }
                    else if(line.StartsWith("pv :")) {
                        // 指し手の移動
                        notation.ChangeCurrent(number - 1);
                        // The pv moves are added from move N-1. The cursor then returns there, and
                        // Next(1) steps to the following move, whose last comment receives the
                        // reading line.
                        var line2 = ParseMoves(notation, line.Substring(4));
                        notation.ChangeCurrent(number - 1);
                        notation.Next(1);
                        var list = notation.MoveCurrent.CommentList;
                        int index = notation.MoveCurrent.CommentList.Count - 1;
                        if(index >= 0) {
                            list[index] = list[index] + " 読み筋 " + line2;
                        }
                    }
                    else if(line.StartsWith("best:")) {
                        // 指し手の移動
                        notation.ChangeCurrent(number - 1);
                        // Parsed on a clone, so the record is unchanged; the text becomes a new
                        // comment on move N.
                        var line2 = ParseBestMoves(notation, line.Substring(5));
                        notation.ChangeCurrent(number);
                        notation.MoveCurrent.CommentAdd("最善手の変化 " + line2);
                    }
                }
            }
        }

        private string ParseMoves(SNotation notation, string line) {
            // 指し手の移動
            string[] moveList = line.Split(' ');
            string pv = string.Empty;

            foreach(var str in moveList) {
                // A token shorter than four characters, such as the empty string left by doubled
                // or trailing spaces, ends the list.
                if(str.Length < 4) {
                    break;
                }
                MoveData mov;
                // Each token is parsed against notation.Position as it stands after the earlier
                // AddMove calls.
                mov = ParseMove(notation.Position, str);
                pv += (mov.Turn == PlayerColor.Black) ? "▲" : "△";
                pv += Kifu.GetMoveString(mov);
                pv += " ";
                // Only real moves are added, and only when the line has at least two tokens; the
                // text still includes every parsed token, each followed by a space.
                if(mov.MoveType.IsMove() && moveList.Length >= 2) {
                    notation.AddMove(new MoveDataEx(mov));
                }
            }
            return pv;
        }

        /// <summary>
        /// 最善手を指定する情報を解析する
        /// </summary>
        /// <param name="notation">棋譜</param>
        /// <param name="line">最善手の情報</param>
        private string ParseBestMoves(SNotation notation, string line) {
            // 指し手の移動
            string[] moveList = line.Split(' ');
            string pv = string.Empty;
            // Playing the moves on a clone keeps the record's position unchanged.
            SPosition position = (SPosition)notation.Position.Clone();

            foreach(var str in moveList) {
                if(str.Length < 4) {
                    break;
                }
                MoveData mov;
                mov = ParseMove(position, str);
                pv += (mov.Turn == PlayerColor.Black) ? "▲" : "△";
                pv += Kifu.GetMoveString(mov);
                pv += " ";
                position.Move(mov);
            }
            return pv;
        }

        /// <summary>
        /// 指し手を解析する
        /// </summary>
        /// <param name="position">局面</param>
        /// <param name="str">指し手の文字列</param>
        /// <returns>指し手</returns>
        public MoveData ParseMove(SPosition position, string str) {
            // Expects at least four characters; a rank letter maps to its offset from 'a' plus 1,
            // so 'g' is 7.
            MoveData ret = new MoveData();
            int value;
            int index;
            // A drop looks like "P*5e": piece letter, '*', file digit, rank letter. The piece gets
            // the color flag of the side to move.
            if(str[1] == '*') {
                // 打
                value = (str[3] - 'a' + 1);
                index = str[2] - '0';
                ret.MoveType = MoveType.DropFlag;
                ret.ToSquare = Square.Make(Square.ToFile(index), Square.ToRank(value));
                ret.Piece = Sfen.PieceTypeFromChar(str[0]) | PieceExtensions.PieceFlagFromColor(position.Turn);
            }
            else {
                // 移動
                ret.MoveType = MoveType.MoveFlag;
                // Example: "7g7f" gives from file 7, rank 7 and to file 7, rank 6 before
                // Square.ToFile and Square.ToRank convert them.
                index = str[0] - '0';
                value = (str[1] - 'a' + 1);
                ret.FromSquare = Square.Make(Square.ToFile(index), Square.ToRank(value));
                index = str[2] - '0';
                value = (str[3] - 'a' + 1);
                ret.ToSquare = Square.Make(Square.ToFile(index), Square.ToRank(value));
                ret.Piece = position.GetPiece(ret.FromSquare);
                // A trailing '+' replaces MoveFlag with MoveMask.
                if(str.Length >= 5 && str[4] == '+') {
                    ret.MoveType = MoveType.MoveMask;
                }
                // Same is set when this move lands on the square where the previous non-pass move
                // landed.
                if(position.MoveLast.MoveType.IsMoveWithoutPass() && ret.ToSquare == position.MoveLast.ToSquare) {
                    ret.MoveType |= MoveType.Same;
                }
            }
            return ret;
        }
    }
}
