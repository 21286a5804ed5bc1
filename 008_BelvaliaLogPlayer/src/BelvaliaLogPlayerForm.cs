/*
 * Replays a text game log frame by frame in a fixed-size window. LoadLog parses the log into a
 * GameInformation plus a table of instruction strings per session and machine. The scrollbar then
 * drives SetCurrentFrame, which advances a BattleState by running frames and loads each session's
 * instructions at that session's first frame. The Paint handler draws the map, water, machines and
 * per-court status from that state or, at the last frame with the result box checked, a ranked
 * score table. These three methods share the fields below under one lock, and a null
 * gameInformation means no log is loaded, so frame setting and painting do nothing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Belvalia;
using Belvalia.Message;
using Belvalia.Config;

namespace BelvaliaLogPlayer
{
    public partial class BelvaliaLogPlayerForm : Form
    {
        /// <summary>
        /// Controls created, laid out and wired to the handlers below by InitializeComponent.
        /// </summary>
        private System.Windows.Forms.HScrollBar hScrollBar_CurrentFrame;
        private System.Windows.Forms.PictureBox pictureBox_Map;
        private System.Windows.Forms.PictureBox pictureBox_Pallet;
        private System.Windows.Forms.Button button_Open;
        private System.Windows.Forms.Button button_NextSession;
        private System.Windows.Forms.TextBox textBox_Frame;
        private System.Windows.Forms.CheckBox checkBox_ResultVisibled;
        private System.Windows.Forms.Button button_PreviousSession;

        GameInformation gameInformation = null;
        GameConfiguration gameConfiguration = null;
        BattleState battleState = null;
        Result result = null;
        /// <summary>
        /// Number of frames already run on battleState; 0 is the initial state before any frame has
        /// run.
        /// </summary>
        int frame = 0;
        /// <summary>
        /// Recomputed from frame on every paint and used only for the header text.
        /// </summary>
        int session = 0;
        /// <summary>
        /// Instruction text indexed [session, machine], filled by LoadLog and read by
        /// SetCurrentFrame at each session boundary.
        /// </summary>
        String[,] instructions;

        public BelvaliaLogPlayerForm()
        {
            // Set before InitializeComponent so that the ApplyResources calls there pick up the
            // localized control texts for the culture named by GeneralConfig.GetLanguage().
            System.Threading.Thread.CurrentThread.CurrentUICulture
                = System.Globalization.CultureInfo.CreateSpecificCulture(GeneralConfig.GetLanguage());
            InitializeComponent();
            gameConfiguration = new GameConfiguration();
        }

        /// <summary>
        /// Draws the whole view from the shared state on each invalidate; nothing is cached between
        /// paints except the lazily built result.
        /// </summary>
        private void pictureBox_Map_Paint(object sender, PaintEventArgs e)
        {
            // Shares this lock with LoadLog and SetCurrentFrame, so a paint never sees state
            // that is being replaced.
            lock (this)
            {
                if (gameInformation == null) return;

                // Fallback for painting before any frame has been set; normally SetCurrentFrame(0)
                // in LoadLog has already built the state.
                if (battleState == null) battleState = new BattleState(new GameConfiguration(), gameInformation, null);

                bool showingResult = false;
                bool stockVisibled = true;

                // Rounds frame up to whole sessions: with a session length of 10, frame 0 gives
                // session 0, frames 1 to 10 give session 1 and frame 11 gives session 2.
                session = (frame + gameConfiguration.sessionLength - 1) / gameConfiguration.sessionLength;
                // The result view needs both the checkbox and the very last frame of the log,
                // which is sessionLimit times the session length.
                showingResult = checkBox_ResultVisibled.Checked && frame == gameInformation.sessionLimit * gameConfiguration.sessionLength;

                // The result is built once from the final state and kept until LoadLog clears it
                // for the next file.
                if (showingResult && result == null)
                {
                    result = new Result(gameInformation, battleState);
                }

                Map map = gameInformation.map;

                // Isometric layout: each row shifts 6 px left and 9 px down, so cell (2, 4) lands
                // at screen (120 + 24 - 24, 24 + 36) = (120, 60). Map tiles come from the first
                // palette row, at column cellId * 12, and id 0 draws nothing.
                for (int y = 0; y < map.height; y++) for (int x = 0; x < map.width; x++)
                        {
                            int cellId = map.cells[y * map.width + x];
                            if (cellId > 0) e.Graphics.DrawImage(pictureBox_Pallet.Image,
                                            new Rectangle(120 + x * 12 - y * 6, 24 + y * 9, 12, 12),
                                            new Rectangle(cellId * 12, 0, 12, 12),
                                            GraphicsUnit.Pixel);

                            // Water is drawn over the tile in its court's colour row (from y 84
                            // down). The amount picks the column and is clamped to 4, so 7 units
                            // use column 36.
                            if (battleState.provisionStates[y * map.width + x].quantityOfWater > 0)
                            {
                                int courtId = battleState.provisionStates[y * map.width + x].courtId;
                                int quantityOfWaterId =
                                    (battleState.provisionStates[y * map.width + x].quantityOfWater > 4 ?
                                    4 :
                                    battleState.provisionStates[y * map.width + x].quantityOfWater);
                                e.Graphics.DrawImage(pictureBox_Pallet.Image,
                                            new Rectangle(120 + x * 12 - y * 6, 24 + y * 9, 12, 12),
                                            new Rectangle(12 * (quantityOfWaterId - 1), 84 + (courtId - 1) * 12, 12, 12),
                                            GraphicsUnit.Pixel);
                            }
                        }

                // Machines are drawn 4 px higher than their cell. The palette holds three per row
                // starting at y 12, so machine 4 uses column 12, row 24.
                if (!showingResult) for (int machineId = 0; machineId < gameInformation.numberOfMachines; machineId++)
                        {
                            int position = battleState.machineStates[machineId].position;
                            int x = position % map.width;
                            int y = position / map.width;
                            e.Graphics.DrawImage(pictureBox_Pallet.Image,
                                            new Rectangle(120 + x * 12 - y * 6, 24 + y * 9 - 4, 12, 12),
                                            new Rectangle((machineId % 3) * 12, (machineId / 3 + 1) * 12, 12, 12),
                                            GraphicsUnit.Pixel);
                        }
                else
                {
                    // In result mode the machines are hidden, and each cell the result assigns to
                    // a court gets that court's marker at palette column 48.
                    for (int y = 0; y < map.height; y++) for (int x = 0; x < map.width; x++)
                            {
                                int courtId = result.pointCellcourtIds[y * map.width + x];
                                if (courtId > 0) e.Graphics.DrawImage(pictureBox_Pallet.Image,
                                                new Rectangle(120 + x * 12 - y * 6, 24 + y * 9, 12, 12),
                                                new Rectangle(48, 84 + (courtId - 1) * 12, 12, 12),
                                                GraphicsUnit.Pixel);
                            }
                }

                e.Graphics.DrawString(gameInformation.gameTitle, Font, Brushes.White, 8, 8);
                e.Graphics.DrawString("session: " + session + "/" + gameInformation.sessionLimit, Font, Brushes.White, 500, 8);
                // Frame within the current session, 1 to length: with a length of 10, frame 10
                // shows 10 and frame 11 shows 1. Frame 0 shows 0 because C# remainder keeps the
                // sign of the dividend.
                if (stockVisibled) e.Graphics.DrawString("frame: " + ((frame - 1) % gameConfiguration.sessionLength + 1) + "/" + gameConfiguration.sessionLength, Font,
                             Brushes.White, 628, 8);

                if (!showingResult)
                {
                    // Court ids start at 1, and slot 0 of the team arrays is left unused; LoadLog
                    // sizes them to 7, so courts 1 to 6 are drawn in 64 px tall blocks.
                    for (int courtId = 1; courtId < gameInformation.teamIds.Length; courtId++)
                    {
                        e.Graphics.DrawImage(pictureBox_Pallet.Image,
                                        new Rectangle(500, 24 + (courtId - 1) * 64, 12, 12),
                                        new Rectangle(24, 84 + (courtId - 1) * 12, 12, 12),
                                        GraphicsUnit.Pixel);
                        e.Graphics.DrawString(
                            gameInformation.teamNames[courtId] + "(" + gameInformation.collegeNames[courtId] + ", ID:" + gameInformation.teamIds[courtId] + ")",
                            Font, Brushes.White, 512, 24 + (courtId - 1) * 64);

                        // Each court owns three consecutive machines, (courtId - 1) * 3 + j, the
                        // same layout LoadLog uses for initial states and instructions.
                        for (int j = 0; j < 3; j++)
                        {
                            e.Graphics.DrawImage(pictureBox_Pallet.Image,
                                            new Rectangle(512, 24 + (courtId - 1) * 64 + 16 + j * 16, 12, 12),
                                            new Rectangle(12 * j, 12 + (courtId - 1) * 12, 12, 12),
                                            GraphicsUnit.Pixel);
                            if (stockVisibled)
                            {
                                e.Graphics.DrawString("r: " + battleState.machineStates[(courtId - 1) * 3 + j].quantityOfWater,
                                                    Font, Brushes.White,
                                                    528, 24 + (courtId - 1) * 64 + 16 + j * 16);
                                e.Graphics.DrawString("w: " + battleState.machineStates[(courtId - 1) * 3 + j].waitTime,
                                                    Font, Brushes.White,
                                                    576, 24 + (courtId - 1) * 64 + 16 + j * 16);
                                // The instruction queue is shown as its processed part, an
                                // underscore, then the part still to run.
                                e.Graphics.DrawString("i: " + battleState.machineInstructionQueues[(courtId - 1) * 3 + j].GetProcessedString() + "_" + battleState.machineInstructionQueues[(courtId - 1) * 3 + j].GetUnprocessedString(),
                                                    Font, Brushes.White,
                                                    624, 24 + (courtId - 1) * 64 + 16 + j * 16);
                            }
                            else
                            {
                                e.Graphics.DrawString("ryoma: " + battleState.machineStates[(courtId - 1) * 3 + j].quantityOfWater,
                                                    Font, Brushes.White,
                                                    528, 24 + (courtId - 1) * 64 + 16 + j * 16);
                                e.Graphics.DrawString("carryover: " + battleState.machineStates[(courtId - 1) * 3 + j].waitTime,
                                                    Font, Brushes.White,
                                                    608, 24 + (courtId - 1) * 64 + 16 + j * 16);
                            }
                        }
                    }
                }
                else
                {
                    // Scores are listed in array order, each with its own rank, court marker,
                    // names and three totals over 48 px.
                    for (int i = 0; i < result.scores.Length; i++)
                    {
                        int courtId = result.scores[i].courtId;
                        e.Graphics.DrawString(result.scores[i].rank + ":" ,
                                            Font, Brushes.White, 500, 56 + i * 48);
                        e.Graphics.DrawImage(pictureBox_Pallet.Image,
                            new Rectangle(512, 56 + i * 48, 12, 12),
                            new Rectangle(24, 84 + (courtId - 1) * 12, 12, 12),
                            GraphicsUnit.Pixel);
                        e.Graphics.DrawString(
                            gameInformation.teamNames[courtId] + "(" + gameInformation.collegeNames[courtId] + ", ID:" + gameInformation.teamIds[courtId] + ")",
                            Font, Brushes.White, 528, 56 + i * 48);
                        e.Graphics.DrawString(Messages.Territories + ": " + result.scores[i].numberOfPointCells,
                                            Font, Brushes.White, 528, 56 + i * 48 + 16);
                        e.Graphics.DrawString(Messages.TotalProvision + ": " + result.scores[i].totalProvision,
                                            Font, Brushes.White, 624, 56 + i * 48 + 16);
                        e.Graphics.DrawString(Messages.TotalStock + ": " + result.scores[i].totalMachineWater,
                                            Font, Brushes.White, 528, 56 + i * 48 + 32);

                    }
                }
            }
        }

        /// <summary>
        /// Reads the whole log under the lock and swaps it in only at the end. Clearing
        /// gameInformation first means that after a failed parse nothing is drawn or replayed
        /// instead of the old log.
        /// </summary>
        private void LoadLog(String fileName)
        {
            lock (this)
            {
                gameInformation = null;

                GameInformation newGameInformation = new GameInformation();
                StreamReader reader = null;
                try
                {
                    reader = new StreamReader(fileName);
                    // Log layout: one line with the session count, six team lines, 41 map rows of
                    // 41 space-separated cell ids, then per session a skipped line followed by six
                    // team lines of instructions.
                    newGameInformation.sessionLimit = Int32.Parse(reader.ReadLine());
                    newGameInformation.gameTitle = Path.GetFileName(fileName);
                    // Sizes are fixed rather than read from the file: 6 teams of 3 machines and a
                    // 41 by 41 map.
                    newGameInformation.numberOfMachines = 18;
                    newGameInformation.numberOfTeams = 6;
                    newGameInformation.teamIds = new int[7];
                    newGameInformation.teamNames = new string[7];
                    newGameInformation.collegeNames = new string[7];

                    newGameInformation.map = new Map();
                    newGameInformation.map.cells = new int[41 * 41];
                    newGameInformation.initialMachineStates = new MachineState[newGameInformation.numberOfMachines];

                    newGameInformation.map.width = 41;
                    newGameInformation.map.height = 41;

                    string[] columns;
                    for (int teamId = 1; teamId <= newGameInformation.numberOfTeams; teamId++)
                    {
                        // A team line is its id followed by three integers that go into the
                        // initial state of that team's machines in order.
                        columns = reader.ReadLine().Split(' ');
                        newGameInformation.teamIds[teamId] = Int32.Parse(columns[0]);
                        newGameInformation.teamNames[teamId] = "";
                        // The log carries no names, so the team name stays empty and the college
                        // slot shows a localized court label with the court number.
                        newGameInformation.collegeNames[teamId] = Messages.Court + " " + teamId;
                        for (int i = 0; i < 3; i++)
                        {
                            newGameInformation.initialMachineStates[(teamId - 1) * 3 + i] = new MachineState(newGameInformation.teamIds[teamId], teamId, i + 1, Int32.Parse(columns[i + 1]), 0, 0);
                        }
                    }

                    for (int y = 0; y < newGameInformation.map.height; y++)
                    {
                        columns = reader.ReadLine().Split(' ');
                        for (int x = 0; x < newGameInformation.map.width; x++)
                        {
                            newGameInformation.map.cells[y * newGameInformation.map.width + x] = Int32.Parse(columns[x]);
                        }
                    }

                    // Indexed [session, machine]. Each team line is expected to hold three tokens,
                    // one per machine; any further tokens are ignored.
                    instructions = new string[newGameInformation.sessionLimit, newGameInformation.numberOfMachines];

                    for (int s = 0; s < newGameInformation.sessionLimit; s++)
                    {
                        // The line before each session's instructions is read and discarded.
                        reader.ReadLine();
                        for (int teamId = 0; teamId < newGameInformation.numberOfTeams; teamId++)
                        {
                            // A missing line makes ReadLine return null, and the resulting
                            // exception lands in the catch below like any parse error.
                            columns = reader.ReadLine().Split(' ');
                            for (int j = 0; j < columns.Length && j < 3; j++)
                            {
                                instructions[s, teamId * 3 + j] = columns[j];
                            }
                        }
                    }

                    reader.Close();
                    result = null;
                    // Any ValueChanged raised here reaches SetCurrentFrame (the lock is re-entrant
                    // on this thread) while gameInformation is still null, so it returns early.
                    // The designer's LargeChange of 1 lets the thumb reach Maximum, the final
                    // frame.
                    hScrollBar_CurrentFrame.Minimum = 0;
                    hScrollBar_CurrentFrame.Maximum = newGameInformation.sessionLimit * gameConfiguration.sessionLength;
                    hScrollBar_CurrentFrame.Value = 0;
                    gameInformation = newGameInformation;
                    frame = 0;
                    // With frame already 0, this builds a fresh BattleState for the new game, runs
                    // no frames and updates the frame text.
                    SetCurrentFrame(0);
                    pictureBox_Map.Invalidate();
                }
                catch
                {
                    // Any failure leaves gameInformation null, and the reader is closed before the
                    // message is shown.
                    if (reader != null) reader.Close();
                    MessageBox.Show(Messages.FailedToLoadTheFile);
                }
            }
        }

        private void button_Open_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Process Log|*.txt";
            dialog.RestoreDirectory = true;
            // Loads only when the user confirms; RestoreDirectory puts the working directory back
            // after the dialog closes.
            if (dialog.ShowDialog() == DialogResult.OK) LoadLog(dialog.FileName);
        }

        /// <summary>
        /// Moving forward runs only the missing frames. Moving back or to the same frame rebuilds
        /// the state and replays from frame 0, so the cost grows with the target frame.
        /// </summary>
        private void SetCurrentFrame(int newFrame)
        {
            lock (this)
            {
                if (gameInformation == null) return;

                if (frame >= newFrame)
                {
                    battleState = new BattleState(gameConfiguration, gameInformation, null);
                    frame = 0;
                } 

                for (int f = frame; f < newFrame; f++)
                {
                    // At the first frame of each session, every machine gets a new queue from that
                    // session's instructions: with a length of 10, going to frame 25 loads
                    // sessions 0, 1 and 2 at frames 0, 10 and 20. The highest f is one below the
                    // maximum, so the session index stays within the table.
                    if (f % gameConfiguration.sessionLength == 0)
                    {
                        MachineInstructionQueue[] queues = new MachineInstructionQueue[gameInformation.numberOfMachines];
                        for (int i = 0; i < queues.Length; i++)
                        {
                            queues[i] = new MachineInstructionQueue();
                            queues[i].SetInstructions(instructions[f / gameConfiguration.sessionLength, i]);
                        }
                        battleState.SetMachineInstructionQueues(queues);
                    }
                    battleState.RunFrame();
                }
                frame = newFrame;

                textBox_Frame.Text = frame + "/" + (gameInformation.sessionLimit * gameConfiguration.sessionLength);

                pictureBox_Map.Invalidate();
            }
        }

        private void hScrollBar_CurrentFrame_ValueChanged(object sender, EventArgs e)
        {
            // Every change of position, including those made by the session buttons, goes through
            // this single replay path.
            SetCurrentFrame(hScrollBar_CurrentFrame.Value);
        }

        private void checkBox_ResultVisibled_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox_Map.Invalidate();
        }

        /// <summary>
        /// With a session length of 10, frame 23 jumps to 30 and frame 30 jumps to 40.
        /// </summary>
        private void button_NextSession_Click(object sender, EventArgs e)
        {
            try
            {
                // Jumps to the next multiple of the session length. Past the scrollbar maximum the setter
                // throws, and the exception is swallowed, so the button does nothing at the end.
                hScrollBar_CurrentFrame.Value = (frame / gameConfiguration.sessionLength + 1) * gameConfiguration.sessionLength;
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// With a session length of 10, frame 30 goes to 20, but frame 23 goes to 10, the start of
        /// the session before the current one.
        /// </summary>
        private void button_PreviousSession_Click(object sender, EventArgs e)
        {
            try
            {
                // Within the first session the target is negative. The setter throws, and the
                // exception is swallowed, so nothing happens.
                hScrollBar_CurrentFrame.Value = (frame / gameConfiguration.sessionLength - 1) * gameConfiguration.sessionLength;
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        private void BelvaliaLogPlayerForm_Load(object sender, EventArgs e)
        {
            // Element 0 is the program itself, so a log path passed as the first argument is
            // opened at startup.
            string[] args = System.Environment.GetCommandLineArgs();
            if (args.Length >= 2) LoadLog(args[1]);
        }
    }
}
