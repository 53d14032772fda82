using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    partial class ConsiderInfoControl
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsiderInfoControl));
            this.threadsLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.npsLabel = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.nodesLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.depthLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.timeLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.thinkInfoListView = new System.Windows.Forms.ListView();
            this.rankColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.evalColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.moveColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.pvColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCommentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addBranchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jointBoardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookAddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeMoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipvNumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv1toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv2toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv3toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv4toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv5toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv6toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv7toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv8toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv9toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipv10toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerLabel = new System.Windows.Forms.Label();
            this.engineNamelabel = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // threadsLabel
            // 
            resources.ApplyResources(this.threadsLabel, "threadsLabel");
            this.threadsLabel.BackColor = System.Drawing.SystemColors.Window;
            this.threadsLabel.Name = "threadsLabel";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.SystemColors.Window;
            this.label4.Name = "label4";
            // 
            // npsLabel
            // 
            this.npsLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.npsLabel, "npsLabel");
            this.npsLabel.Name = "npsLabel";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.SystemColors.Window;
            this.label7.Name = "label7";
            // 
            // nodesLabel
            // 
            this.nodesLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.nodesLabel, "nodesLabel");
            this.nodesLabel.Name = "nodesLabel";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.SystemColors.Window;
            this.label5.Name = "label5";
            // 
            // depthLabel
            // 
            this.depthLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.depthLabel, "depthLabel");
            this.depthLabel.Name = "depthLabel";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // timeLabel
            // 
            this.timeLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.timeLabel, "timeLabel");
            this.timeLabel.Name = "timeLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.SystemColors.Window;
            this.label2.Name = "label2";
            // 
            // thinkInfoListView
            // 
            resources.ApplyResources(this.thinkInfoListView, "thinkInfoListView");
            this.thinkInfoListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.rankColumnHeader,
            this.evalColumnHeader,
            this.moveColumnHeader,
            this.pvColumnHeader});
            this.thinkInfoListView.ContextMenuStrip = this.contextMenuStrip1;
            this.thinkInfoListView.FullRowSelect = true;
            this.thinkInfoListView.HideSelection = false;
            this.thinkInfoListView.Name = "thinkInfoListView";
            this.thinkInfoListView.OwnerDraw = true;
            this.thinkInfoListView.UseCompatibleStateImageBehavior = false;
            this.thinkInfoListView.View = System.Windows.Forms.View.Details;
            this.thinkInfoListView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.thinkInfoListView_DrawColumnHeader);
            this.thinkInfoListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.thinkInfoListView_DrawItem);
            this.thinkInfoListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.thinkInfoListView_DrawSubItem);
            this.thinkInfoListView.DoubleClick += new System.EventHandler(this.thinkInfoListView_DoubleClick);
            this.thinkInfoListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.thinkInfoListView_MouseClick);
            this.thinkInfoListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.thinkInfoListView_MouseDown);
            this.thinkInfoListView.MouseLeave += new System.EventHandler(this.thinkInfoListView_MouseLeave);
            this.thinkInfoListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.thinkInfoListView_MouseMove);
            this.thinkInfoListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.thinkInfoListView_MouseUp);
            // 
            // rankColumnHeader
            // 
            resources.ApplyResources(this.rankColumnHeader, "rankColumnHeader");
            // 
            // evalColumnHeader
            // 
            resources.ApplyResources(this.evalColumnHeader, "evalColumnHeader");
            // 
            // moveColumnHeader
            // 
            resources.ApplyResources(this.moveColumnHeader, "moveColumnHeader");
            // 
            // pvColumnHeader
            // 
            resources.ApplyResources(this.pvColumnHeader, "pvColumnHeader");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyMenuItem,
            this.addCommentMenuItem,
            this.addBranchMenuItem,
            this.jointBoardMenuItem,
            this.bookAddToolStripMenuItem,
            this.makeMoveToolStripMenuItem,
            this.enableToolStripMenuItem,
            this.multipvNumToolStripMenuItem,
            this.bookToolStripMenuItem,
            this.mateToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.contextMenuStrip1.Opened += new System.EventHandler(this.contextMenuStrip1_Opened);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = "copyMenuItem";
            resources.ApplyResources(this.copyMenuItem, "copyMenuItem");
            this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
            // 
            // addCommentMenuItem
            // 
            this.addCommentMenuItem.Name = "addCommentMenuItem";
            resources.ApplyResources(this.addCommentMenuItem, "addCommentMenuItem");
            this.addCommentMenuItem.Click += new System.EventHandler(this.addCommentMenuItem_Click);
            // 
            // addBranchMenuItem
            // 
            this.addBranchMenuItem.Name = "addBranchMenuItem";
            resources.ApplyResources(this.addBranchMenuItem, "addBranchMenuItem");
            this.addBranchMenuItem.Click += new System.EventHandler(this.addBranchMenuItem_Click);
            // 
            // jointBoardMenuItem
            // 
            this.jointBoardMenuItem.Name = "jointBoardMenuItem";
            resources.ApplyResources(this.jointBoardMenuItem, "jointBoardMenuItem");
            this.jointBoardMenuItem.Click += new System.EventHandler(this.jointBoardMenuItem_Click);
            // 
            // bookAddToolStripMenuItem
            // 
            this.bookAddToolStripMenuItem.Name = "bookAddToolStripMenuItem";
            resources.ApplyResources(this.bookAddToolStripMenuItem, "bookAddToolStripMenuItem");
            this.bookAddToolStripMenuItem.Click += new System.EventHandler(this.bookAddToolStripMenuItem_Click);
            // 
            // makeMoveToolStripMenuItem
            // 
            this.makeMoveToolStripMenuItem.Name = "makeMoveToolStripMenuItem";
            resources.ApplyResources(this.makeMoveToolStripMenuItem, "makeMoveToolStripMenuItem");
            this.makeMoveToolStripMenuItem.Click += new System.EventHandler(this.makeMoveToolStripMenuItem_Click);
            // 
            // enableToolStripMenuItem
            // 
            this.enableToolStripMenuItem.Name = "enableToolStripMenuItem";
            resources.ApplyResources(this.enableToolStripMenuItem, "enableToolStripMenuItem");
            this.enableToolStripMenuItem.Click += new System.EventHandler(this.enableToolStripMenuItem_Click);
            // 
            // multipvNumToolStripMenuItem
            // 
            this.multipvNumToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.multipv1toolStripMenuItem,
            this.multipv2toolStripMenuItem,
            this.multipv3toolStripMenuItem,
            this.multipv4toolStripMenuItem,
            this.multipv5toolStripMenuItem,
            this.multipv6toolStripMenuItem,
            this.multipv7toolStripMenuItem,
            this.multipv8toolStripMenuItem,
            this.multipv9toolStripMenuItem,
            this.multipv10toolStripMenuItem});
            this.multipvNumToolStripMenuItem.Name = "multipvNumToolStripMenuItem";
            resources.ApplyResources(this.multipvNumToolStripMenuItem, "multipvNumToolStripMenuItem");
            // 
            // multipv1toolStripMenuItem
            // 
            this.multipv1toolStripMenuItem.Name = "multipv1toolStripMenuItem";
            resources.ApplyResources(this.multipv1toolStripMenuItem, "multipv1toolStripMenuItem");
            this.multipv1toolStripMenuItem.Tag = "1";
            this.multipv1toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv2toolStripMenuItem
            // 
            this.multipv2toolStripMenuItem.Name = "multipv2toolStripMenuItem";
            resources.ApplyResources(this.multipv2toolStripMenuItem, "multipv2toolStripMenuItem");
            this.multipv2toolStripMenuItem.Tag = "2";
            this.multipv2toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv3toolStripMenuItem
            // 
            this.multipv3toolStripMenuItem.Name = "multipv3toolStripMenuItem";
            resources.ApplyResources(this.multipv3toolStripMenuItem, "multipv3toolStripMenuItem");
            this.multipv3toolStripMenuItem.Tag = "3";
            this.multipv3toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv4toolStripMenuItem
            // 
            this.multipv4toolStripMenuItem.Name = "multipv4toolStripMenuItem";
            resources.ApplyResources(this.multipv4toolStripMenuItem, "multipv4toolStripMenuItem");
            this.multipv4toolStripMenuItem.Tag = "4";
            this.multipv4toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv5toolStripMenuItem
            // 
            this.multipv5toolStripMenuItem.Name = "multipv5toolStripMenuItem";
            resources.ApplyResources(this.multipv5toolStripMenuItem, "multipv5toolStripMenuItem");
            this.multipv5toolStripMenuItem.Tag = "5";
            this.multipv5toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv6toolStripMenuItem
            // 
            this.multipv6toolStripMenuItem.Name = "multipv6toolStripMenuItem";
            resources.ApplyResources(this.multipv6toolStripMenuItem, "multipv6toolStripMenuItem");
            this.multipv6toolStripMenuItem.Tag = "6";
            this.multipv6toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv7toolStripMenuItem
            // 
            this.multipv7toolStripMenuItem.Name = "multipv7toolStripMenuItem";
            resources.ApplyResources(this.multipv7toolStripMenuItem, "multipv7toolStripMenuItem");
            this.multipv7toolStripMenuItem.Tag = "7";
            this.multipv7toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv8toolStripMenuItem
            // 
            this.multipv8toolStripMenuItem.Name = "multipv8toolStripMenuItem";
            resources.ApplyResources(this.multipv8toolStripMenuItem, "multipv8toolStripMenuItem");
            this.multipv8toolStripMenuItem.Tag = "8";
            this.multipv8toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv9toolStripMenuItem
            // 
            this.multipv9toolStripMenuItem.Name = "multipv9toolStripMenuItem";
            resources.ApplyResources(this.multipv9toolStripMenuItem, "multipv9toolStripMenuItem");
            this.multipv9toolStripMenuItem.Tag = "9";
            this.multipv9toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // multipv10toolStripMenuItem
            // 
            this.multipv10toolStripMenuItem.Name = "multipv10toolStripMenuItem";
            resources.ApplyResources(this.multipv10toolStripMenuItem, "multipv10toolStripMenuItem");
            this.multipv10toolStripMenuItem.Tag = "10";
            this.multipv10toolStripMenuItem.Click += new System.EventHandler(this.multipv1toolStripMenuItem_Click);
            // 
            // bookToolStripMenuItem
            // 
            this.bookToolStripMenuItem.Name = "bookToolStripMenuItem";
            resources.ApplyResources(this.bookToolStripMenuItem, "bookToolStripMenuItem");
            this.bookToolStripMenuItem.Click += new System.EventHandler(this.bookToolStripMenuItem_Click);
            // 
            // mateToolStripMenuItem
            // 
            this.mateToolStripMenuItem.Name = "mateToolStripMenuItem";
            resources.ApplyResources(this.mateToolStripMenuItem, "mateToolStripMenuItem");
            this.mateToolStripMenuItem.Click += new System.EventHandler(this.mateToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // timerLabel
            // 
            this.timerLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.timerLabel, "timerLabel");
            this.timerLabel.Name = "timerLabel";
            // 
            // engineNamelabel
            // 
            resources.ApplyResources(this.engineNamelabel, "engineNamelabel");
            this.engineNamelabel.BackColor = System.Drawing.SystemColors.Window;
            this.engineNamelabel.Name = "engineNamelabel";
            this.engineNamelabel.Click += new System.EventHandler(this.engineNamelabel_Click);
            // 
            // ConsiderInfoControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.engineNamelabel);
            this.Controls.Add(this.timerLabel);
            this.Controls.Add(this.thinkInfoListView);
            this.Controls.Add(this.threadsLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.npsLabel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.nodesLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.depthLabel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(this.label2);
            this.Name = "ConsiderInfoControl";
            this.Load += new System.EventHandler(this.ConsiderInfoControl_Load);
            this.FontChanged += new System.EventHandler(this.ConsiderInfoControl_FontChanged);
            this.Resize += new System.EventHandler(this.ConsiderInfoControl_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label threadsLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label npsLabel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label nodesLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label depthLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label timeLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListView thinkInfoListView;
        private System.Windows.Forms.ColumnHeader rankColumnHeader;
        private System.Windows.Forms.ColumnHeader evalColumnHeader;
        private System.Windows.Forms.ColumnHeader moveColumnHeader;
        private System.Windows.Forms.ColumnHeader pvColumnHeader;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addCommentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addBranchMenuItem;
        private System.Windows.Forms.ToolStripMenuItem jointBoardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookAddToolStripMenuItem;
        private System.Windows.Forms.Label timerLabel;
        private ToolStripMenuItem makeMoveToolStripMenuItem;
        private Label engineNamelabel;
        private ToolStripMenuItem multipvNumToolStripMenuItem;
        private ToolStripMenuItem multipv1toolStripMenuItem;
        private ToolStripMenuItem multipv2toolStripMenuItem;
        private ToolStripMenuItem multipv3toolStripMenuItem;
        private ToolStripMenuItem multipv4toolStripMenuItem;
        private ToolStripMenuItem multipv5toolStripMenuItem;
        private ToolStripMenuItem multipv6toolStripMenuItem;
        private ToolStripMenuItem multipv7toolStripMenuItem;
        private ToolStripMenuItem multipv8toolStripMenuItem;
        private ToolStripMenuItem multipv9toolStripMenuItem;
        private ToolStripMenuItem multipv10toolStripMenuItem;
        private ToolStripMenuItem bookToolStripMenuItem;
        private ToolStripMenuItem enableToolStripMenuItem;
        private ToolStripMenuItem mateToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
    }
}
