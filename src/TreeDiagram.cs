/*
 * Groups tree diagram items into one bucket per move number, so the control can fetch every node
 * drawn in one column. It also tracks the extents used for scrolling. GetLevel and SetLevel keep a
 * next free level per column, which the layout scan reads and raises. Clear resets all of this
 * before a rebuild.
 */
using System;
using System.Collections.Generic;

namespace ShogiGUI
{
    public class TreeDiagram
    {
        private List<TreeDiagramLevelItem> levelItem;    // リストの要素数は局面 + 1
        private int maxLevel;
        private int maxNumber;

        public TreeDiagram(int max)
        {
            levelItem = new List<TreeDiagramLevelItem>(max);
            maxLevel = 0;
            maxNumber = 0;
        }

        public int MaxLevel
        {
            get { return maxLevel; }
        }
        public int MaxNumber
        {
            get { return maxNumber; }
        }

        /// <summary>
        /// A negative number is ignored. Adding items with numbers 0, 1, 1 leaves two buckets and
        /// MaxNumber 2. An item at Level 3 lifts MaxLevel to 4.
        /// </summary>
        public void Add(int number, TreeDiagramItem item)
        {
            if (number >= 0) {
                TreeDiagramLevelItem ldi = null;
                if (number < levelItem.Count) {
                    ldi = levelItem[number];
                    if (ldi == null) {
                        ldi = levelItem[number] = new TreeDiagramLevelItem();
                    }
                } else {
                    ldi = new TreeDiagramLevelItem();
                    levelItem.Add(ldi);
                }
                ldi.Items.Add(item);
                if (item.Level + 1 > maxLevel) {
                    maxLevel = item.Level + 1;
                }
                if (number + 1 > maxNumber) {
                    maxNumber = number + 1;
                }
            }
        }

        public List<TreeDiagramItem> Items(int no)
        {
            if (no < 0 || no >= levelItem.Count) {
                return null;
            }
            return levelItem[no].Items;
        }

        /// <summary>
        /// An out-of-range column reports level 0, so the scan starts a column that is not yet
        /// registered at its top row.
        /// </summary>
        public int GetLevel(int no)
        {
            if (no < 0 || no >= levelItem.Count) {
                return 0;
            }
            return levelItem[no].Level;
        }

        /// <summary>
        /// No range check is made here, so no must already be registered through Add.
        /// </summary>
        public void SetLevel(int no, int level)
        {
            levelItem[no].Level = level;
        }

        public void Clear()
        {
            maxLevel = 0;
            maxNumber = 0;
            levelItem.Clear();
        }
    }
}
