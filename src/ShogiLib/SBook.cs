/*
 * Stores an opening book as a graph of positions keyed by hash, where each book move links to the
 * position it leads to. BookStates is the saved list and Books is a hash index rebuilt from it;
 * both are filled through Add(SBookState). Moves are recorded by playing them on a position
 * through AddMove, which finds or inserts the packed move and then links or creates the next
 * state. On save, SetIds numbers the states in list order so that links can be written as ids, and
 * Load turns those ids back into references.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProtoBuf;

namespace ShogiLib
{
    /// <summary>
    /// 定跡。局面(SBookState)をハッシュキーで引き、定跡手(SBookMove)で次の局面につなぐ。
    /// .sbkファイルはprotobufで局面の一覧を保存し、定跡手は次の局面をIdで指す
    /// </summary>
    [ProtoContract]
    public class SBook
    {
        /// <summary>全局面。先頭が開始局面</summary>
        [ProtoMember(1)]
        public List<SBookState> BookStates { get; private set; } = new List<SBookState>();

        /// <summary>ハッシュキーから局面を引く索引(保存しない)</summary>
        public Dictionary<HashKey, SBookState> Books { get; } = new Dictionary<HashKey, SBookState>();

        /// <summary>未保存の変更があるか</summary>
        public bool Edited { get; set; }

        /// <summary>コメント検索の次の開始位置</summary>
        public int SearchIndex { get; private set; }

        public static SBook Load(string filename)
        {
            SBook book;
            using (FileStream fs = File.OpenRead(filename))
            {
                book = Serializer.Deserialize<SBook>(fs);
            }
            // Only BookStates is serialized, so the hash index and the move links are rebuilt here
            // from the ids that SetIds wrote.
            Dictionary<int, SBookState> ids = book.BookStates.ToDictionary(s => s.Id);
            foreach (SBookState state in book.BookStates)
            {
                book.Books[state.HashKey] = state;
            }
            foreach (SBookMove move in book.BookStates.SelectMany(s => s.Moves))
            {
                // The NextId setter filled LoadedNextId during deserialization, and -1 means the
                // move has no target. Assigning through NextState also stamps the opponent's turn
                // on the target state.
                move.NextState = move.LoadedNextId < 0 ? null : ids[move.LoadedNextId];
            }
            book.Edited = false;
            return book;
        }

        public static void Save(string filename, SBook book)
        {
            // Ids must match the current list order, because each move writes its link as
            // nextState.Id. Any state added or removed since the last numbering would otherwise
            // point at the wrong index.
            book.SetIds();
            using (FileStream fs = File.Create(filename))
            {
                Serializer.Serialize(fs, book);
            }
            book.Edited = false;
        }

        /// <summary>
        /// 局面を登録します
        /// </summary>
        public void Add(SBookState state)
        {
            Books[state.HashKey] = state;
            BookStates.Add(state);
            Edited = true;
        }

        /// <summary>
        /// 開始局面を登録します
        /// </summary>
        public void Add(SPosition position)
        {
            GetState(position);
        }

        /// <summary>
        /// 棋譜の本譜を登録します。通った局面の対局数と勝ち数を数え、指した手の重みを加えます
        /// </summary>
        public void Add(SNotation notation, SBookAddOption option)
        {
            // The main line takes the first child at every step after MoveFirst, so a result
            // entry, if there is one, comes last.
            var line = new List<MoveNode>();
            for (MoveNode node = notation.MoveFirst; node.Children.Count != 0; )
            {
                line.Add(node = node.Children[0]);
            }
            // The position is cloned because AddMove plays each move on it.
            SPosition pos = (SPosition)notation.InitialPosition.Clone();
            PlayerColor winner = Winner(line, pos.Turn);
            SBookState state = GetState(pos);
            CountGame(state, notation.MoveFirst, winner, option);
            // Option.Moves caps how deep the line is recorded, and recording stops at the first
            // pass or result entry.
            foreach (MoveNode node in line.Take(option.Moves).TakeWhile(n => n.MoveType.IsMoveWithoutPass()))
            {
                // Unless PriorityOriginal is set, a new move goes in front of the existing ones.
                SBookMove move = AddMove(state, pos, node, !option.PriorityOriginal);
                if (AddsWeight(option, move.Turn))
                {
                    // Weights are in 1/100 units, so each game adds one vote of 100.
                    move.Weight += 100;
                }
                state = move.NextState;
                CountGame(state, node, winner, option);
            }
        }

        /// <summary>
        /// 局面に指し手を登録します(指す前に呼ぶ)。定跡が変わればtrue
        /// </summary>
        public bool Add(MoveData moveData, SNotation notation)
        {
            // The counts taken before and after show whether a state or a move was created.
            int count = BookStates.Count;
            SBookState state = GetState(notation.Position);
            int moves = state.Moves.Count;
            SBookMove move = AddMove(state, (SPosition)notation.Position.Clone(), moveData, false);
            if (state.Moves.Count != moves)
            {
                // Only a newly inserted move gets its weight set; an existing move keeps its
                // weight.
                move.Weight = 100;
            }
            return BookStates.Count != count || state.Moves.Count != moves;
        }

        /// <summary>
        /// 別の定跡を局面ごとに併合します
        /// </summary>
        public void Merge(SBook book, SBookAddOption option)
        {
            // The first pass creates or updates every incoming state. This lets the second pass
            // look up any move target by hash without a miss.
            foreach (SBookState other in book.BookStates)
            {
                SBookState state = GetBookState(other.HashKey);
                if (state == null)
                {
                    Add(state = new SBookState(other.HashKey) { Turn = other.Turn });
                }
                state.Games += other.Games;
                state.WonBlack += other.WonBlack;
                state.WonWhite += other.WonWhite;
                if (state.Position == string.Empty)
                {
                    state.Position = other.Position;
                }
                // The incoming comment wins unless PriorityOriginal is set and a comment already
                // exists.
                if (other.Comment != string.Empty && (state.Comment == string.Empty || !option.PriorityOriginal))
                {
                    state.Comment = other.Comment;
                }
                state.Evals.AddRange(other.Evals.Where(e => !state.Evals.Exists(x => x.EngineName == e.EngineName && x.Variation == e.Variation && x.EvalutionValue == e.EvalutionValue && x.Depth == e.Depth)).ToList());
            }
            foreach (SBookState other in book.BookStates)
            {
                SBookState state = Books[other.HashKey];
                // insert++ places new moves at the front, keeping the incoming book's order. With
                // PriorityOriginal they are appended instead.
                int insert = 0;
                foreach (SBookMove om in other.Moves)
                {
                    SBookMove move = state.GetMove(om);
                    if (move == null)
                    {
                        move = new SBookMove { Move = om.Move };
                        state.Moves.Insert(option.PriorityOriginal ? state.Moves.Count : insert++, move);
                    }
                    if (AddsWeight(option, om.Turn))
                    {
                        move.Weight += om.Weight;
                    }
                    if (om.Evalution != SBookMoveEvalution.None && (move.Evalution == SBookMoveEvalution.None || !option.PriorityOriginal))
                    {
                        move.Evalution = om.Evalution;
                    }
                    if (om.NextState != null)
                    {
                        // The move is relinked to this book's state with the same hash.
                        move.NextState = Books[om.NextState.HashKey];
                    }
                }
            }
            Edited = true;
        }

        /// <summary>
        /// 対局数がminimalGames未満の局面とそこへの手を削除します
        /// </summary>
        public void DeleteMinimalGames(int minimalGames)
        {
            // Roots are taken before any move is removed. Otherwise a state that was cut off would
            // have no incoming move and would look like a root. Example: with minimalGames 3, a
            // state with 2 games loses every incoming move and is dropped, together with the
            // states reached only through it.
            List<SBookState> roots = Roots();
            foreach (SBookState state in BookStates)
            {
                state.Moves.RemoveAll(m => m.NextState != null && m.NextState.Games < minimalGames);
            }
            RemoveUnreachable(roots.Where(s => s.Games >= minimalGames));
        }

        /// <summary>
        /// 定跡手を削除し、たどり着けなくなった局面も削除します(別の手順で届く局面は残す)
        /// </summary>
        public void DeleteMove(SBookState state, SBookMove move)
        {
            // Roots are found first so that the removed move's target is not mistaken for a new
            // root.
            List<SBookState> roots = Roots();
            state.Moves.Remove(move);
            RemoveUnreachable(roots);
        }

        // 開始局面(先頭の局面と、どの手からも指されない局面)
        private List<SBookState> Roots()
        {
            var targets = new HashSet<SBookState>(BookStates.SelectMany(s => s.Moves).Select(m => m.NextState));
            // Index 0, the starting position, is always a root, even when some move leads back to
            // it.
            return BookStates.Where((s, i) => i == 0 || !targets.Contains(s)).ToList();
        }

        private void RemoveUnreachable(IEnumerable<SBookState> roots)
        {
            var live = new HashSet<SBookState>();
            var stack = new Stack<SBookState>(roots);
            while (stack.Count != 0)
            {
                SBookState state = stack.Pop();
                // Null links are skipped, and when live.Add returns false the state is not
                // revisited. This way, transpositions and cycles are each walked only once.
                if (state != null && live.Add(state))
                {
                    state.Moves.ForEach(m => stack.Push(m.NextState));
                }
            }
            foreach (SBookState state in BookStates.Where(s => !live.Contains(s)))
            {
                Books.Remove(state.HashKey);
            }
            BookStates.RemoveAll(s => !live.Contains(s));
            Edited = true;
        }

        public SBookState GetBookState(SPosition pos)
        {
            return GetBookState(pos.HashKey);
        }

        private SBookState GetBookState(HashKey key)
        {
            SBookState state;
            return Books.TryGetValue(key, out state) ? state : null;
        }

        public bool ContainsKey(SPosition pos)
        {
            return Books.ContainsKey(pos.HashKey);
        }

        /// <summary>
        /// 局面に保存用の番号(BookStatesの順)を振ります
        /// </summary>
        public void SetIds()
        {
            for (int i = 0; i < BookStates.Count; i++)
            {
                BookStates[i].Id = i;
            }
        }

        public void ClearCount()
        {
            BookStates.ForEach(s => s.Count = 0);
        }

        /// <summary>
        /// コメントにtextを含む局面をstartIndexから後ろへ探します。無ければnull
        /// </summary>
        public SBookState SearchNext(string text, int startIndex)
        {
            for (int i = startIndex; i < BookStates.Count; i++)
            {
                if (BookStates[i].Comment.Contains(text))
                {
                    // SearchIndex points just past the hit, so passing it back continues the
                    // search forward. For example, a hit at 4 stores 5.
                    SearchIndex = i + 1;
                    return BookStates[i];
                }
            }
            return null;
        }

        /// <summary>
        /// コメントにtextを含む局面を前回見つけた局面(index - 1)の前から探します。無ければnull
        /// </summary>
        public SBookState SearchPrev(string text, int index)
        {
            // Starting at index - 2 skips the last hit: with SearchIndex 5 from a hit at 4, the
            // scan begins at 3. Clamping to Count keeps the start inside the list.
            for (int i = System.Math.Min(index, BookStates.Count) - 2; i >= 0; i--)
            {
                if (BookStates[i].Comment.Contains(text))
                {
                    SearchIndex = i + 1;
                    return BookStates[i];
                }
            }
            return null;
        }

        // 局面を取得し、無ければ開始局面として登録する
        private SBookState GetState(SPosition pos)
        {
            SBookState state = GetBookState(pos);
            if (state == null)
            {
                // Only states created here store a SFEN; states created by AddMove leave Position
                // empty.
                Add(state = new SBookState(pos.HashKey) { Turn = pos.Turn, Position = Sfen.PositionToString(pos, 1) });
            }
            return state;
        }

        // 局面posの指し手を探すか登録してposを進め、次の局面につなぐ
        private SBookMove AddMove(SBookState state, SPosition pos, MoveData moveData, bool first)
        {
            // A drop's piece is rebuilt from its type and the side to move, with no capture. A
            // board move reads both its pieces from the position.
            bool drop = moveData.MoveType.HasFlag(MoveType.DropFlag);
            var move = new SBookMove
            {
                Move = SBookMove.MoveFromMoveData(moveData.FromSquare, moveData.ToSquare, moveData.MoveType,
                    drop ? PieceExtensions.MakePiece(moveData.Piece.TypeOf(), pos.Turn) : pos.GetPiece(moveData.FromSquare),
                    drop ? Piece.NoPiece : pos.GetPiece(moveData.ToSquare), pos.Turn)
            };
            // Equality of the packed integer decides whether the move already exists.
            SBookMove found = state.GetMove(move);
            if (found == null)
            {
                state.Moves.Insert(first ? 0 : state.Moves.Count, found = move);
                Edited = true;
            }
            // Plays the stored move on pos, which advances the caller's position. The callers in
            // this class pass a clone.
            pos.Move(found.GetMoveData());
            if (found.NextState == null)
            {
                SBookState next = GetBookState(pos);
                if (next == null)
                {
                    Add(next = new SBookState(pos.HashKey));
                }
                found.NextState = next;
            }
            return found;
        }

        // 手番の重み(投票)を加えるか
        private static bool AddsWeight(SBookAddOption option, PlayerColor turn)
        {
            return !(turn == PlayerColor.Black ? option.BlackWeightNotAdd : option.WhiteWeightNotAdd);
        }

        // 棋譜の結果から勝った側を求める(勝敗がなければNoColor)
        private static PlayerColor Winner(List<MoveNode> line, PlayerColor turn)
        {
            MoveType result = line.Count == 0 ? MoveType.NONE : line[line.Count - 1].MoveType;
            // toMove is the side that made the last entry. For example, with Black to start,
            // [move, move, Resign] has 3 entries, so the resignation is Black's and White wins.
            PlayerColor toMove = line.Count % 2 == 0 ? turn.Opp() : turn;
            // Cases are matched exactly because result codes overlap bitwise. Stop, repetitions
            // and draws fall through to NoColor.
            switch (result)
            {
                case MoveType.Resign:
                case MoveType.Timeout:
                case MoveType.Mate:
                case MoveType.LoseFoul:
                case MoveType.LoseNyugyoku:
                    return toMove.Opp();
                case MoveType.WinFoul:
                case MoveType.WinNyugyoku:
                    return toMove;
            }
            return PlayerColor.NoColor;
        }

        // 対局数と勝ち数を数え、棋譜のコメントを写す
        private void CountGame(SBookState state, MoveNode node, PlayerColor winner, SBookAddOption option)
        {
            state.Games++;
            if (winner == PlayerColor.Black)
                state.WonBlack++;
            else if (winner == PlayerColor.White)
                state.WonWhite++;
            // A node's comment replaces the state's comment only when comments are enabled and
            // either the state has none or PriorityOriginal is off.
            if (option.Comment && node.Comment != string.Empty && (state.Comment == string.Empty || !option.PriorityOriginal))
                state.Comment = node.Comment;
            Edited = true;
        }
    }
}
