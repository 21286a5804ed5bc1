/*
 * Checks the log player and the visualizer against games that the main form plays on a local host.
 * Each test ends by comparing their rankings with the main form's own computed result. Both use
 * the Ui helpers on private members and paint into an off-screen bitmap to run the drawing code.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Belvalia;
using BelvaliaLogPlayer;
using BelvaliaMain;
using BelvaliaVisualizer;
using Xunit;

public class ViewerTests
{
    /// <summary>
    /// Paints into an off-screen 820x420 bitmap by calling the map's paint handler directly, so the
    /// drawing code runs without a visible window.
    /// </summary>
    static void Paint(Control form)
    {
        using (Bitmap bitmap = new Bitmap(820, 420))
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            Ui.Call(form, "pictureBox_Map_Paint", null, new PaintEventArgs(graphics, new Rectangle(0, 0, 820, 420)));
        }
    }

    /// <summary>
    /// Compares court order, ranks and the court holding each point cell; other score fields are
    /// not compared.
    /// </summary>
    static void AssertSameRankings(Result expected, Result actual)
    {
        Assert.Equal(Array.ConvertAll(expected.scores, s => s.courtId), Array.ConvertAll(actual.scores, s => s.courtId));
        Assert.Equal(Array.ConvertAll(expected.scores, s => s.rank), Array.ConvertAll(actual.scores, s => s.rank));
        Assert.Equal(expected.pointCellcourtIds, actual.pointCellcourtIds);
    }

    [Fact]
    public void LogPlayerReplaysAMainGameLogToItsRankings()
    {
        using (ContestServerHost host = new ContestServerHost())
        using (Dialogs dialogs = new Dialogs())
        {
            BelvaliaMainForm game = MainFormTests.PlayGame(host, 2);
            Result expected = game.gameProcessor.ComputeResult();
            game.Close();

            BelvaliaLogPlayerForm form = new BelvaliaLogPlayerForm();
            Ui.Call(form, "LoadLog", "log/Test Game_ProcessLog.txt");
            HScrollBar scrollBar = Ui.Get<HScrollBar>(form, "hScrollBar_CurrentFrame");
            // Two sessions of 180 frames give 360 as the last frame.
            Assert.Equal(360, scrollBar.Maximum);
            // Setting the scroll bar updates the frame box as current/maximum.
            scrollBar.Value = 100;
            Assert.Equal("100/360", Ui.Get<TextBox>(form, "textBox_Frame").Text);
            // Session buttons move by 180 frames: 0 to 180 and back to 0, then three steps reach
            // 360 and stay there.
            Ui.Call(form, "button_NextSession_Click");
            Assert.Equal(180, Ui.Get<int>(form, "frame"));
            Ui.Call(form, "button_PreviousSession_Click");
            Assert.Equal(0, Ui.Get<int>(form, "frame"));
            Ui.Call(form, "button_NextSession_Click");
            Ui.Call(form, "button_NextSession_Click");
            Ui.Call(form, "button_NextSession_Click");
            Assert.Equal(360, Ui.Get<int>(form, "frame"));
            // The result is read after painting the last frame with the result box ticked.
            Ui.Get<CheckBox>(form, "checkBox_ResultVisibled").Checked = true;
            Paint(form);
            AssertSameRankings(expected, Ui.Get<Result>(form, "result"));

            // The output log is not a process log, so loading fails. The Dialogs timer answers the
            // message box and keeps its text, and gameInformation is left null.
            Ui.Call(form, "LoadLog", "log/Test Game_OutputLog.txt");
            Assert.Equal("Failed to load the file.", dialogs.Messages[0]);
            Assert.Null(Ui.Get<GameInformation>(form, "gameInformation"));
            form.Dispose();
        }
    }

    [Fact]
    public void VisualizerFollowsAGameRunByTheMainProgramToItsRankings()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            BelvaliaMainForm game = MainFormTests.StartGame(host, 2);
            BelvaliaVisualizerForm form = new BelvaliaVisualizerForm();
            Ui.Call(form, "button_Connect_Click");
            // Connecting before the contest fields are filled fails, and Connect stays enabled.
            Assert.Equal("Failed to connect.", Ui.Get<Label>(form, "label_Output").Text);
            Assert.True(Ui.Get<Button>(form, "button_Connect").Enabled);
            Ui.Get<TextBox>(form, "textBox_ContestId").Text = "1";
            Ui.Get<TextBox>(form, "textBox_ContestPassword").Text = ContestServerHost.Password;
            Ui.Call(form, "button_Connect_Click");
            Assert.False(Ui.Get<Button>(form, "button_Connect").Enabled);
            Assert.True(Ui.Get<Button>(form, "button_Reset").Enabled);

            // A frame between 1 and 179 shows that the visualizer follows the game while it runs.
            Ui.Pump(() => Ui.Get<int>(form, "frame") > 0, 30);
            Assert.True(Ui.Get<int>(form, "frame") < 180);
            // Waits for both sides: the visualizer at frame 360 with a result, and the main form
            // finished.
            Ui.Pump(() => Ui.Get<Result>(form, "result") != null && Ui.Get<int>(form, "frame") == 360
                && Ui.Get<Button>(game, "button_RunLogPlayer").Enabled, 60);
            AssertSameRankings(game.gameProcessor.ComputeResult(), Ui.Get<Result>(form, "result"));
            Paint(form);

            Ui.Call(form, "button_Reset_Click");
            Assert.True(Ui.Get<Button>(form, "button_Connect").Enabled);
            Assert.False(Ui.Get<Button>(form, "button_Reset").Enabled);
            Ui.Call(form, "button_Exit_Click");
            game.Close();
        }
    }
}
