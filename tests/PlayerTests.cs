/*
 * Exercises the player window end to end under xUnit. Each test resets the saved settings, opens a
 * fresh main window and drives it by invoking its protected event methods through reflection, as a
 * user's hover, click or drop would. Silent WAV files of a chosen length are written to the user
 * profile, and Wait pumps the message loop so timers and playback move on in real time. Assertions
 * read the position from the status strip and check control state, opacity and saved settings,
 * using bounds or ranges because timing is on the wall clock. Dispose closes the window unless it
 * is already disposed.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PodcastPlayer.Tests
{
	// Drives the real mainForm as a user does, under Mono with the MCI window stand-in of stubs/.
	public class PlayerTests : IDisposable
	{
		/// <summary>
		/// Settings is internal to the player assembly, so its Default instance is fetched by
		/// reflection and used only through the public ApplicationSettingsBase members Reset and
		/// Reload.
		/// </summary>
		static readonly ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(mainForm).Assembly
			.GetType("PodcastPlayer.Properties.Settings").GetProperty("Default").GetValue(null);
		mainForm form;

		public PlayerTests()
		{
			// Reset comes before the window is built, so each test starts from default settings
			// whatever an earlier test saved.
			settings.Reset();
			form = Start();
		}

		public void Dispose()
		{
			if (!form.IsDisposed)
			{
				form.Close();
			}
		}

		static mainForm Start()
		{
			mainForm started = new mainForm();
			started.Show();
			// Pumps messages for 100 ms so the shown window finishes loading before a test looks
			// at its controls.
			Wait(100);
			return started;
		}

		static string Wav(string name, int seconds)
		{
			// 8 kHz, 16-bit mono silence
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), name);
			// 8000 samples a second at 2 bytes each make 16000 data bytes per second, so 95
			// seconds gives 1,520,000 bytes.
			int size = seconds * 16000;
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				w.Write(Encoding.ASCII.GetBytes("RIFF"));
				// RIFF size counts all after this field: the 4-byte WAVE tag, the 24-byte fmt
				// chunk and the 8-byte data header (36 bytes), plus the samples.
				w.Write(36 + size);
				w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				// The fmt body is 16 bytes: PCM format 1, one channel, 8000 Hz, 16000 bytes a
				// second, 2-byte blocks, 16 bits a sample.
				w.Write(16);
				w.Write((short)1);
				w.Write((short)1);
				w.Write(8000);
				w.Write(16000);
				w.Write((short)2);
				w.Write((short)16);
				w.Write(Encoding.ASCII.GetBytes("data"));
				w.Write(size);
				// Zero samples are silence; the tests depend only on the length they give.
				w.Write(new byte[size]);
			}
			return path;
		}

		static void Wait(int milliseconds)
		{
			// Unlike a plain Sleep, this keeps the message loop running so timers fire and the
			// status text updates; each pass sleeps 10 ms rather than spinning.
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		static void Raise(Control control, string method, EventArgs e)
		{
			// Event methods such as OnClick are protected, so they are found as non-public
			// instance methods on the control's runtime type and invoked with the given arguments.
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		// A control of the main window, or of the window given.
		T Find<T>(string name, Form window = null) where T : Control
		{
			// Searches child controls at any depth and takes the first match; a name with no match
			// throws IndexOutOfRangeException.
			return (T)(window ?? form).Controls.Find(name, true)[0];
		}

		DragEventArgs Drag(IDataObject data)
		{
			// The effect starts at None, so only a DragEnter handler that sets Effect can change
			// it.
			return new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
		}

		void Drop(params string[] files)
		{
			// Drops straight onto the form with no DragEnter first, so the drop handler is tested
			// on its own.
			Raise(form, "OnDragDrop", Drag(new DataObject(DataFormats.FileDrop, files)));
		}

		void Enter(string name)
		{
			Raise(Find<Control>(name), "OnMouseEnter", EventArgs.Empty);
		}

		void Leave(string name)
		{
			Raise(Find<Control>(name), "OnMouseLeave", EventArgs.Empty);
		}

		void Click(string name)
		{
			Raise(Find<Control>(name), "OnClick", EventArgs.Empty);
		}

		string Status
		{
			// The first status item reads position / length, as in 00:00:02 / 00:01:35.
			get { return Find<StatusStrip>("theStatusStrip").Items[0].Text; }
		}

		// The position shown in the status strip, in whole seconds.
		int Seconds
		{
			// The text before the slash is parsed as a time span: "00:00:02 / 00:01:35" gives 2.
			get { return (int)TimeSpan.Parse(Status.Split('/')[0]).TotalSeconds; }
		}

		/// <summary>
		/// Controls that need an open file: all disabled at start, all enabled after a drop.
		/// </summary>
		string[] playbackControls = { "pauseCheckBox", "pardonButton", "loopLabel", "speedCheckBox", "markButton", "jumpDateTimePicker", "jumpButton" };

		[Fact]
		public void Start_ShowsButtonsGroupsAndStatusStripWithPlaybackDisabled()
		{
			Assert.Equal("PodcastPlayer", form.Text);
			Assert.True(Find<Button>("settingsButton").Enabled);
			Assert.True(Find<Button>("aboutButton").Enabled);
			Assert.True(Find<GroupBox>("repeatGroupBox").Visible);
			Assert.True(Find<GroupBox>("speedGroupBox").Visible);
			Assert.True(Find<GroupBox>("jumpGroupBox").Visible);
			Assert.True(Find<StatusStrip>("theStatusStrip").Height >= 22);
			foreach (string name in playbackControls)
			{
				Assert.False(Find<Control>(name).Enabled, name);
			}
		}

		[Fact]
		public void Drop_OpensOnlyTheFirstFileAndCountsUpToItsLength()
		{
			// Two files are dropped, but the title and the 95-second length (00:01:35) come from
			// the first.
			Drop(Wav("first.wav", 95), Wav("second.wav", 3));
			Assert.Equal("first.wav", form.Text);
			foreach (string name in playbackControls)
			{
				Assert.True(Find<Control>(name).Enabled, name);
			}
			// The jump picker's upper bound is the file length past the picker's minimum date, so
			// a jump time cannot pass the end.
			Assert.Equal(DateTimePicker.MinimumDateTime.AddSeconds(95), Find<DateTimePicker>("jumpDateTimePicker").MaxDate);
			Wait(1600);
			// After 1.6 s of real time the position shows 1 or 2 seconds, allowing for load delay.
			Assert.Matches(@"^00:00:0[12] / 00:01:35$", Status);
		}

		[Fact]
		public void Drop_FileThatCannotBeOpenedChangesNothing()
		{
			string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "notes.txt");
			File.WriteAllText(text, "not audio\n");
			// A file that cannot be opened leaves the window as it was, both before any file and
			// after a good one is loaded.
			Drop(text);
			Assert.Equal("PodcastPlayer", form.Text);
			Assert.False(Find<CheckBox>("pauseCheckBox").Enabled);

			Drop(Wav("talk.wav", 95));
			Drop(text);
			Wait(1100);
			Assert.Equal("talk.wav", form.Text);
			Assert.EndsWith(" / 00:01:35", Status);
		}

		[Fact]
		public void Drag_WithoutFilesIsRefused()
		{
			DragEventArgs text = Drag(new DataObject(DataFormats.Text, "talk.wav"));
			Raise(form, "OnDragEnter", text);
			// Text without a file list gets no effect and its drop opens nothing, while a file
			// list is accepted as a link.
			Assert.Equal(DragDropEffects.None, text.Effect);
			Raise(form, "OnDragDrop", text);
			Assert.Equal("PodcastPlayer", form.Text);

			DragEventArgs files = Drag(new DataObject(DataFormats.FileDrop, new[] { Wav("talk.wav", 95) }));
			Raise(form, "OnDragEnter", files);
			Assert.Equal(DragDropEffects.Link, files.Effect);
		}

		[Fact]
		public void Pause_HoldsWhileOverTheButtonAndAfterItIsClicked()
		{
			Drop(Wav("talk.wav", 95));
			Enter("pauseCheckBox");
			Wait(700);
			string paused = Status;
			Wait(1000);
			// Hovering pauses: the position stays the same over a further second.
			Assert.Equal(paused, Status);

			Leave("pauseCheckBox");
			Wait(1700);
			// Leaving resumes playback, so the position moves on.
			Assert.NotEqual(paused, Status);

			Enter("pauseCheckBox");
			// Clicking while hovered checks the box, so the pause now lasts after the pointer
			// leaves.
			Click("pauseCheckBox");
			Leave("pauseCheckBox");
			Wait(700);
			paused = Status;
			Wait(1000);
			Assert.Equal(paused, Status);
			Assert.True(Find<CheckBox>("pauseCheckBox").Checked);
		}

		[Fact]
		public void Tick_ChecksPauseWhenPlaybackStopsAtTheEnd()
		{
			Drop(Wav("short.wav", 1));
			Wait(300);
			Assert.False(Find<CheckBox>("pauseCheckBox").Checked);
			Wait(1500);
			// A 1-second file ends within 1.8 s; pause is then checked and the status shows the
			// full length.
			Assert.True(Find<CheckBox>("pauseCheckBox").Checked);
			Assert.Equal("00:00:01 / 00:00:01", Status);
		}

		[Fact]
		public void Pardon_JumpsBackByTheRepeatSeconds()
		{
			Find<NumericUpDown>("repeatNumericUpDown").Value = 2;
			Drop(Wav("talk.wav", 95));
			Wait(2600);
			Find<Button>("pardonButton").PerformClick();
			Wait(600);
			// With 2 repeat seconds, pardon at about 2.6 s goes back to about 0.6 s; 0.6 s later
			// that reads 1, hence at most 1.
			Assert.True(Seconds <= 1, Status);
		}

		[Fact]
		public void Loop_RepeatsTheLastSecondsWhileThePointerIsOver()
		{
			Find<NumericUpDown>("repeatNumericUpDown").Value = 1;
			Drop(Wav("talk.wav", 95));
			Wait(1600);
			Enter("loopLabel");
			Wait(2500);
			// With 1 repeat second, hovering from about 1.6 s keeps replaying the last second, so
			// the position stays at 2 or below.
			Assert.True(Seconds <= 2, Status);

			Leave("loopLabel");
			Wait(3000);
			// After leaving, playback runs on past 3 seconds.
			Assert.True(Seconds >= 3, Status);
		}

		[Fact]
		public void Speed_PlaysFasterWhileOverAndReturnsOnLeaving()
		{
			Find<NumericUpDown>("speedNumericUpDown").Value = 2;
			Drop(Wav("talk.wav", 95));
			Wait(1200);
			Enter("speedCheckBox");
			Wait(2000);
			// At speed 2, 2 s from about 1.2 s covers about 4 s of audio, ending near 5.2.
			Assert.True(Seconds >= 4, Status);

			// Back where the trial began (1.2 s), then at normal speed.
			Leave("speedCheckBox");
			Wait(2000);
			// 1.2 s plus 2 s at normal speed is about 3.2; the range allows for delay.
			Assert.InRange(Seconds, 2, 3);
		}

		[Fact]
		public void Speed_CheckedKeepsItsSpeedAndSpinnerChangesInRange()
		{
			NumericUpDown speed = Find<NumericUpDown>("speedNumericUpDown");
			speed.Value = 2;
			Drop(Wav("talk.wav", 95));
			Enter("speedCheckBox");
			Click("speedCheckBox");
			Leave("speedCheckBox");
			Wait(1500);
			// Clicking while hovered checks the box, so speed 2 continues after leaving: 1.5 s
			// plays about 3 s of audio.
			Assert.True(Seconds >= 2, Status);

			// 0.1 is outside 0.3 to 2.268, so the speed set before it (1.0) stays.
			speed.Value = 1;
			speed.Value = 0.1M;
			Wait(600);
			int before = Seconds;
			Wait(3000);
			// At speed 1.0, 3 s of waiting adds about 3 seconds; 2 to 4 allows for whole-second
			// display and delay.
			Assert.InRange(Seconds - before, 2, 4);

			// Unchecked, leaving the button does not return to where the trial began.
			Enter("speedCheckBox");
			Click("speedCheckBox");
			Leave("speedCheckBox");
			Wait(700);
			// The position keeps moving forward, already past 5 seconds.
			Assert.True(Seconds >= 5, Status);
		}

		[Fact]
		public void Speed_TrialKeepsAUsersPause()
		{
			Drop(Wav("talk.wav", 95));
			Wait(600);
			Enter("pauseCheckBox");
			Click("pauseCheckBox");
			Leave("pauseCheckBox");
			Wait(600);
			string paused = Status;

			Enter("speedCheckBox");
			Wait(1100);
			Assert.Equal(paused, Status);
			Leave("speedCheckBox");
			Wait(1100);
			// A user's pause holds both while over the speed button and after leaving it.
			Assert.Equal(paused, Status);
		}

		[Fact]
		public void MarkAndJump_ReturnToTheMarkedTime()
		{
			Drop(Wav("talk.wav", 95));
			Wait(2300);
			Find<Button>("markButton").PerformClick();
			TimeSpan marked = Find<DateTimePicker>("jumpDateTimePicker").Value - DateTimePicker.MinimumDateTime;
			// Mark stores the current position as an offset from the picker's minimum date; at
			// about 2.3 s that is 2 whole seconds.
			Assert.Equal(2, (int)marked.TotalSeconds);

			Wait(1500);
			Find<Button>("jumpButton").PerformClick();
			Wait(600);
			// Jumping at about 3.8 s returns to 2; 0.6 s later the shown position is still 2.
			Assert.Equal(2, Seconds);
		}

		Form OpenSettings()
		{
			Find<Button>("settingsButton").PerformClick();
			Wait(100);
			// The settings window is owned by the main window and taken as its first owned form.
			Form settingsWindow = form.OwnedForms[0];
			Assert.True(settingsWindow.Visible);
			return settingsWindow;
		}

		[Fact]
		public void Settings_TogglesActAtOnceAndOkSavesThem()
		{
			Form settingsWindow = OpenSettings();
			Raise(Find<CheckBox>("repeatCheckBox", settingsWindow), "OnClick", EventArgs.Empty);
			Assert.False(Find<GroupBox>("repeatGroupBox").Visible);
			Assert.True(form.TopMost);
			Raise(form, "OnDeactivate", EventArgs.Empty);
			// Toggling repeat hides its group at once; Top is on by default, so losing focus fades
			// the window to 0.8 opacity.
			Assert.Equal(0.8, form.Opacity, 2);
			Raise(form, "OnActivated", EventArgs.Empty);
			Raise(Find<CheckBox>("topCheckBox", settingsWindow), "OnClick", EventArgs.Empty);
			Assert.False(form.TopMost);
			Raise(form, "OnDeactivate", EventArgs.Empty);
			// With Top off, losing focus leaves the opacity at 1.
			Assert.Equal(1, form.Opacity, 2);

			Find<Button>("okButton", settingsWindow).PerformClick();
			Assert.False(settingsWindow.Visible);
			settings.Reload();
			Assert.False(Find<GroupBox>("repeatGroupBox").Visible);
			// OK hides the settings window and saves, so after Reload the group is still hidden
			// and topmost still off.
			Assert.False(form.TopMost);
		}

		[Fact]
		public void Settings_CancelDiscardsAToggleInBothWindows()
		{
			Form settingsWindow = OpenSettings();
			CheckBox speedToggle = Find<CheckBox>("speedCheckBox", settingsWindow);
			Raise(speedToggle, "OnClick", EventArgs.Empty);
			Assert.False(Find<GroupBox>("speedGroupBox").Visible);

			Find<Button>("cancelButton", settingsWindow).PerformClick();
			Assert.False(settingsWindow.Visible);
			// Cancel undoes the toggle in both windows: the group shows again and the box is
			// checked again.
			Assert.True(Find<GroupBox>("speedGroupBox").Visible);
			Assert.True(speedToggle.Checked);
		}

		[Fact]
		public void About_ShowsProductVersionAndCopyrightUnderTheTitle()
		{
			string caption = null, message = null;
			// A message box blocks PerformClick until closed, so a timer on the same message loop
			// finds the box by its type name, reads its caption and a non-public text field, and
			// closes it, letting the click return.
			System.Windows.Forms.Timer reader = new System.Windows.Forms.Timer { Interval = 200 };
			reader.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
				{
					if (open.GetType().Name == "MessageBoxForm")
					{
						reader.Stop();
						caption = open.Text;
						message = (string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
						open.Close();
						return;
					}
				}
			};
			reader.Start();
			Find<Button>("aboutButton").PerformClick();
			Assert.Equal("PodcastPlayer", caption);
			Assert.Matches(@"^PodcastPlayer version \d+\.\d+\.\d+\.\d+\nCopyright .+$", message);
		}

		[Fact]
		public void Settings_SavedOnLeavingSpinnersAndOnClosingComeBackAtTheNextStart()
		{
			NumericUpDown repeat = Find<NumericUpDown>("repeatNumericUpDown");
			repeat.Value = 7;
			// Validation of a spinner saves its value; Reload rereads the saved settings, and the
			// value must survive it.
			Raise(repeat, "OnValidated", EventArgs.Empty);
			settings.Reload();
			Assert.Equal(7, repeat.Value);
			NumericUpDown speed = Find<NumericUpDown>("speedNumericUpDown");
			speed.Value = 0.8M;
			Raise(speed, "OnValidated", EventArgs.Empty);
			settings.Reload();
			Assert.Equal(0.8M, speed.Value);

			// The jump toggle is left unconfirmed in the open settings window; closing the main
			// window saves it anyway.
			Raise(Find<CheckBox>("jumpCheckBox", OpenSettings()), "OnClick", EventArgs.Empty);
			form.Close();
			settings.Reload();
			form = Start();
			// A new window after Reload shows the saved jump toggle and spinner values, while
			// repeat keeps its default.
			Assert.False(Find<GroupBox>("jumpGroupBox").Visible);
			Assert.True(Find<GroupBox>("repeatGroupBox").Visible);
			Assert.Equal(7, Find<NumericUpDown>("repeatNumericUpDown").Value);
			Assert.Equal(0.8M, Find<NumericUpDown>("speedNumericUpDown").Value);
		}
	}
}
