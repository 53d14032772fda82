/*
 * Records one selection in the book diagram: an item, one of its book moves, and a connect flag,
 * all stored as given.
 */
using ShogiLib;

namespace ShogiGUI
{
    public class BookDiagramSelectItem
    {
        public BookDiagramItem Item;
        public SBookMove Move;
        public bool Connect;

        public BookDiagramSelectItem(BookDiagramItem item, SBookMove move, bool connect)
        {
            this.Item = item;
            this.Move = move;
            this.Connect = connect;
        }
    }
}
