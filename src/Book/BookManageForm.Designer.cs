using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ShogiGUI.Book
{
    partial class BookManageForm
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

        #region Windows Form Designer generated code
        void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookManageForm));
            this.bookListBox = new System.Windows.Forms.ListBox();
            this.addButton = new System.Windows.Forms.Button();
            this.setButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.defaultComboBox = new System.Windows.Forms.ComboBox();
            this.autoLoadCheckBox = new System.Windows.Forms.CheckBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // bookListBox
            // 
            this.bookListBox.FormattingEnabled = true;
            resources.ApplyResources(this.bookListBox, "bookListBox");
            this.bookListBox.Name = "bookListBox";
            this.bookListBox.SelectedIndexChanged += new System.EventHandler(this.BookListBox_SelectedIndexChanged);
            this.bookListBox.DoubleClick += new System.EventHandler(this.SetButton_Click);
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // setButton
            // 
            resources.ApplyResources(this.setButton, "setButton");
            this.setButton.Name = "setButton";
            this.setButton.UseVisualStyleBackColor = true;
            this.setButton.Click += new System.EventHandler(this.SetButton_Click);
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // defaultComboBox
            // 
            this.defaultComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.defaultComboBox.FormattingEnabled = true;
            this.defaultComboBox.Items.AddRange(new object[] {
            resources.GetString("defaultComboBox.Items")});
            resources.ApplyResources(this.defaultComboBox, "defaultComboBox");
            this.defaultComboBox.Name = "defaultComboBox";
            this.defaultComboBox.SelectedIndexChanged += new System.EventHandler(this.DefaultComboBox_SelectedIndexChanged);
            // 
            // autoLoadCheckBox
            // 
            resources.ApplyResources(this.autoLoadCheckBox, "autoLoadCheckBox");
            this.autoLoadCheckBox.Name = "autoLoadCheckBox";
            this.autoLoadCheckBox.UseVisualStyleBackColor = true;
            this.autoLoadCheckBox.CheckedChanged += new System.EventHandler(this.AutoLoadCheckBox_CheckedChanged);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // BookManageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.bookListBox);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.setButton);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.defaultComboBox);
            this.Controls.Add(this.autoLoadCheckBox);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BookManageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.BookManageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private ListBox bookListBox;
        private Button addButton;
        private Button setButton;
        private Button deleteButton;
        private Label label1;
        private ComboBox defaultComboBox;
        private CheckBox autoLoadCheckBox;
        private Button closeButton;
    }
}
