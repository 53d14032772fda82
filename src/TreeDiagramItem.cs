/*
 * One node drawn by Scan: its move, the parent node for its connector line, its row Level, and
 * whether it lies on the current line.
 */
using ShogiLib;

namespace ShogiGUI
{
    public class TreeDiagramItem
    {
        public MoveNode MoveData;
        public TreeDiagramItem Parent;
        public int Level;
        public bool Current;

        public TreeDiagramItem(MoveNode move_data, TreeDiagramItem parent, int level, bool current)
        {
            MoveData = move_data; Parent = parent; Level = level; Current = current;
        }
    }
}
