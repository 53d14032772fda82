/*
 * Reads a binary opening book and converts it into an SBook. The file holds a header, then 16-byte
 * state records, then 12-byte move records, all big-endian. ReadBook fills the two byte arrays.
 * Load then calls MakeSBook, which starts at the header's StartState with the initial position's
 * hash key and walks the move records depth-first. Each child's key comes from applying the
 * decoded move to the parent's key. GPSBookMove unpacks one packed move integer into squares,
 * pieces, move type and side to move. A position reached again by another move order is found by
 * its key and reused instead of being expanded again.
 */
using System;
using System.IO;

namespace ShogiLib {
    /// <summary>
    /// 定跡ファイルを読むクラス
    /// </summary>
    public class GPSBook {
        // 定跡で読み込む手数の最大値
        private const int MaxDepth = 60;

        // 定跡に登録する最少の対局数
        private const int MinPlay = 4;

        private GPSBookHeader header;
        /// <summary>
        /// Raw move records, 12 bytes each (move bits, next state index, weight); stays null if
        /// ReadBook returns before reading, which makes IsValidIndex reject every move index.
        /// </summary>
        private byte[] moves;
        /// <summary>
        /// Raw state records, 16 bytes each (move index, move count, black wins, white wins); a
        /// trailing partial record is never read because IsValidIndex counts whole records only.
        /// </summary>
        private byte[] states;

        /// <summary>
        /// Leaves states and moves null, so a walk over this instance yields only a root state with
        /// zero games.
        /// </summary>
        public GPSBook() {
            header = new GPSBookHeader();
        }

        public GPSBook(string filename) {
            header = new GPSBookHeader();
            ReadBook(filename);
        }

        /// <summary>
        /// 定跡ファイルをSBookクラスに読み込む
        /// </summary>
        /// <param name="filename">定跡ファイル名</param>
        /// <returns>読み込んだ定跡</returns>
        public static SBook Load(string filename) {
            // ReadBook runs inside this constructor, so both arrays are filled before the walk
            // starts.
            GPSBook gpsbook = new GPSBook(filename);
            SBook book = new SBook();
            var pos = new SPosition();
            // Depth 0 marks the root; only that state stores an SFEN position string, because pos
            // is never advanced during the walk.
            gpsbook.MakeSBook(book, pos.HashKey, gpsbook.header.StartState, 0, pos);
            book.Edited = false;
            return book;
        }

        /// <summary>
        /// Returns the SBookState for hashkey, creating it on the first visit and then recursing
        /// into each listed move. The state is added to book before any recursion, so a path that
        /// leads back to an earlier position hits the ContainsKey check and stops.
        /// </summary>
        private SBookState MakeSBook(SBook book, HashKey hashkey,  int stateIndex, int depth, SPosition pos) {
            // 局面集合に含まれていたら、データを戻す
            if(book.Books.ContainsKey(hashkey)) {
                return book.Books[hashkey];
            }

            // 新規に局面を作る
            GPSBookState state = new GPSBookState();
            // An out-of-range index leaves state all zeros, so the node is still created, with
            // zero games and no moves.
            bool hasState = IsValidIndex(states, stateIndex, 16);
            if(hasState) {
                ReadState(out state, stateIndex);   // 局面を読む
            }
            SBookState sstate = new SBookState(hashkey);
            sstate.Games = state.BlackWin + state.WhiteWin;
            sstate.WonBlack = state.BlackWin;
            sstate.WonWhite = state.WhiteWin;

            if(depth == 0) {
                sstate.Position = Sfen.PositionToString(pos, 1);
            }
            book.Add(sstate);

            // States that could not be read stay leaves.
            if(!hasState || stateIndex >= header.NumberOfStates) {
                return sstate;
            }

            // 手数による足切り
            if(depth > MaxDepth) {
                return sstate;
            }

            // 対局数による足切り
            if(state.BlackWin + state.WhiteWin < MinPlay || state.NumberOfMoves == 0) {
                return sstate;
            }

            for(int num = 0; num < state.NumberOfMoves; num++) {
                GPSBookMove move;

                // The move records of one state are contiguous from MoveIndex. Long arithmetic
                // keeps the sum from overflowing before the bounds check, and an out-of-range
                // record ends the loop instead of skipping ahead.
                long moveIndex = (long)state.MoveIndex + num;
                if(!IsValidIndex(moves, moveIndex, 12)) {
                    break;
                }

                // 次の手を読む
                ReadMove(out move, (int)moveIndex);
                SBookMove bookMove = new SBookMove {
                    Move = SBookMove.MoveFromMoveData(move.From, move.To, move.MoveType, move.Piece, move.CapturePiece, move.Turn),
                    Evalution = SBookMoveEvalution.None,
                    Weight = move.Weight
                };

                // A move already present in this state is not added a second time.
                if(sstate.GetMove(bookMove) == null) {
                    sstate.AddMove(bookMove);
                }

                // 次の局面へ進めて再帰する
                HashKey nextKey = hashkey;
                // The child key is derived from the parent key and the decoded move instead of
                // from a board, which is why pos is never moved.
                nextKey.Move(move.To, move.From, move.Piece, move.MoveType, move.CapturePiece);
                bookMove.NextState = MakeSBook(book, nextKey, move.StateIndex, depth + 1, pos);
            }
            return sstate;
        }

        /// <summary>
        /// If header validation fails, ReadBook returns early and the arrays stay unset. Otherwise
        /// each array is read up to its declared size but never past the end of the file, so a
        /// truncated file gives shorter arrays whose missing records IsValidIndex rejects.
        /// </summary>
        public void ReadBook(string filename) {
            using(BinaryReader br = new BinaryReader(File.OpenRead(filename))) {
                ReadHeader(br, header);

                if(header.NumberOfMoves <= 0 || header.NumberOfStates <= 0) return;
                if(header.StartState < 0 || header.StartState >= header.NumberOfStates) return;

                long remaining = br.BaseStream.Length - br.BaseStream.Position;
                // The 16L factor keeps the product in long, so a large NumberOfStates cannot
                // overflow before Math.Min clamps it to the bytes that remain.
                states = br.ReadBytes((int)Math.Max(0L, Math.Min(16L * header.NumberOfStates, remaining)));
                remaining = br.BaseStream.Length - br.BaseStream.Position;
                moves = br.ReadBytes((int)Math.Max(0L, Math.Min(12L * header.NumberOfMoves, remaining)));
            }
        }

        /// <summary>
        /// Counts only whole records: with 40 bytes and size 16, Length / size is 2, so indices 0
        /// and 1 pass and 2 fails.
        /// </summary>
        private static bool IsValidIndex(byte[] data, long index, int size) {
            return data != null && index >= 0 && index < data.Length / size;
        }

        /// <summary>
        /// Reads four big-endian integers, the first 16 bytes of the file, in field order.
        /// </summary>
        private void ReadHeader(BinaryReader br, GPSBookHeader header) {
            header.Version = ReadInt32(br);
            header.NumberOfStates = ReadInt32(br);
            header.NumberOfMoves = ReadInt32(br);
            header.StartState = ReadInt32(br);
        }

        private void ReadState(out GPSBookState state, int index) {
            state.MoveIndex = ReadInt32(states, index * 16);
            state.NumberOfMoves = ReadInt32(states, index * 16 + 4);
            state.BlackWin = ReadInt32(states, index * 16 + 8);
            state.WhiteWin = ReadInt32(states, index * 16 + 12);
        }

        private void ReadMove(out GPSBookMove move, int index) {
            move.Move = ReadInt32(moves, index * 12);
            move.StateIndex = ReadInt32(moves, index * 12 + 4);
            move.Weight = ReadInt32(moves, index * 12 + 8);
        }

        /// <summary>
        /// BinaryReader reads little-endian, so the bytes are swapped to take the value as
        /// big-endian: file bytes 00 00 00 05 arrive as 0x05000000 and are returned as 5. The masks
        /// after each right shift drop any sign bits it pulls in.
        /// </summary>
        private int ReadInt32(BinaryReader br) {
            int value = br.ReadInt32();

            return ((value & 0xff) << 24) | ((value & 0xff00) << 8) |
                ((value >> 8) & 0xff00) | ((value >> 24) & 0xff);
        }

        /// <summary>
        /// Combines four bytes in big-endian order; callers pass offsets that IsValidIndex has
        /// already checked.
        /// </summary>
        private int ReadInt32(byte[] value, int startIndex) {
            return (value[startIndex] << 24) |
                (value[startIndex + 1] << 16) |
                (value[startIndex + 2] << 8) |
                value[startIndex + 3];
        }
    }

    public struct GPSBookState {
        public int MoveIndex;           // 着手のインデックス
        public int NumberOfMoves;       // 着手数
        public int BlackWin;            // 先手の勝ち数
        public int WhiteWin;            // 後手の勝ち数
    }

    /// <summary>
    /// Move packs one move as these properties decode it: bits 0-3 from rank, 4-7 from file, 8-11
    /// to rank, 12-15 to file, bit 19 promotion, 20-23 captured piece code, 24-27 moved piece code.
    /// A negative value marks a white move.
    /// </summary>
    public struct GPSBookMove {
        public int Move;            // 着手のビットパターン
        public int StateIndex;      // 次の局面のインデックス
        public int Weight;          // 着手の重み

        /// <summary>
        /// 取る駒
        /// </summary>
        public Piece CapturePiece {
            get {
                int piececp = (Move >> 20) & 0x0f;
                Piece capture = PieceTable[piececp];

                // The captured piece belongs to the opponent, so it gets WhiteFlag when Move is
                // positive, which is a black move.
                if(capture != ShogiLib.Piece.NoPiece) {
                    if(Move > 0) {
                        capture |= ShogiLib.Piece.WhiteFlag;
                    }
                }

                return capture;
            }
        }

        public MoveType MoveType {
            get {
                MoveType mt = ShogiLib.MoveType.MoveFlag;
                // Zero in the low 16 bits means no squares at all, and the value is treated as a
                // result rather than a move; zero in only the low 8 bits means there is no from
                // square, so it is a drop.
                if((Move & 0xffff) == 0) {
                    mt = ShogiLib.MoveType.ResultFlag;
                }
                else if((Move & 0xff) == 0) {
                    mt = ShogiLib.MoveType.DropFlag;
                }
                else {
                    if(Promotion != 0) {
                        mt |= ShogiLib.MoveType.MoveMask;
                    }
                    if(((Move >> 20) & 0x0f) != 0) {
                        mt |= ShogiLib.MoveType.Capture;
                    }
                }
                return mt;
            }
        }

        /// <summary>
        /// 移動先
        /// </summary>
        public int To {
            get {
                int tonum = (Move >> 8) & 0x0f;
                return Square.Make(Square.ToFile((Move >> 12) & 0x0f), Square.ToRank(tonum));
            }
        }

        /// <summary>
        /// 移動元
        /// </summary>
        public int From {
            get {
                // Example: a low byte of 0x76 gives file 7 and rank 6 before Square.ToFile and
                // Square.ToRank convert them.
                int fromnum = Move & 0x0f;
                return Square.Make(Square.ToFile((Move >> 4) & 0x0f), Square.ToRank(fromnum));
            }
        }

        /// <summary>
        /// 成りなら成るを取得します
        /// </summary>
        public int Promotion {
            get {
                return (Move >> 19) & 0x1;
            }
        }

        /// <summary>
        /// 動かす駒
        /// </summary>
        public Piece Piece {
            get {
                int piecefrom = (Move >> 24) & 0x0f;
                if(Promotion != 0) {
                    // Setting bit 3 selects the entry eight places later in PieceTable; for
                    // example, code 2 becomes 10.
                    piecefrom |= 8;
                }
                Piece from = PieceTable[piecefrom];
                if(Move < 0) {
                    from |= ShogiLib.Piece.WhiteFlag;
                }

                return from;
            }
        }

        /// <summary>
        /// 手番
        /// </summary>
        public PlayerColor Turn {
            get {
                // A Move of zero or below is white; a positive one is black.
                if(Move <= 0) {
                    return PlayerColor.White;
                }

                return PlayerColor.Black;
            }
        }

        // 駒とビットパターンの対応表
        private static readonly Piece[] PieceTable = new Piece[] {
            ShogiLib.Piece.NoPiece, ShogiLib.Piece.NoPiece, ShogiLib.Piece.BTO,    ShogiLib.Piece.BNKYO,
            ShogiLib.Piece.BNKEI,   ShogiLib.Piece.BNGIN,   ShogiLib.Piece.BUMA,   ShogiLib.Piece.BRYU,
            ShogiLib.Piece.BOU,     ShogiLib.Piece.BKIN,    ShogiLib.Piece.BFU,    ShogiLib.Piece.BKYO,
            ShogiLib.Piece.BKEI,    ShogiLib.Piece.BGIN,    ShogiLib.Piece.BKAK,   ShogiLib.Piece.BHI
        };
    }

    public class GPSBookException : Exception {
        public GPSBookException(string msg) : base(msg) {
        }
    }

    /// <summary>
    /// ReadHeader fills these fields. StartState must lie in 0 to NumberOfStates-1, and both counts
    /// must be positive, for ReadBook to load any records.
    /// </summary>
    public class GPSBookHeader {
        public int Version;
        public int NumberOfStates;
        public int NumberOfMoves;
        public int StartState;
    }
}
