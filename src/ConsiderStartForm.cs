/*
 * A dialog that configures engine analysis and stores it in Settings.ConsiderSettings. On Load it
 * fills the engine list from Settings.EngineList in order. LoadSetup then copies the stored
 * settings into the controls. The Start and Set buttons both call StoreSetup to write the controls
 * back. OnlySetup must be set before the form is shown; when it is true, Start is hidden and Set
 * is relabelled OK. The search limit has four modes (infinite, nodes, depth, time), and only the
 * matching numeric editor is enabled. The candidate-line list holds ten fixed entries, plus an
 * eleventh that shows the engine's maximum when that maximum exceeds 10.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShogiGUI
{
	/// <summary>
	/// 検討開始のダイアログ。
	/// </summary>
	public class ConsiderStartForm : Form
	{
		//------------------------------------------------------------------
		// コンストラクタ

		public ConsiderStartForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Defaults to the full dialog with both Start and Set available.
			OnlySetup = false;
			if (Settings.AppSettings.UseDialogFont) {
				FontUtils.FontChange(this, FontUtils.CreateFont(Settings.AppSettings.DialogFont, this.Font));
			}
		}

		//------------------------------------------------------------------
		// プロパティ

		/// <summary>
		/// セットアップのみか？
		/// </summary>
		public bool OnlySetup { get; set; }

		//------------------------------------------------------------------
		// メソッド

		/// <summary>
		/// 設定値読み込み。
		/// </summary>
		private void LoadSetup()
		{
			// エンジン関連
			engineCombo.SelectedIndex = EngineSelect(engineCombo, Settings.ConsiderSettings);
			branchCheckBox.Checked = Settings.ConsiderSettings.BranchFirst;
			commentCheckBox.Checked = Settings.ConsiderSettings.CommentInsert;

			// The flags are checked in priority order: Infinite, then UseNodes, then UseDepth. The
			// time limit is the fallback when all three are false, so time mode is never stored as
			// its own flag.
			if (Settings.ConsiderSettings.Infinite) {
				infiniteRadioButton.Checked = true;
				nodesNumericUpDown.Enabled = false;
				depthNumericUpDown.Enabled = false;
				timeEdit.Enabled = false;
			} else if (Settings.ConsiderSettings.UseNodes) {
				nodesRadioButton.Checked = true;
				nodesNumericUpDown.Enabled = true;
				depthNumericUpDown.Enabled = false;
				timeEdit.Enabled = false;
			} else if (Settings.ConsiderSettings.UseDepth) {
				depthRadioButton.Checked = true;
				nodesNumericUpDown.Enabled = false;
				depthNumericUpDown.Enabled = true;
				timeEdit.Enabled = false;
			} else {
				limiteRadioButton.Checked = true;
				nodesNumericUpDown.Enabled = false;
				depthNumericUpDown.Enabled = false;
				timeEdit.Enabled = true;
			}
			// Each stored value must lie within its control's Minimum and Maximum, or the
			// assignment throws. The time range is 1 to 99999.
			timeEdit.Value = Settings.ConsiderSettings.Time;
			nodesNumericUpDown.Value = Settings.ConsiderSettings.Nodes;
			depthNumericUpDown.Value = Settings.ConsiderSettings.Depth;
			ownBookCheckBox.Checked = Settings.ConsiderSettings.OwnBook;
			// Setting engineCombo.SelectedIndex above already fired
			// engineCombo_SelectedIndexChanged, which rebuilt the list with its old selection.
			// This call applies the stored value instead. The stored count is 1-based, so MultiPv
			// 3 selects index 2.
			UpdateMultiPV(Settings.ConsiderSettings.MultiPv - 1);
		}

		//------------------------------------------------------------------
		/// <summary>
		/// エンジンの設定に合わせたMultiPVの表示にする
		/// </summary>
		private void UpdateMultiPV(int index)
		{
			// The engine combo items are added in the same order as EngineList, so the selected
			// index addresses the matching engine.
			int maxMpv = Settings.EngineList[engineCombo.SelectedIndex].GetMultiPV();
			// With an engine maximum of 20, the list becomes items 1 to 10 plus "20手". An existing
			// eleventh item is renamed instead of a second one being added. A maximum of 10 or
			// less removes the eleventh item.
			if (maxMpv > 10) {
				if (multipvComboBox.Items.Count > 10) {
					multipvComboBox.Items[multipvComboBox.Items.Count - 1] = maxMpv.ToString() + "手";
				} else {
					multipvComboBox.Items.Add(maxMpv.ToString() + "手");
				}
			} else {
				if (multipvComboBox.Items.Count > 10) {
					multipvComboBox.Items.RemoveAt(multipvComboBox.Items.Count - 1);
				}
			}
			// The index is clamped to the current list. For example, -1 becomes 0, and 10 becomes
			// 9 once the eleventh item has been removed.
			if (index < 0) {
				index = 0;
			} else if (index >= multipvComboBox.Items.Count) {
				index = multipvComboBox.Items.Count - 1;
			}
			multipvComboBox.SelectedIndex = index;
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// 設定値記録。
		/// </summary>
		private void StoreSetup()
		{
			// エンジン関連
			Settings.ConsiderSettings.EngineName = (string)engineCombo.Items[engineCombo.SelectedIndex];
			// Both the name and the index are saved so that EngineSelect can confirm that the
			// index still points to the same engine.
			Settings.ConsiderSettings.EngineNo = engineCombo.SelectedIndex;
			Settings.ConsiderSettings.CommentInsert = commentCheckBox.Checked;
			Settings.ConsiderSettings.BranchFirst = branchCheckBox.Checked;
			Settings.ConsiderSettings.Time = (int)timeEdit.Value;
			Settings.ConsiderSettings.Infinite = infiniteRadioButton.Checked;
			// This reverses the minus one in LoadSetup. The eleventh item, index 10, is saved as
			// 11 and reselected as index 10.
			Settings.ConsiderSettings.MultiPv = multipvComboBox.SelectedIndex + 1;
			Settings.ConsiderSettings.OwnBook = ownBookCheckBox.Checked;
			Settings.ConsiderSettings.Nodes = (long)nodesNumericUpDown.Value;
			Settings.ConsiderSettings.Depth = (int)depthNumericUpDown.Value;
			// Time mode is implied when Infinite, UseNodes and UseDepth are all false.
			Settings.ConsiderSettings.UseNodes = nodesRadioButton.Checked;
			Settings.ConsiderSettings.UseDepth = depthRadioButton.Checked;
		}

		//------------------------------------------------------------------
		/// <summary>
		/// エンジンの選択を行う。
		/// </summary>
		/// <param name="combo"></param>
		/// <param name="analyzeSettings"></param>
		/// <returns></returns>
		private int EngineSelect(ComboBox combo, ConsiderSettings analyzeSettings)
		{
			// The stored index is used only if the name at that index still matches. Otherwise the
			// list is searched by name, and the first engine is the last resort. For example, if
			// the saved engine moved from position 2 to position 4, this returns 4.
			if ((analyzeSettings.EngineNo < combo.Items.Count)
				&& ((string)combo.Items[analyzeSettings.EngineNo] == analyzeSettings.EngineName)) {
				return analyzeSettings.EngineNo;
			} else {
				for (int i = 0; i < combo.Items.Count; i++) {
					if ((string)combo.Items[i] == analyzeSettings.EngineName) {
						return i;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// フォームロード
		/// </summary>
		private void ConsiderStartForm_Load(object sender, EventArgs e)
		{
			// エンジンコンボボックス
			foreach (EngineInfo info in Settings.EngineList) {
				engineCombo.Items.Add(info.Name);
			}
			// OnlySetup is read here, so it has to be set before Show or ShowDialog.
			if (OnlySetup) {
				startButton.Enabled = false;
				startButton.Visible = false;
				setButton.Text = "OK";
			}
			LoadSetup(); // 設定の読み込み
		}

		/// <summary>
		/// 「開始」ボタンがクリックされた
		/// </summary>
		private void startButton_Click(object sender, EventArgs e)
		{
			// The Start button carries DialogResult.OK, so the modal dialog closes with OK after
			// saving without calling Close.
			StoreSetup();
		}

		/// <summary>
		/// 「設定」ボタンがクリックされた。
		/// </summary>
		private void setButton_Click(object sender, EventArgs e)
		{
			// The Set button has no DialogResult of its own, so it closes the form explicitly
			// after saving.
			StoreSetup();
			Close();
		}

		/// <summary>
		/// エンジン設定ボタン
		/// </summary>
		private void engineSetButton_Click(object sender, EventArgs e)
		{
			using (EngineSetupForm dlg = new EngineSetupForm()) {
				// Edits the engine at the selected index. On OK, the combo text is refreshed from
				// EngineList and the candidate-line list is rebuilt, because the engine's maximum
				// may have changed.
				dlg.SetModeEdit(engineCombo.SelectedIndex);
				if (dlg.ShowDialog(this) == DialogResult.OK) {
					engineCombo.Items[engineCombo.SelectedIndex] = Settings.EngineList[engineCombo.SelectedIndex].Name;
					UpdateMultiPV(multipvComboBox.SelectedIndex);
				}
			}
		}

		/// <summary>
		/// All four mode buttons share this handler. Time and infinite are wired to Click, and
		/// nodes and depth to CheckedChanged. Each branch enables only the editor for the checked
		/// mode.
		/// </summary>
		private void InfiniteRadioButton_Click(object sender, EventArgs e)
		{
			if (infiniteRadioButton.Checked) {
				nodesNumericUpDown.Enabled = false;
				depthNumericUpDown.Enabled = false;
				timeEdit.Enabled = false;
			} else if (nodesRadioButton.Checked) {
				nodesNumericUpDown.Enabled = true;
				depthNumericUpDown.Enabled = false;
				timeEdit.Enabled = false;
			} else if (depthRadioButton.Checked) {
				nodesNumericUpDown.Enabled = false;
				depthNumericUpDown.Enabled = true;
				timeEdit.Enabled = false;
			} else {
				nodesNumericUpDown.Enabled = false;
				depthNumericUpDown.Enabled = false;
				timeEdit.Enabled = true;
			}
		}

		/// <summary>
		/// A different engine can report a different maximum, so the candidate-line list is rebuilt
		/// while keeping the current selection, clamped to the new list.
		/// </summary>
		private void engineCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateMultiPV(multipvComboBox.SelectedIndex);
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			// Shows the engine management dialog modally and disposes it when it closes.
			using (Form dlg = new EngineListForm()) {
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// リソースのクリーンアップ
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		private Button startButton;
		private Button setButton;
		private Button cancelButton;
		private ComboBox engineCombo;
		private Button engineSetButton;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private CheckBox commentCheckBox;
		private CheckBox branchCheckBox;
		private Label label1;
		private RadioButton limiteRadioButton;
		private RadioButton infiniteRadioButton;
		private NumericUpDown timeEdit;
		private Label label2;
		private ComboBox multipvComboBox;
		private CheckBox ownBookCheckBox;
		private GroupBox groupBox3;
		private RadioButton depthRadioButton;
		private NumericUpDown nodesNumericUpDown;
		private RadioButton nodesRadioButton;
		private NumericUpDown depthNumericUpDown;
		private Button addButton;

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsiderStartForm));
			startButton = new Button();
			setButton = new Button();
			cancelButton = new Button();
			engineCombo = new ComboBox();
			engineSetButton = new Button();
			groupBox1 = new GroupBox();
			addButton = new Button();
			groupBox2 = new GroupBox();
			label2 = new Label();
			multipvComboBox = new ComboBox();
			ownBookCheckBox = new CheckBox();
			commentCheckBox = new CheckBox();
			branchCheckBox = new CheckBox();
			label1 = new Label();
			limiteRadioButton = new RadioButton();
			infiniteRadioButton = new RadioButton();
			timeEdit = new NumericUpDown();
			groupBox3 = new GroupBox();
			nodesNumericUpDown = new NumericUpDown();
			nodesRadioButton = new RadioButton();
			depthNumericUpDown = new NumericUpDown();
			depthRadioButton = new RadioButton();
			groupBox1.SuspendLayout();
			groupBox2.SuspendLayout();
			((ISupportInitialize)timeEdit).BeginInit();
			groupBox3.SuspendLayout();
			((ISupportInitialize)nodesNumericUpDown).BeginInit();
			((ISupportInitialize)depthNumericUpDown).BeginInit();
			SuspendLayout();
			// 
			// startButton
			// 
			resources.ApplyResources(startButton, "startButton");
			startButton.DialogResult = DialogResult.OK;
			startButton.Name = "startButton";
			startButton.UseVisualStyleBackColor = true;
			startButton.Click += new EventHandler(startButton_Click);
			// 
			// setButton
			// 
			resources.ApplyResources(setButton, "setButton");
			setButton.Name = "setButton";
			setButton.UseVisualStyleBackColor = true;
			setButton.Click += new EventHandler(setButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(cancelButton, "cancelButton");
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Name = "cancelButton";
			cancelButton.UseVisualStyleBackColor = true;
			// 
			// engineCombo
			// 
			engineCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			engineCombo.FormattingEnabled = true;
			resources.ApplyResources(engineCombo, "engineCombo");
			engineCombo.Name = "engineCombo";
			engineCombo.SelectedIndexChanged += new EventHandler(engineCombo_SelectedIndexChanged);
			// 
			// engineSetButton
			// 
			resources.ApplyResources(engineSetButton, "engineSetButton");
			engineSetButton.Name = "engineSetButton";
			engineSetButton.UseVisualStyleBackColor = true;
			engineSetButton.Click += new EventHandler(engineSetButton_Click);
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(addButton);
			groupBox1.Controls.Add(engineCombo);
			groupBox1.Controls.Add(engineSetButton);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			// 
			// addButton
			// 
			resources.ApplyResources(addButton, "addButton");
			addButton.Name = "addButton";
			addButton.UseVisualStyleBackColor = true;
			addButton.Click += new EventHandler(addButton_Click);
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(label2);
			groupBox2.Controls.Add(multipvComboBox);
			groupBox2.Controls.Add(ownBookCheckBox);
			groupBox2.Controls.Add(commentCheckBox);
			groupBox2.Controls.Add(branchCheckBox);
			resources.ApplyResources(groupBox2, "groupBox2");
			groupBox2.Name = "groupBox2";
			groupBox2.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// multipvComboBox
			// 
			multipvComboBox.FormattingEnabled = true;
			multipvComboBox.Items.AddRange(new object[] { resources.GetString("multipvComboBox.Items"), resources.GetString("multipvComboBox.Items1"), resources.GetString("multipvComboBox.Items2"), resources.GetString("multipvComboBox.Items3"), resources.GetString("multipvComboBox.Items4"), resources.GetString("multipvComboBox.Items5"), resources.GetString("multipvComboBox.Items6"), resources.GetString("multipvComboBox.Items7"), resources.GetString("multipvComboBox.Items8"), resources.GetString("multipvComboBox.Items9") });
			resources.ApplyResources(multipvComboBox, "multipvComboBox");
			multipvComboBox.Name = "multipvComboBox";
			// 
			// ownBookCheckBox
			// 
			resources.ApplyResources(ownBookCheckBox, "ownBookCheckBox");
			ownBookCheckBox.Name = "ownBookCheckBox";
			ownBookCheckBox.UseVisualStyleBackColor = true;
			// 
			// commentCheckBox
			// 
			resources.ApplyResources(commentCheckBox, "commentCheckBox");
			commentCheckBox.Name = "commentCheckBox";
			commentCheckBox.UseVisualStyleBackColor = true;
			// 
			// branchCheckBox
			// 
			resources.ApplyResources(branchCheckBox, "branchCheckBox");
			branchCheckBox.Name = "branchCheckBox";
			branchCheckBox.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// limiteRadioButton
			// 
			resources.ApplyResources(limiteRadioButton, "limiteRadioButton");
			limiteRadioButton.Name = "limiteRadioButton";
			limiteRadioButton.TabStop = true;
			limiteRadioButton.UseVisualStyleBackColor = true;
			limiteRadioButton.Click += new EventHandler(InfiniteRadioButton_Click);
			// 
			// infiniteRadioButton
			// 
			resources.ApplyResources(infiniteRadioButton, "infiniteRadioButton");
			infiniteRadioButton.Name = "infiniteRadioButton";
			infiniteRadioButton.TabStop = true;
			infiniteRadioButton.UseVisualStyleBackColor = true;
			infiniteRadioButton.Click += new EventHandler(InfiniteRadioButton_Click);
			// 
			// timeEdit
			// 
			resources.ApplyResources(timeEdit, "timeEdit");
			timeEdit.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
			timeEdit.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			timeEdit.Name = "timeEdit";
			timeEdit.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// groupBox3
			// 
			groupBox3.Controls.Add(nodesNumericUpDown);
			groupBox3.Controls.Add(nodesRadioButton);
			groupBox3.Controls.Add(depthNumericUpDown);
			groupBox3.Controls.Add(depthRadioButton);
			groupBox3.Controls.Add(infiniteRadioButton);
			groupBox3.Controls.Add(timeEdit);
			groupBox3.Controls.Add(limiteRadioButton);
			groupBox3.Controls.Add(label1);
			resources.ApplyResources(groupBox3, "groupBox3");
			groupBox3.Name = "groupBox3";
			groupBox3.TabStop = false;
			// 
			// nodesNumericUpDown
			// 
			resources.ApplyResources(nodesNumericUpDown, "nodesNumericUpDown");
			nodesNumericUpDown.Maximum = new decimal(new int[] { 1215752191, 23, 0, 0 });
			nodesNumericUpDown.Name = "nodesNumericUpDown";
			// 
			// nodesRadioButton
			// 
			resources.ApplyResources(nodesRadioButton, "nodesRadioButton");
			nodesRadioButton.Name = "nodesRadioButton";
			nodesRadioButton.TabStop = true;
			nodesRadioButton.UseVisualStyleBackColor = true;
			nodesRadioButton.CheckedChanged += new EventHandler(InfiniteRadioButton_Click);
			// 
			// depthNumericUpDown
			// 
			resources.ApplyResources(depthNumericUpDown, "depthNumericUpDown");
			depthNumericUpDown.Name = "depthNumericUpDown";
			// 
			// depthRadioButton
			// 
			resources.ApplyResources(depthRadioButton, "depthRadioButton");
			depthRadioButton.Name = "depthRadioButton";
			depthRadioButton.TabStop = true;
			depthRadioButton.UseVisualStyleBackColor = true;
			depthRadioButton.CheckedChanged += new EventHandler(InfiniteRadioButton_Click);
			// 
			// ConsiderStartForm
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = cancelButton;
			Controls.Add(groupBox3);
			Controls.Add(groupBox2);
			Controls.Add(groupBox1);
			Controls.Add(cancelButton);
			Controls.Add(setButton);
			Controls.Add(startButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ConsiderStartForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			Load += new EventHandler(ConsiderStartForm_Load);
			groupBox1.ResumeLayout(false);
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			((ISupportInitialize)timeEdit).EndInit();
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			((ISupportInitialize)nodesNumericUpDown).EndInit();
			((ISupportInitialize)depthNumericUpDown).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
