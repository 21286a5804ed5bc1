/*
 * End-to-end tests of the main form against a local contest host. They drive the form through its
 * click handlers by reflection, play short games, and check the form's text boxes and the log
 * files it writes. Connect, StartGame and PlayGame build on each other, and the viewer tests use
 * them too, so a game played here is what those tests replay or follow.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BelvaliaMain;
using Xunit;

public class MainFormTests
{
    /// <summary>
    /// The state right after opening or resetting, in which only Connect is usable.
    /// </summary>
    static void AssertStartState(Form form)
    {
        Assert.True(Ui.Get<Button>(form, "button_Connect").Enabled);
        foreach (string name in new string[] { "checkBox_RunGameEditor", "checkBox_RunVisualizer", "button_LoadInformation",
            "button_StartGame", "button_Pause", "button_Resume", "button_RunLogPlayer" })
        {
            Assert.False(Ui.Get<Control>(form, name).Enabled, name);
        }
    }

    /// <summary>
    /// Shows the form, fills the contest fields and runs the Connect handler directly; the caller
    /// checks the outcome.
    /// </summary>
    static BelvaliaMainForm Connect(string password)
    {
        BelvaliaMainForm form = new BelvaliaMainForm();
        form.Show();
        Ui.Get<TextBox>(form, "textBox_ContestId").Text = "" + ContestServerHost.ContestId;
        Ui.Get<TextBox>(form, "textBox_ContestPassword").Text = password;
        Ui.Call(form, "button_Connect_Click");
        return form;
    }

    // A whole game from Connect to the rankings, with the editor and visualizer boxes unticked.
    public static BelvaliaMainForm PlayGame(ContestServerHost host, int sessions)
    {
        BelvaliaMainForm form = StartGame(host, sessions);
        // The game counts as finished once the log player button enables. Messages are pumped for
        // up to 60 seconds so the form's timer can run the sessions.
        Ui.Pump(() => Ui.Get<Button>(form, "button_RunLogPlayer").Enabled, 60);
        return form;
    }

    public static BelvaliaMainForm StartGame(ContestServerHost host, int sessions)
    {
        // Relative log paths that the tests read later then resolve under the test output
        // directory.
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        host.CreateGame(sessions);
        BelvaliaMainForm form = Connect(ContestServerHost.Password);
        Ui.Get<CheckBox>(form, "checkBox_RunGameEditor").Checked = false;
        Ui.Get<CheckBox>(form, "checkBox_RunVisualizer").Checked = false;
        Ui.Call(form, "button_LoadInformation_Click");
        Assert.True(Ui.Get<Button>(form, "button_StartGame").Enabled);
        // A countdown of 1 keeps the start delay short; it is set after loading and just before
        // starting.
        form.gameConfiguration.countdownTime = 1;
        Ui.Call(form, "button_StartGame_Click");
        return form;
    }

    [Fact]
    public void ConnectPauseResumeResetAndClose()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            // The host is running but the password is wrong, so the form must stay in its start
            // state and report the failure.
            BelvaliaMainForm form = Connect("wrong");
            AssertStartState(form);
            Assert.Contains("Failed to connect.", Ui.Get<TextBox>(form, "textBox_Output").Text);

            Ui.Get<TextBox>(form, "textBox_ContestPassword").Text = ContestServerHost.Password;
            Ui.Call(form, "button_Connect_Click");
            Assert.Contains("The connection has been successful.", Ui.Get<TextBox>(form, "textBox_Output").Text);
            Assert.False(Ui.Get<Button>(form, "button_Connect").Enabled);
            Assert.True(Ui.Get<Button>(form, "button_LoadInformation").Enabled);
            Assert.True(Ui.Get<CheckBox>(form, "checkBox_RunVisualizer").Enabled);

            // Pause stops the update timer and offers Resume; Resume restarts it and offers Pause
            // again.
            Ui.Call(form, "button_Pause_Click");
            Assert.False(Ui.Get<Timer>(form, "timer_Update").Enabled);
            Assert.True(Ui.Get<Button>(form, "button_Resume").Enabled);
            Ui.Call(form, "button_Resume_Click");
            Assert.True(Ui.Get<Timer>(form, "timer_Update").Enabled);
            Assert.True(Ui.Get<Button>(form, "button_Pause").Enabled);

            // Reset returns to the start state, with the timer stopped and the output cleared.
            Ui.Call(form, "button_Reset_Click");
            AssertStartState(form);
            Assert.False(Ui.Get<Timer>(form, "timer_Update").Enabled);
            Assert.Equal("", Ui.Get<TextBox>(form, "textBox_Output").Text);

            Ui.Call(form, "button_Close_Click");
            Assert.True(form.IsDisposed);
        }
    }

    [Fact]
    public void LoadRunAndEndAGameThenRunTheLogPlayer()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            BelvaliaMainForm form = PlayGame(host, 2);
            string information = Ui.Get<TextBox>(form, "textBox_Information").Text;
            Assert.Contains("Game title: Test Game", information);
            Assert.Contains("AutoController1(auto.example,ID:10001)", information);
            Assert.Contains("Game length: 0:06", information);
            string output = Ui.Get<TextBox>(form, "textBox_Output").Text;
            Assert.Contains("Assigning the automatic controller(ID:10001, Court:4)", output);
            Assert.Contains("The session has been processed[2]", output);
            Assert.Contains("[Rankings and scores]", output);
            // The number of split parts minus one is the number of occurrences: six, matching the
            // six teams.
            Assert.Equal(6, output.Split(new string[] { "Territories:" }, StringSplitOptions.None).Length - 1);

            // Process log: sessions, six team lines, 41 map rows, then each session's number and
            // instruction lines; the controllers' uploads are what session 1 ran.
            string[] log = File.ReadAllLines("log/Test Game_ProcessLog.txt");
            // 62 lines: the session count, six team lines, 41 map rows, then for each of the 2
            // sessions its number plus six instruction lines.
            Assert.Equal(1 + 6 + 41 + 2 * 7, log.Length);
            Assert.Equal("2", log[0]);
            // log[4] is the fourth team line, court 4, whose machines are indices 9 to 11.
            Assert.Equal("10001 " + string.Join(" ", new int[] { ContestServerHost.NewPositions()[9], ContestServerHost.NewPositions()[10], ContestServerHost.NewPositions()[11] }), log[4]);
            // log[48], at 1 + 6 + 41, starts session 1. log[52] is that session's fourth
            // instruction line, the automatic controller's, and log[55], at 48 + 7, starts session
            // 2.
            Assert.Equal("1", log[48]);
            // 13 is the length of (ID:10001) [" so the substring starts inside the first quoted
            // instruction and runs to the closing bracket. Splitting on commas and removing the
            // quotes gives the space-joined form the log uses.
            int sent = output.IndexOf("(ID:10001) [\"");
            string[] uploaded = output.Substring(sent + 13, output.IndexOf(']', sent) - sent - 13).Split(',');
            Assert.Equal(string.Join(" ", uploaded).Replace("\"", ""), log[52]);
            Assert.Equal("2", log[55]);
            // The result log holds only the team lines and the map rows.
            Assert.Equal(6 + 41, File.ReadAllLines("log/Test Game_ResultLog.txt").Length);
            Assert.Contains("[Rankings and scores]", File.ReadAllText("log/Test Game_OutputLog.txt"));

            Ui.Call(form, "button_RunLogPlayer_Click");
            // The log player must have been started with the process log as its argument; finding
            // it also ends it, so it does not outlive the test.
            Assert.True(KillProgram("BelvaliaLogPlayer.exe", "log/Test Game_ProcessLog.txt"));
            form.Close();
        }
    }

    // Finds the started program by its command line, and ends it.
    static bool KillProgram(string program, string argument)
    {
        // Up to 50 scans 100 ms apart, about five seconds, for the program to appear.
        for (int i = 0; i < 50; i++)
        {
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                string commandLine;
                // cmdline separates arguments with NUL bytes. Entries without a readable cmdline
                // are skipped.
                try { commandLine = File.ReadAllText(dir + "/cmdline").Replace('\0', ' '); }
                catch (Exception) { continue; }
                if (commandLine.Contains(program) && commandLine.Contains(argument))
                {
                    // The /proc entry's name is the process id.
                    System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill();
                    return true;
                }
            }
            System.Threading.Thread.Sleep(100);
        }
        return false;
    }
}
