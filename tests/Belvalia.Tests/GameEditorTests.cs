/*
 * Drives BelvaliaGameEditorForm by calling its handlers and fields by name through the Ui helpers,
 * with synthetic mouse events instead of real input. Each test opens the form in a new temporary
 * working folder, optionally seeded with seven team accounts, and Close disposes it and resets the
 * process-wide exit code and working folder. The tests cover symmetric painting and piece
 * placement, a save and open round trip, downloading team accounts from a ContestServerHost and
 * posting a game to it. What the form reported is read from the Dialogs object's message list.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Belvalia;
using Belvalia.Extension;
using Belvalia.Web;
using BelvaliaGameEditor;
using Xunit;

public class GameEditorTests
{
    // The editor reads teamaccounts.dat from its working folder; each test gets a fresh one.
    static BelvaliaGameEditorForm Open(bool withAccounts)
    {
        // Format "N" gives the GUID as 32 hex digits without hyphens, so every test gets a folder
        // of its own.
        string dir = Path.Combine(Path.GetTempPath(), "editor" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // The working folder is process-wide, so Close has to put it back after each test.
        Environment.CurrentDirectory = dir;
        // Lines alternate an id and a name, so these are seven accounts, the seventh named Seven.
        if (withAccounts) File.WriteAllLines("teamaccounts.dat", new string[] { "1", "Hydra", "2", "Naiad", "3", "Undine", "4", "Four", "5", "Five", "6", "Six", "7", "Seven" });
        BelvaliaGameEditorForm form = new BelvaliaGameEditorForm();
        // Every test keeps startedAutomatically false except the create test, which sets it true
        // before its successful create and then expects the form disposed.
        Ui.Set(form, "startedAutomatically", false);
        form.Show();
        return form;
    }

    static void Close(Form form)
    {
        form.Dispose();
        // A failed create leaves ExitCode at 1, so it is reset here to keep one test's result out
        // of the next.
        Environment.ExitCode = 0;
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
    }

    // Row i, column j of the map as the paint handler places it.
    static void Click(Form form, MouseButtons button, int i, int j)
    {
        // Rows are 9 pixels apart and cells 12 wide, each row starting 6 pixels further left, and
        // the +1 lands just inside the cell: row 10, column 15 is clicked at (241, 91).
        Ui.Call(form, "pictureBox_Map_MouseDown", null, new MouseEventArgs(button, 1, 120 - 6 * i + 12 * j + 1, 9 * i + 1, 0));
    }

    static void Pick(Form form, int column, int row)
    {
        // Palette squares are 12 pixels and +5 aims near their middle; for example, column 3, row
        // 0 is clicked at (41, 5).
        Ui.Call(form, "pictureBox_Pallet_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, column * 12 + 5, row * 12 + 5, 0));
    }

    [Fact]
    public void PaintCellsAndPlacePiecesWithSixfoldSymmetryAndPickColoursWithTheRightButton()
    {
        BelvaliaGameEditorForm form = Open(true);
        try
        {
            int centre = HexagonalMap.GetCenter(41, 41);
            Pick(form, 3, 0);
            Assert.Equal(3, form.currentColor);
            Click(form, MouseButtons.Left, 10, 15);
            int position = 10 * 41 + 15;
            // One click paints six cells, the clicked one and its five rotations about the centre,
            // and each is checked for type 3.
            for (int k = 0; k < 6; k++)
            {
                Assert.Equal(3, form.map.cells[position]);
                position = HexagonalMap.GetRotatedPosition(position, 41, centre, 1);
            }
            // The next cell on the row stays 1, so the paint did not spread to a neighbour.
            Assert.Equal(1, form.map.cells[10 * 41 + 16]);

            Pick(form, 1, 2);  // team 2, piece 2
            Click(form, MouseButtons.Left, 20, 5);
            position = 20 * 41 + 5;
            // Slot (team % 6) * 3 + 1 follows the rotations three slots apart: the click at 825
            // must be in slot 4, one rotation in slot 7, and so on up to the fifth rotation in
            // slot 1.
            for (int team = 1; team < 7; team++)
            {
                Assert.Equal(position, form.initialPositions[(team % 6) * 3 + 1]);
                position = HexagonalMap.GetRotatedPosition(position, 41, centre, 1);
            }

            // Picking palette column 0 first shows that the right clicks below set the colour
            // themselves rather than keeping the earlier pick.
            Pick(form, 0, 0);
            Click(form, MouseButtons.Right, 10, 15);
            Assert.Equal(3, form.currentColor);
            Click(form, MouseButtons.Right, 20, 5);
            // A right click on the piece placed above gives 2 * 5 + 1 = 11 rather than a cell
            // type.
            Assert.Equal(2 * 5 + 1, form.currentColor);
        }
        finally { Close(form); }
    }

    [Fact]
    public void OpenReadsBackWhatSaveWrote()
    {
        BelvaliaGameEditorForm form = Open(true);
        try
        {
            // The test expects Save to write dialogs.FileName, which Open then reads back.
            using (Dialogs dialogs = new Dialogs())
            {
                dialogs.FileName = Path.Combine(Environment.CurrentDirectory, "game.txt");
                Ui.Get<TextBox>(form, "textBox_GameTitle").Text = "Saved Game";
                Ui.Get<ComboBox>(form, "comboBox_SessionLimit").SelectedIndex = 1;
                Ui.Get<ComboBox>(form, "comboBox_Team3").SelectedIndex = 6;
                form.map.cells[500] = 4;
                form.initialPositions[7] = 777;
                // Copies taken after the edits are what Open must restore once the fields are
                // overwritten below.
                int[] cells = (int[])form.map.cells.Clone();
                int[] positions = (int[])form.initialPositions.Clone();
                Ui.Call(form, "button_Save_Click");
                Assert.True(File.Exists(dialogs.FileName));

                Ui.Get<TextBox>(form, "textBox_GameTitle").Text = "Other";
                Ui.Get<ComboBox>(form, "comboBox_SessionLimit").SelectedIndex = 5;
                Ui.Get<ComboBox>(form, "comboBox_Team3").SelectedIndex = 0;
                form.map.cells[500] = 1;
                form.initialPositions[7] = 0;
                Ui.Call(form, "button_Open_Click");
                Assert.Equal("Saved Game", Ui.Get<TextBox>(form, "textBox_GameTitle").Text);
                Assert.Equal(1, Ui.Get<ComboBox>(form, "comboBox_SessionLimit").SelectedIndex);
                // Index 6 is the seventh account of the seeded file, so the restored box shows
                // Seven.
                Assert.Equal("Seven", Ui.Get<ComboBox>(form, "comboBox_Team3").Text);
                Assert.Equal(cells, form.map.cells);
                Assert.Equal(positions, form.initialPositions);

                // A file that ends early is a failed load and leaves the game as it was.
                File.WriteAllLines(dialogs.FileName, new string[] { "Broken", "20", "1", "0 1 2", "2" });
                Ui.Call(form, "button_Open_Click");
                // The failure is read from the newest message in the list.
                Assert.Equal("Failed to load the file.", dialogs.Messages[dialogs.Messages.Count - 1]);
                Assert.Equal("Saved Game", Ui.Get<TextBox>(form, "textBox_GameTitle").Text);
                Assert.Equal(cells, form.map.cells);
                Assert.Equal(positions, form.initialPositions);
            }
        }
        finally { Close(form); }
    }

    [Fact]
    public void TeamAccountsAreDownloadedWhenMissingAndOnDemand()
    {
        using (ContestServerHost host = new ContestServerHost())
        using (Dialogs dialogs = new Dialogs())
        {
            BelvaliaGameEditorForm form = Open(false);
            try
            {
                // Without teamaccounts.dat the first message offers the download, and the file
                // then holds the host's accounts, with AutoController1 on its first name line.
                Assert.Contains("Download the team accounts", dialogs.Messages[0]);
                Assert.Equal("AutoController1", File.ReadAllLines("teamaccounts.dat")[1]);
                // Team 6's box lists nine entries and defaults to the sixth account.
                Assert.Equal(9, Ui.Get<ComboBox>(form, "comboBox_Team6").Items.Count);
                Assert.Equal("AutoController6", Ui.Get<ComboBox>(form, "comboBox_Team6").Text);

                File.Delete("teamaccounts.dat");
                // Downloading on demand writes the deleted file again: 18 lines, two per account.
                Ui.Call(form, "button_DownloadTeamAccounts_Click");
                Assert.Equal(18, File.ReadAllLines("teamaccounts.dat").Length);
            }
            finally { Close(form); }
        }

        // A page with no team is a failed download: nothing is cached and the numbered teams are offered.
        string noAccounts = Path.GetTempFileName();
        using (ContestServerHost host = new ContestServerHost(noAccounts))
        using (Dialogs dialogs = new Dialogs())
        {
            BelvaliaGameEditorForm form = Open(false);
            try
            {
                // An empty temporary file gives the server no accounts, so the failure message
                // follows the download offer at index 1.
                Assert.Equal("Failed to download the team accounts.", dialogs.Messages[1]);
                Assert.False(File.Exists("teamaccounts.dat"));
                // The box then offers 1000 numbered entries, and team 6 selects index 5.
                Assert.Equal(1000, Ui.Get<ComboBox>(form, "comboBox_Team6").Items.Count);
                Assert.Equal(5, Ui.Get<ComboBox>(form, "comboBox_Team6").SelectedIndex);
            }
            finally { Close(form); File.Delete(noAccounts); }
        }
    }

    [Fact]
    public void CreateGamePostsItOrShowsTheServersError()
    {
        using (ContestServerHost host = new ContestServerHost())
        using (Dialogs dialogs = new Dialogs())
        {
            BelvaliaGameEditorForm form = Open(false);
            try
            {
                // Open(false) starts with the download offer, so the create results are messages 1
                // and 2.
                Ui.Get<TextBox>(form, "textBox_ContestId").Text = "1";
                Ui.Get<TextBox>(form, "textBox_ContestPassword").Text = "wrong";
                Ui.Call(form, "button_CreateGame_Click");
                Assert.Contains("Failed to create the game.", dialogs.Messages[1]);
                // The text of the server's error page is carried into the form's message, and a
                // failed create sets ExitCode to 1.
                Assert.Contains("Wrong contest password.", dialogs.Messages[1]);
                Assert.Equal(1, Environment.ExitCode);

                Ui.Set(form, "startedAutomatically", true);
                Ui.Get<TextBox>(form, "textBox_ContestPassword").Text = ContestServerHost.Password;
                Ui.Call(form, "button_CreateGame_Click");
                Assert.Equal("The game has been created.", dialogs.Messages[2]);
                Assert.Equal(0, Environment.ExitCode);
                // With startedAutomatically true, a successful create closes the form and leaves
                // ExitCode at 0.
                Assert.True(form.IsDisposed);
                // Reading contest 1's game back through HttpRequester checks what the editor
                // posted; the map cells are still read from the disposed form.
                GameInformation created = new HttpRequester(host.Url).downloadGameInformation(1);
                Assert.Equal("Test Game", created.gameTitle);
                // The editor, left untouched apart from the contest fields, posts the title Test
                // Game, 200 sessions and a team id of 10006 at index 6.
                Assert.Equal(200, created.sessionLimit);
                Assert.Equal(10006, created.teamIds[6]);
                Assert.Equal(form.map.cells, created.map.cells);
            }
            finally { Close(form); }
        }
    }
}
