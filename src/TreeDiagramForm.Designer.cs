using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI
{
    partial class TreeDiagramForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeDiagramForm));
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.moveTopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.delMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.highlightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.joinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeDiagramControl1 = new ShogiGUI.TreeDiagramControl();
            this.styleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveTopMenuItem,
            this.moveUpMenuItem,
            this.mergeMenuItem,
            this.toolStripMenuItem1,
            this.delMenuItem,
            this.toolStripMenuItem2,
            this.highlightMenuItem,
            this.joinToolStripMenuItem,
            this.styleMenuItem});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenu_Closing);
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // moveTopMenuItem
            // 
            this.moveTopMenuItem.Name = "moveTopMenuItem";
            resources.ApplyResources(this.moveTopMenuItem, "moveTopMenuItem");
            this.moveTopMenuItem.Click += new System.EventHandler(this.moveTopMenuItem_Click);
            // 
            // moveUpMenuItem
            // 
            this.moveUpMenuItem.Name = "moveUpMenuItem";
            resources.ApplyResources(this.moveUpMenuItem, "moveUpMenuItem");
            this.moveUpMenuItem.Click += new System.EventHandler(this.moveUpMenuItem_Click);
            // 
            // mergeMenuItem
            // 
            this.mergeMenuItem.Name = "mergeMenuItem";
            resources.ApplyResources(this.mergeMenuItem, "mergeMenuItem");
            this.mergeMenuItem.Click += new System.EventHandler(this.mergeMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // delMenuItem
            // 
            this.delMenuItem.Name = "delMenuItem";
            resources.ApplyResources(this.delMenuItem, "delMenuItem");
            this.delMenuItem.Click += new System.EventHandler(this.delMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // highlightMenuItem
            // 
            this.highlightMenuItem.Name = "highlightMenuItem";
            resources.ApplyResources(this.highlightMenuItem, "highlightMenuItem");
            this.highlightMenuItem.Click += new System.EventHandler(this.highlightMenuItem_Click);
            // 
            // joinToolStripMenuItem
            // 
            this.joinToolStripMenuItem.Name = "joinToolStripMenuItem";
            resources.ApplyResources(this.joinToolStripMenuItem, "joinToolStripMenuItem");
            this.joinToolStripMenuItem.Click += new System.EventHandler(this.joinToolStripMenuItem_Click);
            // 
            // treeDiagramControl1
            // 
            this.treeDiagramControl1.BackColor = System.Drawing.Color.Gainsboro;
            this.treeDiagramControl1.ContextMenuStrip = this.contextMenu;
            this.treeDiagramControl1.DispJoin = false;
            this.treeDiagramControl1.DispStyle = ShogiGUI.TreeDiagramControl.DisplayStyle.Old;
            resources.ApplyResources(this.treeDiagramControl1, "treeDiagramControl1");
            this.treeDiagramControl1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.treeDiagramControl1.HighLight = false;
            this.treeDiagramControl1.MoveStyle = ShogiLib.MoveStyle.Kif;
            this.treeDiagramControl1.Name = "treeDiagramControl1";
            this.treeDiagramControl1.Click += new System.EventHandler(this.treeDiagramControl1_Click);
            this.treeDiagramControl1.DoubleClick += new System.EventHandler(this.treeDiagramControl1_DoubleClick);
            this.treeDiagramControl1.MouseEnter += new System.EventHandler(this.treeDiagramControl1_MouseEnter);
            // 
            // styleMenuItem
            // 
            this.styleMenuItem.Name = "styleMenuItem";
            resources.ApplyResources(this.styleMenuItem, "styleMenuItem");
            this.styleMenuItem.Click += new System.EventHandler(this.StyleMenuItem_Click);
            // 
            // TreeDiagramForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeDiagramControl1);
            this.HideOnClose = true;
            this.Name = "TreeDiagramForm";
            this.DockStateChanged += new System.EventHandler(this.TreeDiagramForm_DockStateChanged);
            this.Load += new System.EventHandler(this.TreeDiagramForm_Load);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
