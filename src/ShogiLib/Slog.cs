/*
 * Rebuilds a game record from a log of the text exchanged between the GUI and an engine, read as
 * code page 932. Lines prefixed ">1:" are GUI-to-engine commands and lines prefixed "<1:" are
 * engine replies; all other lines are skipped. A "position startpos" command is parsed into a
 * separate notation. That notation is merged into the main record only when a non-ponder "go" or a
 * "ponderhit" follows. Engine info lines are buffered from each "go" until the next non-ponder
 * "bestmove". That bestmove turns them into comments on the current move and appends the best
 * move, with an evaluation taken from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ShogiLib {
    /// <summary>
    /// エンジンとの通信ログから棋譜を読み込む
    /// </summary>
    public class Slog {
        private int lineNo;
        /// <summary>
        /// True while the current search was started with "go ponder" and no "ponderhit" has
        /// arrived; bestmove is ignored while it is set.
        /// </summary>
        private bool ponder;
        private int btime;
        private int wtime;
        /// <summary>
        /// Evaluation for the next best move; stays null until ParseInfo finds a usable score, and
        /// is reset on every "go".
        /// </summary>
        private int? eval;
        /// <summary>
        /// The latest position sent to the engine, kept apart from the record until the search is
        /// known not to be a ponder search.
        /// </summary>
        SNotation ponderNotaiton;
        /// <summary>
        /// Raw info lines received since the last "go".
        /// </summary>
        List<string> infoCollection;

        public Slog() {
            lineNo = 0;
            ponder = false;
            eval = null;
            infoCollection = new List<string>();
        }

        /// <summary>
        /// 棋譜を読み込む
        /// </summary>
        /// <param name="notation">棋譜</param>
        /// <param name="filename">ファイル名</param>
        public void Load(SNotation notation, string filename) {
            using(StreamReader sr = new StreamReader(filename, Encoding.GetEncoding(932))) {
                LoadFromReader(notation, sr);
            }
            // Moves the cursor back to the start of the record after all moves are appended.
            notation.ChangeCurrent(0);
        }

        void LoadFromReader(SNotation notation, TextReader tr) {
            string line;
            while((line = tr.ReadLine()) != null) {
                lineNo++;
                // Substring(3) strips the three-character direction prefix.
                if(line.StartsWith(">1:")) {
                    ParseGUIToEngine(line.Substring(3), notation);
                }
                else if(line.StartsWith("<1:")) {
                    ParseEngineToGUI(line.Substring(3), notation);
                }
            }
        }

        public void ParseGUIToEngine(string str, SNotation notation) {
            if(str.StartsWith("position startpos")) {
                var n = new ShogiLib.SNotation();
                Sfen.LoadNotation(n, str);
                ponderNotaiton = n;
                return;
            }
            if(str.StartsWith("go")) {
                // Each new search starts from a clean state, so evaluations and info from an
                // earlier search never carry into this one.
                ponder = false;
                eval = null;
                infoCollection.Clear();
                var tokenizer = new Tokenizer(str);
                string key;
                while((key = tokenizer.Token()) != string.Empty) {
                    if(key == "ponder") {
                        ponder = true;
                    }
                    else if(key == "btime") {
                        // The time value is parsed only to consume its token, so the loop does not
                        // read it as a key; the result is discarded.
                        Tokenizer.ParseNum(tokenizer.Token());
                    }
                    else if(key == "wtime") {
                        Tokenizer.ParseNum(tokenizer.Token());
                    }
                }
                // ponderでない場合は、送った局面を棋譜に反映する
                if(ponder == false) {
                    // Only a non-ponder search commits the position; a ponder search's position is
                    // committed later, and only if ponderhit arrives.
                    notation.Merge(ponderNotaiton);
                    notation.Last();
                }
            }
            // ponderhitの場合も、送った局面を棋譜に反映する
            else if(str.StartsWith("ponderhit")) {
                ponder = false;
                notation.Merge(ponderNotaiton);
                notation.Last();
            }
        }

        public void ParseEngineToGUI(string str, SNotation notation) {
            Tokenizer tokenizer = new Tokenizer(str);
            var key = tokenizer.Token();
            if(key == "info") {
                infoCollection.Add(str);
            }
            else if(key == "bestmove" && ponder == false) {
                key = tokenizer.Token();
                // The move is parsed against the record's position, which the merge at "go" or
                // "ponderhit" has already brought up to date.
                MoveDataEx mex = Sfen.ParseMove(notation.Position, key);
                // Reversing puts the newest info first, so comments appear newest first. It also
                // means eval comes from the most recent qualifying line, because ParseInfo fills
                // eval only while it is null.
                infoCollection.Reverse();
                foreach(string info in infoCollection) {
                    string comment = ParseInfo(notation, info);
                    if(comment != string.Empty) {
                        // Comments are attached to the current move, the one that led to the
                        // searched position, before the best move is appended after it.
                        notation.MoveCurrent.CommentAdd(comment);
                    }
                }
                // Example: an eval of 120 sets Eval to 120 and adds the comment "*対局 評価値 120" to
                // the new move.
                if(eval != null) {
                    mex.Eval = (int)eval;
                    var comment = "*対局 評価値 " + eval.ToString();
                    mex.CommentAdd(comment);
                }
                notation.AddMove(mex);
            }
        }

        /// <summary>
        /// エンジンからのinfoを解析してコメントの文字列を作る
        /// </summary>
        /// <param name="notation">棋譜</param>
        /// <param name="info">エンジンからのinfo</param>
        /// <returns>コメント</returns>
        private string ParseInfo(SNotation notation, string info) {
            // Walks the info tokens key by key and collects the values it recognizes; an
            // unrecognized key is skipped as a single token.
            var tokenizer = new Tokenizer(info);
            string tmp = string.Empty;
            string key;
            string infoString = string.Empty;
            string pv = string.Empty;
            string depth = string.Empty;
            string seldepth = string.Empty;
            string nodes = string.Empty;
            int? time = null;
            int? evalcp = null;
            string evalmate = string.Empty;
            string str = string.Empty;
            int? multipv = null;
            while((key = tokenizer.Token()).Length != 0) {
                if(key != "info") {
                    if(key == "depth") {
                        depth = tokenizer.Token();
                    }
                    else if(key == "seldepth") {
                        seldepth = tokenizer.Token();
                    }
                    else if(key == "time") {
                        var value = tokenizer.Token();
                        int buf;
                        if(int.TryParse(value, out buf)) {
                            time = buf;
                        }
                    }
                    else if(key == "nodes") {
                        nodes = tokenizer.Token();
                    }
                    else if(key == "pv") {
                        // 指し手の移動
                        var pos = (SPosition)notation.Position.Clone();
                        // Moves are played on a clone, so the record's position is untouched.
                        // Parsing stops at the first token that is not a valid move, and Push
                        // returns that token so the outer loop reads it as the next key.
                        while((str = tokenizer.Token()) != string.Empty) {
                            MoveDataEx mex = Sfen.ParseMove(pos, str);
                            if(mex == null || MoveCheck.IsValid(pos, mex) == false) {
                                tokenizer.Push(str);
                                break;
                            }
                            pos.Move(mex);

                            if(pv != string.Empty) {
                                pv += " ";
                            }
                            // Each move is prefixed with ▲ for black or △ for white.
                            pv += (mex.Turn == PlayerColor.Black) ? "▲" : "△";
                            pv += Kifu.GetMoveString(mex);
                        }
                    }
                    else if(key == "score") {
                        key = tokenizer.Token();
                        if(key == "cp") {
                            // 評価値
                            str = tokenizer.Token();
                            int ev;
                            evalcp = (int)Tokenizer.ParseNum(str, out ev);
                            // Scores are turned to black's point of view: cp 150 with white to
                            // move becomes -150.
                            if(notation.Position.Turn == PlayerColor.White) {
                                evalcp = -evalcp;
                            }
                        }
                        else if(key == "mate") {
                            // 詰みまでの手数
                            str = tokenizer.Token();
                            if(str.Length != 0) {
                                int sign, val = -1;
                                if(str[0] == '+') {
                                    sign = 1;
                                    str = str.Substring(1);
                                }
                                else if(str[0] == '-') {
                                    sign = -1;
                                    str = str.Substring(1);
                                }
                                else {
                                    sign = 1;
                                }
                                // Example: "mate -3" with white to move flips the sign to plus,
                                // giving "+詰 3"; a bare "+" gives just "+詰".
                                if(notation.Position.Turn == PlayerColor.White) {
                                    sign = -sign;
                                }
                                evalmate += (sign > 0) ? "+詰" : "-詰";
                                if(str.Length != 0 && int.TryParse(str, out val)) {
                                    evalmate += " " + val.ToString();
                                }
                            }
                        }
                        else {
                            // Any other score kind is taken to have one value token, which is
                            // skipped here.
                            tokenizer.Token();
                        }
                    }
                    else if(key == "lowerbound" || key == "upperbound") {
                    }
                    else if(key == "currmove") {
                        // The values of currmove, hashfull and nps are consumed and not shown.
                        key = tokenizer.Token();
                    }
                    else if(key == "hashfull") {
                        key = tokenizer.Token();
                    }
                    else if(key == "nps") {
                        key = tokenizer.Token();
                    }
                    else if(key == "multipv") {
                        key = tokenizer.Token();
                        int result;
                        if(int.TryParse(key, out result)) {
                            multipv = result;
                        }
                    }
                    else if(key == "string") {
                        // The string key takes the rest of the line, so nothing after it is
                        // parsed.
                        infoString = tokenizer.Last();
                        break;
                    }
                }
            }
            // Only lines with a pv or a string produce a comment; any other line returns an empty
            // string, and the caller skips it.
            if(pv != string.Empty || infoString != string.Empty) {
                if(multipv != null) {
                    tmp = "* 候補" + multipv.ToString();
                    // Only the first candidate, or a line without multipv, can supply the game
                    // evaluation.
                    if(multipv == 1 && eval == null) {
                        eval = evalcp;
                    }
                }
                else {
                    tmp = "*";
                    if(eval == null) {
                        eval = evalcp;
                    }
                }
                if(time != null) {
                    // Example: a time of 75430 ms gives minute 1, second 15 and 430 milliseconds,
                    // printed as "01:15.4" with tenths only.
                    int minute = (int)time / (60 * 1000);
                    int second = ((int)time - (minute * 60 * 1000)) / 1000;
                    int milliseconds = ((int)time - (minute * 60 * 1000)) % 1000;
                    tmp += string.Format(" 時間 {0:00}:{1:00}.{2}", minute, second, milliseconds / 100);
                }
                if(depth != string.Empty && seldepth != string.Empty) {
                    tmp += " 深さ " + depth + "/" + seldepth;
                }
                else if(depth != string.Empty) {
                    tmp += " 深さ " + depth;
                }
                if(nodes != string.Empty) {
                    tmp += " ノード数 " + nodes;
                }
                // A centipawn score is shown instead of a mate score when both were read.
                if(evalcp != null) {
                    tmp += " 評価値 " + evalcp.ToString();
                }
                else if(evalmate != string.Empty) {
                    tmp += " 評価値 " + evalmate;
                }
                if(pv != string.Empty) {
                    tmp += " 読み筋 " + pv;
                }
                else if(infoString != string.Empty) {
                    tmp += " 読み筋 " + infoString;
                }
            }
            return tmp;
        }
    }
}
