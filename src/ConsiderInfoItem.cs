/*
 * Plain data holders: ConsiderInfoItem keeps the state of one engine row (name, checkbox, mate and
 * own-book flags, a MultiPV count and the latest ThinkInfo). Three EventArgs types carry a row
 * number No, and SelectMultiPvEventArgs also carries the chosen MultiPv value.
 */
using System;

namespace ShogiGUI
{
    public class ConsiderInfoItem
    {
        /// <summary>
        /// This public field is not set by the constructor, so it starts false.
        /// </summary>
        public bool CheckBoxFocused;
        public string EngineName;

        /// <summary>
        /// Sets the defaults: checkbox on, mate and own-book off, and MultiPV of one. ThinkInfo
        /// starts null, so readers must handle a row that has no ThinkInfo yet.
        /// </summary>
        public ConsiderInfoItem()
        {
            this.EngineName = string.Empty;
            this.CheckBox = true;
            this.Mate = false;
            this.OwnBook = false;
            this.MultiPvNum = 1;
            this.ThinkInfo = null;
        }

        public ThinkInfo ThinkInfo
        {
            get;
            set;
        }

        public bool CheckBox
        {
            get;
            set;
        }

        public bool Mate
        {
            get;
            set;
        }

        public bool OwnBook
        {
            get;
            set;
        }

        public int MultiPvNum
        {
            get;
            set;
        }
    }

    public class EngineNameClickEventArgs : EventArgs
    {
        public EngineNameClickEventArgs(int no)
        {
            this.No = no;
        }

        public int No
        {
            get;
            set;
        }
    }

    public class ConsiderEngineSettingsSelectEventArgs : EventArgs
    {
        public ConsiderEngineSettingsSelectEventArgs(int no)
        {
            this.No = no;
        }

        public int No
        {
            get;
            set;
        }
    }

    public class SelectMultiPvEventArgs : EventArgs
    {
        public SelectMultiPvEventArgs(int no, int multipv)
        {
            this.No = no;
            this.MultiPv = multipv;
        }

        public int MultiPv
        {
            get;
            set;
        }

        public int No
        {
            get;
            set;
        }
    }
}
