/*
 * Pairs a book state with the item it came from, so items form a chain of parent links.
 */
using ShogiLib;

namespace ShogiGUI
{
    public class BookDiagramItem
    {
        public SBookState BookState;
        public BookDiagramItem Parent;

        public BookDiagramItem(SBookState bookState, BookDiagramItem parent)
        {
            this.BookState = bookState;
            this.Parent = parent;
        }
    }
}
