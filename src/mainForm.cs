/*
 * Hosts an MCI window inside a panel and drives it with MCI command strings sent through
 * SendMessage. The constructor creates that window, copies its active timer period to the form
 * timer, and switches the time format to milliseconds. Dropping a file opens it, reads its length,
 * enables the controls and starts playback. Button and hover handlers then seek back, loop,
 * preview speed, mark and jump, converting between the milliseconds MCI reports and decimal
 * seconds. Each timer tick syncs the pause button with the play mode, enforces the loop end and
 * shows position over length in the status strip.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PodcastPlayer
{
	public class mainForm : Form
	{
		#region スタティックメソッド

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, System.Text.StringBuilder lParam);

		[System.Runtime.InteropServices.DllImport("MSVFW32.dll")]
		private static extern IntPtr MCIWndCreate(IntPtr hwndParent, IntPtr hInstance, uint dwStyle, System.Text.StringBuilder szFile);
		#endregion

		#region フィールド
		private IContainer components;
		private TableLayoutPanel frameTableLayoutPanel;
		private TableLayoutPanel mainTableLayoutPanel;
		private GroupBox repeatGroupBox;
		private TableLayoutPanel repeatTableLayoutPanel;
		private GroupBox speedGroupBox;
		private TableLayoutPanel speedTableLayoutPanel;
		private GroupBox jumpGroupBox;
		private TableLayoutPanel jumpTableLayoutPanel;
		private Panel mciPanel;
		private CheckBox pauseCheckBox;
		private Button settingsButton;
		private Button aboutButton;
		private Button pardonButton;
		private Label loopLabel;
		private NumericUpDown repeatNumericUpDown;
		private NumericUpDown speedNumericUpDown;
		private CheckBox speedCheckBox;
		private Button markButton;
		private DateTimePicker jumpDateTimePicker;
		private Button jumpButton;
		private Timer theTimer;
		private ToolStripStatusLabel theToolStripStatusLabel;
		private StatusStrip theStatusStrip;
		private ToolTip theToolTip;

		/// <summary>
		/// The MCIWNDM message numbers are offsets from WM_USER, the base for window-defined
		/// messages.
		/// </summary>
		private const int WM_USER = 0x400;
		private const int MCIWNDF_NOMENU = 0x0008;
		private const int MCIWNDM_GETACTIVETIMER = (WM_USER + 132);
		private const int MCIWNDM_SENDSTRING = (WM_USER + 101);
		private const int MCIWNDM_RETURNSTRING = (WM_USER + 138);
		private const int MCIWNDM_OPEN = (WM_USER + 153);
		private readonly settingsForm theSettingsForm = new settingsForm();
		private IntPtr hWnd;
		/// <summary>
		/// Length of the open file in seconds; it is the upper bound in seekTo and the total in the
		/// status strip.
		/// </summary>
		private decimal statusLength;
		/// <summary>
		/// True while the pointer is over the pause button, so the timer tick stops overwriting the
		/// button's checked state.
		/// </summary>
		private bool pauseMouse;
		private bool loopLooping;
		/// <summary>
		/// Loop window in seconds, captured when the pointer enters the loop label.
		/// </summary>
		private decimal loopStart, loopEnd;
		/// <summary>
		/// Position saved when the speed preview starts, so leaving the button can seek back to it.
		/// </summary>
		private decimal speedPosition;
		#endregion

		#region フォームデザイナー
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			components = new Container();
			frameTableLayoutPanel = new TableLayoutPanel();
			mainTableLayoutPanel = new TableLayoutPanel();
			mciPanel = new Panel();
			pauseCheckBox = new CheckBox();
			settingsButton = new Button();
			aboutButton = new Button();
			repeatGroupBox = new GroupBox();
			repeatTableLayoutPanel = new TableLayoutPanel();
			pardonButton = new Button();
			loopLabel = new Label();
			repeatNumericUpDown = new NumericUpDown();
			speedGroupBox = new GroupBox();
			speedTableLayoutPanel = new TableLayoutPanel();
			speedNumericUpDown = new NumericUpDown();
			speedCheckBox = new CheckBox();
			jumpGroupBox = new GroupBox();
			jumpTableLayoutPanel = new TableLayoutPanel();
			markButton = new Button();
			jumpDateTimePicker = new DateTimePicker();
			jumpButton = new Button();
			theTimer = new Timer(components);
			theToolStripStatusLabel = new ToolStripStatusLabel();
			theStatusStrip = new StatusStrip();
			theToolTip = new ToolTip(components);
			frameTableLayoutPanel.SuspendLayout();
			mainTableLayoutPanel.SuspendLayout();
			repeatGroupBox.SuspendLayout();
			repeatTableLayoutPanel.SuspendLayout();
			((ISupportInitialize)repeatNumericUpDown).BeginInit();
			speedGroupBox.SuspendLayout();
			speedTableLayoutPanel.SuspendLayout();
			((ISupportInitialize)speedNumericUpDown).BeginInit();
			jumpGroupBox.SuspendLayout();
			jumpTableLayoutPanel.SuspendLayout();
			theStatusStrip.SuspendLayout();
			SuspendLayout();
			// frameTableLayoutPanel
			frameTableLayoutPanel.AutoSize = true;
			frameTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			frameTableLayoutPanel.ColumnCount = 1;
			frameTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			frameTableLayoutPanel.Controls.Add(mainTableLayoutPanel, 0, 0);
			frameTableLayoutPanel.Controls.Add(repeatGroupBox, 0, 1);
			frameTableLayoutPanel.Controls.Add(speedGroupBox, 0, 2);
			frameTableLayoutPanel.Controls.Add(jumpGroupBox, 0, 3);
			frameTableLayoutPanel.Location = new Point(0, 0);
			frameTableLayoutPanel.Margin = new Padding(0);
			frameTableLayoutPanel.Name = "frameTableLayoutPanel";
			frameTableLayoutPanel.RowCount = 4;
			frameTableLayoutPanel.RowStyles.Add(new RowStyle());
			frameTableLayoutPanel.RowStyles.Add(new RowStyle());
			frameTableLayoutPanel.RowStyles.Add(new RowStyle());
			frameTableLayoutPanel.RowStyles.Add(new RowStyle());
			frameTableLayoutPanel.Size = new Size(306, 302);
			frameTableLayoutPanel.TabIndex = 0;
			// mainTableLayoutPanel
			mainTableLayoutPanel.AutoSize = true;
			mainTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			mainTableLayoutPanel.ColumnCount = 3;
			mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			mainTableLayoutPanel.Controls.Add(mciPanel, 0, 0);
			mainTableLayoutPanel.Controls.Add(pauseCheckBox, 0, 1);
			mainTableLayoutPanel.Controls.Add(settingsButton, 1, 1);
			mainTableLayoutPanel.Controls.Add(aboutButton, 2, 1);
			mainTableLayoutPanel.Location = new Point(0, 0);
			mainTableLayoutPanel.Margin = new Padding(0);
			mainTableLayoutPanel.Name = "mainTableLayoutPanel";
			mainTableLayoutPanel.RowCount = 2;
			mainTableLayoutPanel.RowStyles.Add(new RowStyle());
			mainTableLayoutPanel.RowStyles.Add(new RowStyle());
			mainTableLayoutPanel.Size = new Size(306, 74);
			mainTableLayoutPanel.TabIndex = 0;
			mainTableLayoutPanel.SetColumnSpan(mciPanel, 3);
			// mciPanel
			mciPanel.Location = new Point(3, 3);
			mciPanel.Name = "mciPanel";
			mciPanel.Size = new Size(300, 28);
			mciPanel.TabIndex = 0;
			// pauseCheckBox
			pauseCheckBox.Appearance = Appearance.Button;
			pauseCheckBox.Enabled = false;
			pauseCheckBox.Location = new Point(3, 37);
			pauseCheckBox.Name = "pauseCheckBox";
			pauseCheckBox.Size = new Size(69, 34);
			pauseCheckBox.TabIndex = 1;
			pauseCheckBox.Text = "Pause";
			pauseCheckBox.TextAlign = ContentAlignment.MiddleCenter;
			pauseCheckBox.UseVisualStyleBackColor = true;
			pauseCheckBox.MouseLeave += new EventHandler(pauseCheckBox_MouseLeave);
			pauseCheckBox.MouseEnter += new EventHandler(pauseCheckBox_MouseEnter);
			// settingsButton
			settingsButton.Location = new Point(78, 37);
			settingsButton.Name = "settingsButton";
			settingsButton.Size = new Size(69, 34);
			settingsButton.TabIndex = 2;
			settingsButton.Text = "Settings";
			settingsButton.UseVisualStyleBackColor = true;
			settingsButton.Click += new EventHandler(settingsButton_Click);
			// aboutButton
			aboutButton.Location = new Point(153, 37);
			aboutButton.Name = "aboutButton";
			aboutButton.Size = new Size(69, 34);
			aboutButton.TabIndex = 3;
			aboutButton.Text = "About";
			aboutButton.UseVisualStyleBackColor = true;
			aboutButton.Click += new EventHandler(aboutButton_Click);
			// repeatGroupBox
			repeatGroupBox.AutoSize = true;
			repeatGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			repeatGroupBox.Controls.Add(repeatTableLayoutPanel);
			repeatGroupBox.DataBindings.Add(new Binding("Visible", Properties.Settings.Default, "RepeatVisible", true, DataSourceUpdateMode.OnPropertyChanged));
			repeatGroupBox.Location = new Point(3, 77);
			repeatGroupBox.Name = "repeatGroupBox";
			repeatGroupBox.Size = new Size(231, 70);
			repeatGroupBox.TabIndex = 0;
			repeatGroupBox.TabStop = false;
			repeatGroupBox.Text = "Repeat";
			repeatGroupBox.Visible = Properties.Settings.Default.RepeatVisible;
			// repeatTableLayoutPanel
			repeatTableLayoutPanel.AutoSize = true;
			repeatTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			repeatTableLayoutPanel.ColumnCount = 3;
			repeatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			repeatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			repeatTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			repeatTableLayoutPanel.Controls.Add(pardonButton, 0, 0);
			repeatTableLayoutPanel.Controls.Add(loopLabel, 1, 0);
			repeatTableLayoutPanel.Controls.Add(repeatNumericUpDown, 2, 0);
			repeatTableLayoutPanel.Location = new Point(3, 15);
			repeatTableLayoutPanel.Margin = new Padding(0);
			repeatTableLayoutPanel.Name = "repeatTableLayoutPanel";
			repeatTableLayoutPanel.RowCount = 1;
			repeatTableLayoutPanel.RowStyles.Add(new RowStyle());
			repeatTableLayoutPanel.Size = new Size(225, 40);
			repeatTableLayoutPanel.TabIndex = 0;
			// pardonButton
			pardonButton.Enabled = false;
			pardonButton.Location = new Point(3, 3);
			pardonButton.Name = "pardonButton";
			pardonButton.Size = new Size(69, 34);
			pardonButton.TabIndex = 4;
			pardonButton.Text = "Pardon";
			pardonButton.UseVisualStyleBackColor = true;
			pardonButton.Click += new EventHandler(pardonButton_Click);
			// loopLabel
			loopLabel.BorderStyle = BorderStyle.Fixed3D;
			loopLabel.Enabled = false;
			loopLabel.Location = new Point(78, 3);
			loopLabel.Margin = new Padding(3);
			loopLabel.Name = "loopLabel";
			loopLabel.Size = new Size(69, 34);
			loopLabel.TabIndex = 5;
			loopLabel.Text = "Loop";
			loopLabel.TextAlign = ContentAlignment.MiddleCenter;
			loopLabel.MouseLeave += new EventHandler(loopLabel_MouseLeave);
			loopLabel.MouseEnter += new EventHandler(loopLabel_MouseEnter);
			// repeatNumericUpDown
			repeatNumericUpDown.DataBindings.Add(new Binding("Value", Properties.Settings.Default, "RepeatSeconds", true, DataSourceUpdateMode.OnPropertyChanged));
			repeatNumericUpDown.Location = new Point(153, 3);
			repeatNumericUpDown.Maximum = 60M;
			repeatNumericUpDown.Minimum = 1M;
			repeatNumericUpDown.Name = "repeatNumericUpDown";
			repeatNumericUpDown.Size = new Size(69, 19);
			repeatNumericUpDown.TabIndex = 6;
			repeatNumericUpDown.Value = Properties.Settings.Default.RepeatSeconds;
			repeatNumericUpDown.Validated += new EventHandler(repeatNumericUpDown_Validated);
			// speedGroupBox
			speedGroupBox.AutoSize = true;
			speedGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			speedGroupBox.Controls.Add(speedTableLayoutPanel);
			speedGroupBox.DataBindings.Add(new Binding("Visible", Properties.Settings.Default, "SpeedVisible", true, DataSourceUpdateMode.OnPropertyChanged));
			speedGroupBox.Location = new Point(3, 153);
			speedGroupBox.Name = "speedGroupBox";
			speedGroupBox.Size = new Size(156, 70);
			speedGroupBox.TabIndex = 0;
			speedGroupBox.TabStop = false;
			speedGroupBox.Text = "Speed";
			speedGroupBox.Visible = Properties.Settings.Default.SpeedVisible;
			// speedTableLayoutPanel
			speedTableLayoutPanel.AutoSize = true;
			speedTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			speedTableLayoutPanel.ColumnCount = 2;
			speedTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			speedTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			speedTableLayoutPanel.Controls.Add(speedNumericUpDown, 0, 0);
			speedTableLayoutPanel.Controls.Add(speedCheckBox, 1, 0);
			speedTableLayoutPanel.Location = new Point(3, 15);
			speedTableLayoutPanel.Margin = new Padding(0);
			speedTableLayoutPanel.Name = "speedTableLayoutPanel";
			speedTableLayoutPanel.RowCount = 1;
			speedTableLayoutPanel.RowStyles.Add(new RowStyle());
			speedTableLayoutPanel.Size = new Size(150, 40);
			speedTableLayoutPanel.TabIndex = 0;
			// speedNumericUpDown
			speedNumericUpDown.DataBindings.Add(new Binding("Value", Properties.Settings.Default, "Speed", true, DataSourceUpdateMode.OnPropertyChanged));
			speedNumericUpDown.DecimalPlaces = 1;
			speedNumericUpDown.Increment = 0.1M;
			speedNumericUpDown.Location = new Point(3, 3);
			speedNumericUpDown.Maximum = 2.1M;
			speedNumericUpDown.Minimum = 0.1M;
			speedNumericUpDown.Name = "speedNumericUpDown";
			speedNumericUpDown.Size = new Size(69, 19);
			speedNumericUpDown.TabIndex = 7;
			speedNumericUpDown.Value = Properties.Settings.Default.Speed;
			speedNumericUpDown.ValueChanged += new EventHandler(speedNumericUpDown_ValueChanged);
			speedNumericUpDown.Validated += new EventHandler(speedNumericUpDown_Validated);
			// speedCheckBox
			speedCheckBox.Appearance = Appearance.Button;
			speedCheckBox.Enabled = false;
			speedCheckBox.Location = new Point(78, 3);
			speedCheckBox.Name = "speedCheckBox";
			speedCheckBox.Size = new Size(69, 34);
			speedCheckBox.TabIndex = 8;
			speedCheckBox.Text = "Speed";
			speedCheckBox.TextAlign = ContentAlignment.MiddleCenter;
			speedCheckBox.UseVisualStyleBackColor = true;
			speedCheckBox.MouseLeave += new EventHandler(speedCheckBox_MouseLeave);
			speedCheckBox.MouseEnter += new EventHandler(speedCheckBox_MouseEnter);
			speedCheckBox.CheckedChanged += new EventHandler(speedCheckBox_CheckedChanged);
			// jumpGroupBox
			jumpGroupBox.AutoSize = true;
			jumpGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			jumpGroupBox.Controls.Add(jumpTableLayoutPanel);
			jumpGroupBox.DataBindings.Add(new Binding("Visible", Properties.Settings.Default, "JumpVisible", true, DataSourceUpdateMode.OnPropertyChanged));
			jumpGroupBox.Location = new Point(3, 229);
			jumpGroupBox.Name = "jumpGroupBox";
			jumpGroupBox.Size = new Size(231, 70);
			jumpGroupBox.TabIndex = 0;
			jumpGroupBox.TabStop = false;
			jumpGroupBox.Text = "Jump";
			jumpGroupBox.Visible = Properties.Settings.Default.JumpVisible;
			// jumpTableLayoutPanel
			jumpTableLayoutPanel.AutoSize = true;
			jumpTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			jumpTableLayoutPanel.ColumnCount = 3;
			jumpTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			jumpTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			jumpTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			jumpTableLayoutPanel.Controls.Add(markButton, 0, 0);
			jumpTableLayoutPanel.Controls.Add(jumpDateTimePicker, 1, 0);
			jumpTableLayoutPanel.Controls.Add(jumpButton, 2, 0);
			jumpTableLayoutPanel.Location = new Point(3, 15);
			jumpTableLayoutPanel.Margin = new Padding(0);
			jumpTableLayoutPanel.Name = "jumpTableLayoutPanel";
			jumpTableLayoutPanel.RowCount = 1;
			jumpTableLayoutPanel.RowStyles.Add(new RowStyle());
			jumpTableLayoutPanel.Size = new Size(225, 40);
			jumpTableLayoutPanel.TabIndex = 0;
			// markButton
			markButton.Enabled = false;
			markButton.Location = new Point(3, 3);
			markButton.Name = "markButton";
			markButton.Size = new Size(69, 34);
			markButton.TabIndex = 9;
			markButton.Text = "Mark";
			markButton.UseVisualStyleBackColor = true;
			markButton.Click += new EventHandler(markButton_Click);
			// jumpDateTimePicker
			jumpDateTimePicker.Enabled = false;
			jumpDateTimePicker.Format = DateTimePickerFormat.Time;
			jumpDateTimePicker.Location = new Point(78, 3);
			jumpDateTimePicker.Name = "jumpDateTimePicker";
			jumpDateTimePicker.ShowUpDown = true;
			jumpDateTimePicker.Size = new Size(69, 19);
			jumpDateTimePicker.TabIndex = 10;
			// jumpButton
			jumpButton.Enabled = false;
			jumpButton.Location = new Point(153, 3);
			jumpButton.Name = "jumpButton";
			jumpButton.Size = new Size(69, 34);
			jumpButton.TabIndex = 11;
			jumpButton.Text = "Jump";
			jumpButton.UseVisualStyleBackColor = true;
			jumpButton.Click += new EventHandler(jumpButton_Click);
			// theTimer
			theTimer.Tick += new EventHandler(theTimer_Tick);
			// theToolStripStatusLabel
			theToolStripStatusLabel.Name = "theToolStripStatusLabel";
			theToolStripStatusLabel.Size = new Size(0, 17);
			// theStatusStrip
			theStatusStrip.AutoSize = false;
			theStatusStrip.Items.AddRange(new ToolStripItem[] { theToolStripStatusLabel });
			theStatusStrip.Location = new Point(0, 251);
			theStatusStrip.Name = "theStatusStrip";
			theStatusStrip.Size = new Size(292, 22);
			theStatusStrip.SizingGrip = false;
			theStatusStrip.TabIndex = 1;
			// mainForm
			AllowDrop = true;
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ClientSize = new Size(292, 273);
			Controls.Add(frameTableLayoutPanel);
			Controls.Add(theStatusStrip);
			DataBindings.Add(new Binding("TopMost", Properties.Settings.Default, "Top", true, DataSourceUpdateMode.OnPropertyChanged));
			MaximizeBox = false;
			Name = "mainForm";
			ShowIcon = false;
			Text = "PodcastPlayer";
			TopMost = Properties.Settings.Default.Top;
			Activated += new EventHandler(mainForm_Activated);
			Deactivate += new EventHandler(mainForm_Deactivate);
			DragEnter += new DragEventHandler(mainForm_DragEnter);
			DragDrop += new DragEventHandler(mainForm_DragDrop);
			FormClosing += new FormClosingEventHandler(mainForm_FormClosing);
			frameTableLayoutPanel.ResumeLayout(false);
			frameTableLayoutPanel.PerformLayout();
			mainTableLayoutPanel.ResumeLayout(false);
			repeatGroupBox.ResumeLayout(false);
			repeatGroupBox.PerformLayout();
			repeatTableLayoutPanel.ResumeLayout(false);
			((ISupportInitialize)repeatNumericUpDown).EndInit();
			speedGroupBox.ResumeLayout(false);
			speedGroupBox.PerformLayout();
			speedTableLayoutPanel.ResumeLayout(false);
			((ISupportInitialize)speedNumericUpDown).EndInit();
			jumpGroupBox.ResumeLayout(false);
			jumpGroupBox.PerformLayout();
			jumpTableLayoutPanel.ResumeLayout(false);
			theStatusStrip.ResumeLayout(false);
			theStatusStrip.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		public mainForm()
		{
			// フォームの初期化
			InitializeComponent();
			// A bottom margin equal to the status strip height makes the auto-sized form leave
			// room below the panels for the strip.
			frameTableLayoutPanel.Margin = new Padding(0, 0, 0, theStatusStrip.Height);
			// MinDate stands for zero seconds in seconds2DateTime and dateTime2Seconds.
			jumpDateTimePicker.Value = jumpDateTimePicker.MinDate;

			// MCI ウィンドウの作成
			hWnd = MCIWndCreate(mciPanel.Handle, IntPtr.Zero, MCIWNDF_NOMENU, new System.Text.StringBuilder());
			theTimer.Interval = (int)SendMessage(hWnd, MCIWNDM_GETACTIVETIMER, IntPtr.Zero, IntPtr.Zero);
			// Must precede any status query, because every later reply is divided by 1000 and
			// every seek or speed value is multiplied by 1000.
			mciSend("set time format milliseconds");
		}
		/// <summary>
		/// A zero reply means success, but the outcome is not passed back to the caller.
		/// </summary>
		void mciSend(string Command)
		{
			// MCI 命令送信
			if (SendMessage(hWnd, MCIWNDM_SENDSTRING, IntPtr.Zero, new System.Text.StringBuilder(Command)) == IntPtr.Zero)
			{
				// エラーなし
			}
			else
			{
				// エラー発生
			}
		}
		/// <summary>
		/// Reads the reply only if the command itself succeeded, and returns null if either step
		/// fails; wParam carries the buffer length of 1000.
		/// </summary>
		string mciSendReturn(string Command)
		{
			// MCI 命令送信 (戻り値取得)
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (SendMessage(hWnd, MCIWNDM_SENDSTRING, IntPtr.Zero, new System.Text.StringBuilder(Command)) == IntPtr.Zero)
			{
				// コマンド送信
				if (SendMessage(hWnd, MCIWNDM_RETURNSTRING, (IntPtr)1000, sb) == IntPtr.Zero)
				{
					// エラーなし (戻り値を返す)
					return sb.ToString();
				}
				else
				{
					// エラー発生 (戻り値取得エラー)
					return null;
				}
			}
			else
			{
				// エラー発生 (操作エラー)
				return null;
			}
		}
		/// <summary>
		/// Names ending in .mp3 (case-insensitive) get a mpegvideo! prefix, which picks the MCI
		/// device type. For example, "talk.MP3" becomes "mpegvideo!talk.MP3". The controls are
		/// enabled only on success. A length reply of "1800000" gives 1800 s, so the picker's
		/// MaxDate becomes MinimumDateTime plus 00:30:00.
		/// </summary>
		void openFile(string FileName)
		{
			// MP3 ファイルを開く
			if (SendMessage(hWnd, MCIWNDM_OPEN, IntPtr.Zero, new System.Text.StringBuilder(FileName.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase) ? "mpegvideo!" + FileName : FileName)) == IntPtr.Zero)
			{
				statusLength = decimal.Parse(mciSendReturn("status length").Trim()) / 1000;
				Text = new System.IO.FileInfo(FileName).Name;
				pauseCheckBox.Enabled = true;
				pardonButton.Enabled = true;
				loopLabel.Enabled = true;
				speedCheckBox.Enabled = true;
				markButton.Enabled = true;
				jumpDateTimePicker.Enabled = true;
				jumpDateTimePicker.MinDate = DateTimePicker.MinimumDateTime;
				jumpDateTimePicker.MaxDate = DateTimePicker.MinimumDateTime.AddSeconds((double)statusLength);
				jumpDateTimePicker.Value = jumpDateTimePicker.MinDate;
				jumpButton.Enabled = true;
				theTimer.Enabled = true;
				mciSend("play");
			}
		}
		decimal statusPosition()
		{
			// 再生位置を取得する
			return decimal.Parse(mciSendReturn("status position").Trim()) / 1000;
		}
		/// <summary>
		/// Clamps the target to the range 0 to statusLength, then sends play, so a seek always
		/// resumes playback. For example, 12.3456 truncates to "seek to 12345", and -3 becomes 0.
		/// </summary>
		void seekTo(decimal Seconds)
		{
			// 再生位置を設定する
			if (Seconds < 0)
			{
				Seconds = 0;
			}
			if (statusLength < Seconds)
			{
				Seconds = statusLength;
			}
			mciSend("seek to " + ((long)(Seconds * 1000)).ToString());
			mciSend("play");
		}
		/// <summary>
		/// Speeds outside the range 0.3 up to (but not including) 2.268 return without change. For
		/// example, 1.5 sends "set speed 1500", while picker values of 0.1 and 0.2 do nothing.
		/// </summary>
		void setSpeed(decimal Speed)
		{
			// 再生速度を設定する
			if (Speed < 0.3M || 2.268M <= Speed)
			{
				return;
			}
			mciSend("set speed " + ((long)(Speed * 1000)).ToString());
		}
		/// <summary>
		/// Only hour, minute and second are used, so jumps land on whole seconds.
		/// </summary>
		decimal dateTime2Seconds(DateTime Hms)
		{
			// 変換
			return (decimal)new TimeSpan(Hms.Hour, Hms.Minute, Hms.Second).TotalSeconds;
		}
		/// <summary>
		/// Adds the seconds as ticks to the picker's MinDate. For example, 75.5 gives a time of
		/// 00:01:15.5, shown with HH:mm:ss as 00:01:15.
		/// </summary>
		DateTime seconds2DateTime(decimal Seconds)
		{
			// 変換
			return new DateTime((long)(Seconds * TimeSpan.TicksPerSecond) + jumpDateTimePicker.MinDate.Ticks);
		}
		void mainForm_DragEnter(object sender, DragEventArgs e)
		{
			// ドラッグしてきたとき
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Link;
				return;
			}
			e.Effect = DragDropEffects.None;
		}
		void mainForm_DragDrop(object sender, DragEventArgs e)
		{
			// ドロップしたとき
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Only the first dropped file is opened.
				openFile(((string[])e.Data.GetData(DataFormats.FileDrop))[0]);
			}
		}
		void mainForm_Activated(object sender, EventArgs e)
		{
			// 最前面を固定してフォームがアクティブのとき
			Opacity = 1;
		}
		void mainForm_Deactivate(object sender, EventArgs e)
		{
			// 最前面を固定してフォームが非アクティブのとき
			if (TopMost)
			{
				// Translucency applies only while the form is topmost.
				Opacity = 0.8;
			}
		}
		void mainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// フォームを閉じるとき
			mciSend("stop");
			mciSend("close");
			// Persists the settings bound to the controls, such as speed, repeat seconds and
			// visibility.
			Properties.Settings.Default.Save();
		}
		/// <summary>
		/// Hovering pauses only temporarily: if pause is not latched, entering pauses and leaving
		/// plays again.
		/// </summary>
		void pauseCheckBox_MouseEnter(object sender, EventArgs e)
		{
			// 一時停止のボタンにマウスポインターが入ったとき
			if (!pauseCheckBox.Checked)
			{
				mciSend("pause");
			}
			pauseMouse = true;
		}
		void pauseCheckBox_MouseLeave(object sender, EventArgs e)
		{
			// 一時停止のボタンからマウスポインターが出たとき
			if (!pauseCheckBox.Checked)
			{
				mciSend("play");
			}
			pauseMouse = false;
		}
		void settingsButton_Click(object sender, EventArgs e)
		{
			// 設定のボタンをクリックしたとき
			if (!theSettingsForm.Visible)
			{
				// The single settings form is owned by this form, and a click while it is shown
				// does nothing.
				theSettingsForm.Show(this);
			}
		}
		void aboutButton_Click(object sender, EventArgs e)
		{
			// 情報のボタンをクリックしたとき
			MessageBox.Show(aboutProduct() + " version " + aboutVersion() + "\n" + aboutCopyright(), aboutTitle());
		}
		String aboutTitle()
		{
			// アプリケーションのタイトルを取得する
			object[] a = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
			if (0 < a.Length)
			{
				return ((System.Reflection.AssemblyTitleAttribute)a[0]).Title;
			}
			// Returns an empty string when the assembly lacks the attribute.
			return string.Empty;
		}
		String aboutProduct()
		{
			// アプリケーションの製品名を取得する
			object[] a = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
			if (0 < a.Length)
			{
				return ((System.Reflection.AssemblyProductAttribute)a[0]).Product;
			}
			return string.Empty;
		}
		string aboutVersion()
		{
			// アプリケーションのバージョン情報を取得する
			return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
		string aboutCopyright()
		{
			// アプリケーションの著作権情報を取得する
			object[] a = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
			if (0 < a.Length)
			{
				return ((System.Reflection.AssemblyCopyrightAttribute)a[0]).Copyright;
			}
			return string.Empty;
		}
		/// <summary>
		/// At 100 s with a repeat of 5, this seeks to 95; seekTo clamps the result at 0.
		/// </summary>
		void pardonButton_Click(object sender, EventArgs e)
		{
			// 聞き返すボタンをクリックしたとき
			seekTo(statusPosition() - repeatNumericUpDown.Value);
		}
		void loopLabel_MouseEnter(object sender, EventArgs e)
		{
			// ループのラベルにマウスポインターが入ったとき
			loopLooping = true;
			// At position 60 with a repeat of 10, the tick keeps returning to 50 each time
			// playback passes 60 while the pointer stays here.
			loopEnd = statusPosition();
			loopStart = loopEnd - repeatNumericUpDown.Value;
			loopLabel.BorderStyle = BorderStyle.FixedSingle;
		}
		void loopLabel_MouseLeave(object sender, EventArgs e)
		{
			// ループのラベルからマウスポインターが出たとき
			loopLooping = false;
			loopLabel.BorderStyle = BorderStyle.Fixed3D;
		}
		void repeatNumericUpDown_Validated(object sender, EventArgs e)
		{
			// 秒のチェック処理
			Properties.Settings.Default.Save();
		}
		void speedNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			// 速度の変更したとき
			if (speedCheckBox.Checked)
			{
				setSpeed(speedNumericUpDown.Value);
			}
		}
		void speedNumericUpDown_Validated(object sender, EventArgs e)
		{
			// 速度のチェック処理
			Properties.Settings.Default.Save();
		}
		void speedCheckBox_MouseEnter(object sender, EventArgs e)
		{
			// 検証のボタンにマウスポインターが入ったとき
			if (!speedCheckBox.Checked)
			{
				// Preview: remember the position and apply the chosen speed; pause is re-sent so a
				// latched pause stays in effect.
				speedPosition = statusPosition();
				setSpeed(speedNumericUpDown.Value);
				if (pauseCheckBox.Checked)
				{
					mciSend("pause");
				}
			}
		}
		void speedCheckBox_MouseLeave(object sender, EventArgs e)
		{
			// 検証のボタンからマウスポインターが出たとき
			if (!speedCheckBox.Checked)
			{
				// Returns to where the preview began and restores normal speed 1, which sends "set
				// speed 1000".
				seekTo(speedPosition);
				setSpeed(1);
				if (pauseCheckBox.Checked)
				{
					mciSend("pause");
				}
			}
		}
		void speedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// 検証のボタンが押されたとき
			if (!speedCheckBox.Checked)
			{
				// On unlatching, the current position becomes the point the next MouseLeave seeks
				// back to, because the pointer is still over the button.
				speedPosition = statusPosition();
				if (pauseCheckBox.Checked)
				{
					mciSend("pause");
				}
			}
		}
		void markButton_Click(object sender, EventArgs e)
		{
			// 印のボタンをクリックしたとき
			jumpDateTimePicker.Value = seconds2DateTime(statusPosition());
		}
		void jumpButton_Click(object sender, EventArgs e)
		{
			// ジャンプのボタンをクリックしたとき
			seekTo(dateTime2Seconds(jumpDateTimePicker.Value));
		}
		void theTimer_Tick(object sender, EventArgs e)
		{
			// Skipped while hovering the pause button, so the temporary pause does not latch the
			// checkbox.
			if (!pauseMouse)
			{
				// 一時停止中か判定
				if (string.Compare(mciSendReturn("status mode"), "playing") == 0)
				{
					pauseCheckBox.Checked = false;
				}
				else
				{
					pauseCheckBox.Checked = true;
				}
			}
			if (loopLooping && loopEnd < statusPosition())
			{
				// 経過時間がループの終了位置を経過したら
				seekTo(loopStart);
			}
			// Position and length are rendered through seconds2DateTime as HH:mm:ss, for example
			// "00:01:15 / 00:30:00".
			theToolStripStatusLabel.Text = seconds2DateTime(statusPosition()).ToString("HH:mm:ss") + " / " + seconds2DateTime(statusLength).ToString("HH:mm:ss");
		}
	}
}
