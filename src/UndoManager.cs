/*
 * Keeps whole game records on two stacks so edits can be undone and redone. Keep is called before
 * each change and pushes a new SNotation built from the current one. Undo and Redo each push the
 * current record onto the opposite stack and pop the record to restore.
 */
using System.Collections.Generic;
using ShogiLib;

namespace ShogiGUI
{
    /// <summary>
    /// 棋譜の編集を元に戻す・やり直すための履歴 (棋譜全体の写しを持つ)
    /// </summary>
    public class UndoManager
    {
        private readonly Stack<SNotation> undo = new Stack<SNotation>();
        private readonly Stack<SNotation> redo = new Stack<SNotation>();

        public int UndoCount
        {
            get { return undo.Count; }
        }

        public int RedoCount
        {
            get { return redo.Count; }
        }

        /// <summary>
        /// 変更の前に今の棋譜を覚える (やり直しの履歴は消える)
        /// </summary>
        public void Keep(SNotation notation)
        {
            undo.Push(new SNotation(notation));
            redo.Clear();
        }

        public void Reset()
        {
            undo.Clear();
            redo.Clear();
        }

        /// <summary>
        /// 一つ前の棋譜を返す (今の棋譜はやり直しの履歴に入る)
        /// </summary>
        public SNotation Undo(SNotation current)
        {
            redo.Push(new SNotation(current));
            // Needs UndoCount > 0, since Pop on an empty Stack throws InvalidOperationException.
            return undo.Pop();
        }

        /// <summary>
        /// 元に戻す前の棋譜を返す (今の棋譜は元に戻す履歴に入る)
        /// </summary>
        public SNotation Redo(SNotation current)
        {
            undo.Push(new SNotation(current));
            // Needs RedoCount > 0, for the same reason as Undo.
            return redo.Pop();
        }
    }
}
