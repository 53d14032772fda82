/*
 * Pairs a depth number with a node list that callers fill in place through Items, which has no
 * setter.
 */
using System.Collections.Generic;

namespace ShogiGUI
{
    public class TreeDiagramLevelItem
    {
        private int level;

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public List<TreeDiagramItem> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Created with the object and never replaced, so Items never returns null.
        /// </summary>
        private List<TreeDiagramItem> items = new List<TreeDiagramItem>();

        public TreeDiagramLevelItem()
        {
        }
    }
}
