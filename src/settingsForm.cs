/*
 * Shows a small settings dialog with four toggle buttons, each bound to a user setting, plus Ok
 * and Cancel. The bindings write each toggle straight into the shared settings object. Ok then
 * persists those values with Save, and Cancel undoes them with Reload. Both only hide the form, so
 * the same instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PodcastPlayer
{
    public class settingsForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel theTableLayoutPanel;
        private System.Windows.Forms.CheckBox repeatCheckBox;
        private System.Windows.Forms.CheckBox speedCheckBox;
        private System.Windows.Forms.CheckBox jumpCheckBox;
        private System.Windows.Forms.CheckBox topCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public settingsForm()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Save();
            this.Hide();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Reload();
            this.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Each toggle's binding uses OnPropertyChanged, so a click updates the setting at once
        /// rather than when the control is validated.
        /// </summary>
        private void InitializeComponent()
        {
            theTableLayoutPanel = new TableLayoutPanel();
            repeatCheckBox = new CheckBox();
            speedCheckBox = new CheckBox();
            jumpCheckBox = new CheckBox();
            topCheckBox = new CheckBox();
            okButton = new Button();
            cancelButton = new Button();
            theTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // theTableLayoutPanel
            // 
            theTableLayoutPanel.AutoSize = true;
            theTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            theTableLayoutPanel.ColumnCount = 2;
            theTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            theTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            theTableLayoutPanel.Controls.Add(this.repeatCheckBox, 0, 0);
            theTableLayoutPanel.Controls.Add(this.speedCheckBox, 0, 1);
            theTableLayoutPanel.Controls.Add(this.jumpCheckBox, 0, 2);
            theTableLayoutPanel.Controls.Add(this.topCheckBox, 0, 3);
            theTableLayoutPanel.Controls.Add(this.okButton, 0, 4);
            theTableLayoutPanel.Controls.Add(this.cancelButton, 1, 4);
            theTableLayoutPanel.Location = new Point(0, 0);
            theTableLayoutPanel.Margin = new Padding(0);
            theTableLayoutPanel.Name = "theTableLayoutPanel";
            theTableLayoutPanel.RowCount = 5;
            theTableLayoutPanel.RowStyles.Add(new RowStyle());
            theTableLayoutPanel.RowStyles.Add(new RowStyle());
            theTableLayoutPanel.RowStyles.Add(new RowStyle());
            theTableLayoutPanel.RowStyles.Add(new RowStyle());
            theTableLayoutPanel.RowStyles.Add(new RowStyle());
            theTableLayoutPanel.Size = new Size(150, 200);
            theTableLayoutPanel.TabIndex = 0;
            // 
            // repeatCheckBox
            // 
            repeatCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            repeatCheckBox.Checked = global::PodcastPlayer.Properties.Settings.Default.RepeatVisible;
            repeatCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            repeatCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PodcastPlayer.Properties.Settings.Default, "RepeatVisible", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            repeatCheckBox.Location = new System.Drawing.Point(3, 3);
            repeatCheckBox.Name = "repeatCheckBox";
            repeatCheckBox.Size = new System.Drawing.Size(69, 34);
            repeatCheckBox.TabIndex = 1;
            repeatCheckBox.Text = "Repeat";
            repeatCheckBox.TextAlign = ContentAlignment.MiddleCenter;
            repeatCheckBox.UseVisualStyleBackColor = true;
            // 
            // speedCheckBox
            // 
            speedCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            speedCheckBox.Checked = global::PodcastPlayer.Properties.Settings.Default.SpeedVisible;
            speedCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            speedCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PodcastPlayer.Properties.Settings.Default, "SpeedVisible", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            speedCheckBox.Location = new System.Drawing.Point(3, 43);
            speedCheckBox.Name = "speedCheckBox";
            speedCheckBox.Size = new System.Drawing.Size(69, 34);
            speedCheckBox.TabIndex = 2;
            speedCheckBox.Text = "Speed";
            speedCheckBox.TextAlign = ContentAlignment.MiddleCenter;
            speedCheckBox.UseVisualStyleBackColor = true;
            // 
            // jumpCheckBox
            // 
            jumpCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            jumpCheckBox.Checked = global::PodcastPlayer.Properties.Settings.Default.JumpVisible;
            jumpCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            jumpCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PodcastPlayer.Properties.Settings.Default, "JumpVisible", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            jumpCheckBox.Location = new System.Drawing.Point(3, 83);
            jumpCheckBox.Name = "jumpCheckBox";
            jumpCheckBox.Size = new System.Drawing.Size(69, 34);
            jumpCheckBox.TabIndex = 3;
            jumpCheckBox.Text = "Jump";
            jumpCheckBox.TextAlign = ContentAlignment.MiddleCenter;
            jumpCheckBox.UseVisualStyleBackColor = true;
            // 
            // topCheckBox
            // 
            topCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            topCheckBox.Checked = global::PodcastPlayer.Properties.Settings.Default.Top;
            topCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            topCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PodcastPlayer.Properties.Settings.Default, "Top", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            topCheckBox.Location = new System.Drawing.Point(3, 123);
            topCheckBox.Name = "topCheckBox";
            topCheckBox.Size = new System.Drawing.Size(69, 34);
            topCheckBox.TabIndex = 4;
            topCheckBox.Text = "Top";
            topCheckBox.TextAlign = ContentAlignment.MiddleCenter;
            topCheckBox.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(3, 163);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(69, 34);
            okButton.TabIndex = 5;
            okButton.Text = "Ok";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(78, 163);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(69, 34);
            cancelButton.TabIndex = 6;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(cancelButton_Click);
            // 
            // settingsForm
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = cancelButton;
            ClientSize = new Size(292, 273);
            ControlBox = false;
            Controls.Add(theTableLayoutPanel);
            Name = "settingsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Settings";
            theTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
