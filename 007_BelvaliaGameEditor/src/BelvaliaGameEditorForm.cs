/*
 * A Windows Forms editor for a six-team hexagonal game. The user paints a 41 by 41 map and places
 * three starting pieces per team, and each left-click edit is copied to the five other sixfold
 * rotations. The result is saved or loaded as a text file, or sent to a server to create the game.
 * The map cells, the 18 starting positions and currentColor are shared by the mouse, paint, save,
 * open and create handlers. The constructor builds defaults and reads contest credentials from the
 * command line. The Load handler then fills the team boxes from a local file, a download or
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Belvalia;
using Belvalia.Extension;
using Belvalia.Message;
using Belvalia.Web;
using Belvalia.Config;

namespace BelvaliaGameEditor
{
	public partial class BelvaliaGameEditorForm : Form
	{
		/// <summary>
		/// Selected brush. Values 0 to 4 are territory values, and (team + 1) * 5 + piece picks
		/// starting piece 0–2 of team 0–5, so 16 means team 2, piece 1. The value is also the
		/// palette tile index: row currentColor / 5, column currentColor % 5.
		/// </summary>
		public int currentColor;
		public Map map;
		/// <summary>
		/// Eighteen cell indices (row * map.width + column); entry team * 3 + piece holds that
		/// piece's starting cell.
		/// </summary>
		public int[] initialPositions;
		public ComboBox[] comboBox_Team;
		/// <summary>
		/// Set when the password came from the command line; a successful create then closes the
		/// form.
		/// </summary>
		bool startedAutomatically;
		String teamAccountsFileName = "teamaccounts.dat";
		Team[] teams;

		public BelvaliaGameEditorForm()
		{
			Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(GeneralConfig.GetLanguage());
			InitializeComponent();

			textBox_GameTitle.Text = "Test Game";

			// Each entry shows the number with number * 3 seconds written as minutes and seconds,
			// so 200 reads "200 (10:00)".
			comboBox_SessionLimit.Items.Add(new Session(10));
			comboBox_SessionLimit.Items.Add(new Session(20));
			comboBox_SessionLimit.Items.Add(new Session(40));
			comboBox_SessionLimit.Items.Add(new Session(60));
			comboBox_SessionLimit.Items.Add(new Session(80));
			comboBox_SessionLimit.Items.Add(new Session(100));
			comboBox_SessionLimit.Items.Add(new Session(120));
			comboBox_SessionLimit.Items.Add(new Session(140));
			comboBox_SessionLimit.Items.Add(new Session(160));
			comboBox_SessionLimit.Items.Add(new Session(180));
			comboBox_SessionLimit.Items.Add(new Session(200));
			comboBox_SessionLimit.Items.Add(new Session(220));
			comboBox_SessionLimit.Items.Add(new Session(240));
			comboBox_SessionLimit.Items.Add(new Session(260));
			comboBox_SessionLimit.Items.Add(new Session(280));
			comboBox_SessionLimit.Items.Add(new Session(300));
			comboBox_SessionLimit.Items.Add(new Session(600));
			comboBox_SessionLimit.Items.Add(new Session(1200));

			try
			{
				// Falls back to the first entry, then moves to 200 when that entry is present.
				comboBox_SessionLimit.SelectedIndex = 0;
				for (int i = 0; i < comboBox_SessionLimit.Items.Count; i++)
					if (((Session)comboBox_SessionLimit.Items[i]).number == 200)
						comboBox_SessionLimit.SelectedIndex = i;
			}
			catch (Exception) { }

			comboBox_Team = new ComboBox[] {
				comboBox_Team1,
				comboBox_Team2,
				comboBox_Team3,
				comboBox_Team4,
				comboBox_Team5,
				comboBox_Team6
			};

			// Set Map
			this.map = new Map();
			this.map.width = 41;
			this.map.height = 41;
			this.map.cells = new int[map.width * map.height];
			// A cell is inside the hexagon when the row and column differ by at most 20. Inside
			// cells start at territory value 1, and the rest stay 0.
			for (int i = 0; i < map.height; i++)
				for (int j = 0; j < map.width; j++)
					if (j - i - 20 <= 0 && i - j - 20 <= 0)
						map.cells[i * map.width + j] = 1;

			// Set initial positions
			initialPositions = new int[6 * 3];
			// Team 0 starts on cells 0, 1 and 2 of the top row. Each next team gets the previous
			// team's cells turned one step about the centre, giving six rotated copies.
			int[] initialBasePositions = new int[] { 0, 1, 2 };
			for (int i = 0; i < 6; i++)
				for (int j = 0; j < 3; j++)
				{
					initialPositions[i * 3 + j] = initialBasePositions[j];
					initialBasePositions[j] = HexagonalMap.GetRotatedPosition(initialBasePositions[j], map.width, HexagonalMap.GetCenter(map.width, map.height), 1);
				}

			// Check for command-line arguments.
			String[] commandLineArgs = System.Environment.GetCommandLineArgs();
			// The first argument fills the contest id. A second argument, the password, locks both
			// boxes and marks the start as automatic.
			if (commandLineArgs.Length >= 2)
				textBox_ContestId.Text = commandLineArgs[1];
			if (commandLineArgs.Length >= 3)
			{
				textBox_ContestPassword.Text = commandLineArgs[2];
				textBox_ContestId.ReadOnly = true;
				textBox_ContestPassword.ReadOnly = true;
				startedAutomatically = true;
			}

			// The exit code stays 1 unless a game is created.
			System.Environment.ExitCode = 1;
		}

		private void pictureBox_Map_MouseDown(object sender, MouseEventArgs e)
		{
			// Rows are 9 pixels apart and each row is shifted 6 pixels left, so column = (X − 120
			// + row * 6) / 12. For X = 126, Y = 20 this gives row 2, column 1, which matches where
			// the Paint handler draws that cell.
			int i = e.Y / 9;
			int j = e.X - 120 + i * 6;
			// Checked before dividing because integer division rounds toward zero, so offsets −1
			// to −11 would otherwise land in column 0.
			if (j < 0) return;
			j = j / 12;
			if (j < 0 || j >= map.width) return;
			if (i < 0 || i >= map.height) return;
			// Cells outside the hexagon are not editable.
			if (j - i - 20 > 0 || i - j - 20 > 0) return;
			int position = i * map.width + j;
			if (e.Button == MouseButtons.Left)
			{
				bool changedFlag = false;
				// The clicked cell and its five rotations take the value, which keeps the map
				// sixfold symmetric.
				if (currentColor < 5) // Territory
				{
					if (map.cells[i * map.width + j] == currentColor) return;
					for (int k = 0; k < 6; k++)
					{
						if (map.cells[position] != currentColor)
						{
							map.cells[position] = currentColor;
							changedFlag = true;
						}
						position = HexagonalMap.GetRotatedPosition(position, map.width, HexagonalMap.GetCenter(map.width, map.height), 1);
					}
				}
				else // Initial position of a piece
				{
					// Undoes the brush encoding, e.g. 12 gives team 1, piece 2. Each rotation step
					// moves on to the next team modulo 6, so the same piece of every team goes to
					// the rotated cell.
					int teamIndex = currentColor / 5 - 1;
					int pieceIndex = currentColor % 5;
					for (int k = 0; k < 6; k++)
					{
						if (initialPositions[teamIndex * 3 + pieceIndex] != position)
						{
							initialPositions[teamIndex * 3 + pieceIndex] = position;
							changedFlag = true;
						}
						teamIndex = (teamIndex + 1) % 6;
						position = HexagonalMap.GetRotatedPosition(position, map.width, HexagonalMap.GetCenter(map.width, map.height), 1);
					}
				}
				// Repaints only on change, since dragging calls this handler repeatedly.
				if (changedFlag) pictureBox_Map.Invalidate();
			}
			else if (e.Button == MouseButtons.Right)
			{
				// A right click picks a brush. A starting piece on the cell wins over its
				// territory, and when several pieces share the cell, the last one in the array is
				// taken.
				bool changedFlag = false;
				bool foundInitialPosition = false;
				for (int k = 0; k < initialPositions.Length; k++)
				{
					if (position == initialPositions[k])
					{
						foundInitialPosition = true;
						if (currentColor != (k / 3 + 1) * 5 + k % 3)
						{
							currentColor = (k / 3 + 1) * 5 + k % 3;
							changedFlag = true;
						}
					}
				}
				if (!foundInitialPosition && currentColor != map.cells[position])
				{
					currentColor = map.cells[position];
					changedFlag = true;
				}
				if (changedFlag)
					pictureBox_CurrentColor.Invalidate();
			}
		}

		private void pictureBox_Pallet_MouseDown(object sender, MouseEventArgs e)
		{
			// The palette is a grid of 12-pixel tiles, 5 columns by 7 rows. Row 0 holds territory
			// values 0–4, and rows 1–6 hold each team's pieces in columns 0–2; clicks on any other
			// tile are ignored.
			int x = e.X / 12, y = e.Y / 12;
			if (x < 0 || x >= 5 || y < 0 || y >= 7) return;
			if (y == 0)
				currentColor = x;
			else if (x < 3)
				currentColor = y * 5 + x;
			else return;

			pictureBox_CurrentColor.Invalidate();
		}

		private void pictureBox_CurrentColor_Paint(object sender, PaintEventArgs e)
		{
			// Draws the palette tile addressed by the brush encoding.
			e.Graphics.DrawImage(pictureBox_Pallet.Image, new Rectangle(0, 0, 12, 12), new Rectangle((currentColor % 5) * 12, (currentColor / 5) * 12, 12, 12), GraphicsUnit.Pixel);
		}

		private void pictureBox_Map_Paint(object sender, PaintEventArgs e)
		{
			// Cells use the same skewed layout that MouseDown inverts, taking tiles from palette
			// row 0. Pieces are drawn afterwards so they lie on top of the territory.
			for (int i = 0; i < map.height; i++)
				for (int j = 0; j < map.width; j++)
				{
					int value = map.cells[i * map.width + j];
					e.Graphics.DrawImage(pictureBox_Pallet.Image,
						new Rectangle(120 + j * 12 - i * 6, i * 9, 12, 12),
						new Rectangle(value * 12, 0, 12, 12), GraphicsUnit.Pixel);
				}
			for (int i = 0; i < 6 * 3; i++)
			{
				int position = initialPositions[i], x = position % map.width, y = position / map.width;
				e.Graphics.DrawImage(pictureBox_Pallet.Image,
					new Rectangle(120 + x * 12 - y * 6, y * 9, 12, 12),
					new Rectangle((i % 3) * 12, (i / 3 + 1) * 12, 12, 12), GraphicsUnit.Pixel);
			}
		}

		private void pictureBox_Map_MouseMove(object sender, MouseEventArgs e)
		{
			// Dragging with either button repeats the click action on each cell passed over.
			if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
				pictureBox_Map_MouseDown(sender, e);
		}

		private void button_Save_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Game Information|*.txt";
			saveFileDialog.FileName = this.textBox_GameTitle.Text + ".txt";
			saveFileDialog.RestoreDirectory = true;
			// File layout: the title, then the session number, then for each of the six teams its
			// team id and a line of three positions, then one line per map row of space-separated
			// cell values. button_Open_Click reads the same order.
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
				try
				{
					// The writer is closed even when a write fails.
					using (StreamWriter streamWriter = new StreamWriter(saveFileDialog.FileName))
					{
						streamWriter.WriteLine(this.textBox_GameTitle.Text);
						streamWriter.WriteLine(((Session)this.comboBox_SessionLimit.SelectedItem).number);
						for (int i = 0; i < comboBox_Team.Length; i++)
						{
							streamWriter.WriteLine(((Team)comboBox_Team[i].SelectedItem).teamId);
							streamWriter.WriteLine(initialPositions[i * 3] + " " + initialPositions[i * 3 + 1] + " " + initialPositions[i * 3 + 2]);
						}
						for (int i = 0; i < map.height; i++)
						{
							streamWriter.Write(map.cells[i * map.width]);
							for (int j = 1; j < map.width; j++)
								streamWriter.Write(" " + map.cells[i * map.width + j]);
							streamWriter.WriteLine();
						}
					}
				}
				catch (IOException)
				{
					MessageBox.Show(Messages.FailedToSaveTheFile);
				}
		}

		private void button_Open_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "Game Information|*.txt";
			openFileDialog.RestoreDirectory = true;
			StreamReader streamReader = null;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
				try
				{
					streamReader = new StreamReader(openFileDialog.FileName);
					// The title, positions and map are read into copies and taken only once the
					// whole file has been read, so a broken file leaves them as they were.
					string gameTitle = streamReader.ReadLine();
					int[] positions = new int[initialPositions.Length], cells = new int[map.cells.Length];
					// Unlike the title, positions and map, the session and team selections are
					// applied as they are read, and they keep their new values if a later line
					// fails. A number missing from the list leaves the selection unchanged.
					int sessionLimit = int.Parse(streamReader.ReadLine());
					for (int i = 0; i < this.comboBox_SessionLimit.Items.Count; i++)
						if (((Session)this.comboBox_SessionLimit.Items[i]).number == sessionLimit)
							this.comboBox_SessionLimit.SelectedIndex = i;
					for (int i = 0; i < this.comboBox_Team.Length; i++)
					{
						int teamId = int.Parse(streamReader.ReadLine());
						for (int j = 0; j < this.comboBox_Team[i].Items.Count; j++)
							if (((Team)this.comboBox_Team[i].Items[j]).teamId == teamId)
								this.comboBox_Team[i].SelectedIndex = j;
						// Only the first three values are used; a shorter line throws and ends up
						// in the catch.
						string[] values = streamReader.ReadLine().Split(new char[] { ' ' });
						for (int j = 0; j < 3; j++)
							positions[i * 3 + j] = int.Parse(values[j]);
					}
					for (int i = 0; i < map.height; i++)
					{
						string[] values = streamReader.ReadLine().Split(new char[] { ' ' });
						for (int j = 0; j < map.width; j++)
							cells[i * map.width + j] = int.Parse(values[j]);
					}
					streamReader.Close();
					this.textBox_GameTitle.Text = gameTitle;
					initialPositions = positions;
					map.cells = cells;
					this.pictureBox_Map.Invalidate();
				}
				catch (Exception)
				{
					if (streamReader != null) streamReader.Close();
					MessageBox.Show(Messages.FailedToLoadTheFile);
				}
		}

		private void button_CreateGame_Click(object sender, EventArgs e)
		{
			//Insert the map
			button_CreateGame.Enabled = false;
			HttpRequester httpRequester = new HttpRequester(GeneralConfig.GetUrlPrefix());
			int[] idOfActualTeams = new int[this.comboBox_Team.Length];
			for (int i = 0; i < idOfActualTeams.Length; i++)
				idOfActualTeams[i] = ((Team)comboBox_Team[i].SelectedItem).teamId;
			string result = httpRequester.sendGameInformation(textBox_ContestId.Text, textBox_ContestPassword.Text,
				textBox_GameTitle.Text, ((Session)comboBox_SessionLimit.SelectedItem).number, map, idOfActualTeams, initialPositions);
			string resultText = GetCreatingResult(result);
			if (resultText == "")
			{
				MessageBox.Show(Messages.TheGameHasBeenCreated, this.Text);
				System.Environment.ExitCode = 0;
				if (startedAutomatically)
					Close();
			}
			else MessageBox.Show(Messages.FailedToCreateTheGame + "\r\n" + resultText, this.Text);
			button_CreateGame.Enabled = true;
		}

		// With a guarantee that result is a OK response or an error message
		string GetCreatingResult(string result)
		{
			if (result == null || result == "" || result == "connection error")
				return "connection error";
			if (result == "time out")
				return "time out";

			// A reply with an h1 heading counts as an error page, and its body, with every tag
			// turned into a line break, becomes the message. Any other parsed reply means success.
			KXmlReader xmlReader = KXmlReader.CreateFromString(result);
			if (xmlReader.lookup("/html/body/h1") != null)
				return Regex.Replace(xmlReader.lookup("/html/body"), "<[^>]*>", "\r\n");

			return "";
		}



		private void button_Close_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void SetTeamsOnComboBox()
		{
			// Each box gets every team, and box i defaults to team i so different teams are
			// preselected. With fewer teams the box falls back to the first one; with no teams the
			// selection stays empty.
			for (int i = 0; i < comboBox_Team.Length; i++)
			{
				comboBox_Team[i].Items.Clear();
				for (int j = 0; j < teams.Length; j++)
					comboBox_Team[i].Items.Add(teams[j]);
				try { comboBox_Team[i].SelectedIndex = i; }
				catch (Exception)
				{
					try { comboBox_Team[i].SelectedIndex = 0; }
					catch (Exception) { }
				}
			}
		}

		private bool DownloadTeamAccounts()
		{
			// Team names come from the first select element found in a table cell of the page's
			// form: each option's numeric value becomes the team id and its text the name.
			// completeFlag ends all three loops after that select.
			HttpRequester httpRequester = new HttpRequester(GeneralConfig.GetUrlPrefix());
			string result = httpRequester.DownloadCreateGame();
			if (result == null || result == "" || result == "connection error" || result == "time out")
			{
				MessageBox.Show(Messages.FailedToDownloadTheTeamAccounts, this.Text);
				return false;
			}

			List<Team> teamList = new List<Team>();
			KXmlReader xmlReader = KXmlReader.CreateFromString(result);
			bool completeFlag = false;

			foreach (KXmlReader tableReader in xmlReader.findObject("/html/body/form/table"))
			{
				if (completeFlag) break;
				foreach (KXmlReader rowReader in tableReader.findObject("/root/tr"))
				{
					if (completeFlag) break;
					foreach (KXmlReader cellReader in rowReader.findObject("/root/td"))
					{
						if (completeFlag) break;
						string selectTag = cellReader.lookup("/root/select");
						if (selectTag != null)
						{
							Regex regex = new Regex("<option value=\"([0-9]*)\"[^>]*>([^<]*?)</option>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
							MatchCollection matchCollection = regex.Matches(selectTag);

							foreach (Match match in matchCollection)
								teamList.Add(new Team(int.Parse(match.Groups[1].Value), match.Groups[2].Value));
							completeFlag = true;
						}
					}
				}
			}
			if (teamList.Count == 0)
			{
				MessageBox.Show(Messages.FailedToDownloadTheTeamAccounts, this.Text);
				return false;
			}
			// The downloaded list replaces teams and is written to the local file; refilling the
			// boxes is left to the caller.
			teams = teamList.ToArray();
			SaveTeamAccounts(this.teamAccountsFileName);
			return true;
		}

		/// <summary>
		/// Reads pairs of lines, an id and then a name, and drops a final id that has no name line.
		/// Any read or parse error returns false and leaves teams unchanged.
		/// </summary>
		private bool LoadTeamAccounts(String fileName)
		{
			StreamReader fileReader = null;
			try
			{
				fileReader = new StreamReader(fileName);
				List<Team> teamList = new List<Team>();
				while (!fileReader.EndOfStream)
				{
					int teamId = int.Parse(fileReader.ReadLine());
					if (!fileReader.EndOfStream)
						teamList.Add(new Team(teamId, fileReader.ReadLine()));
				}
				fileReader.Close();
				teams = teamList.ToArray();
			}
			catch (Exception) {
				if (fileReader != null) fileReader.Close();
				return false;
			}
			// An empty file holds no team to select, so it counts as no file.
			return teams.Length > 0;
		}
		/// <summary>
		/// Writes the same id and name pairs that LoadTeamAccounts reads; DownloadTeamAccounts
		/// ignores the returned flag.
		/// </summary>
		private bool SaveTeamAccounts(String fileName)
		{
			try
			{
				StreamWriter fileWriter = new StreamWriter(fileName);
				for (int i = 0; i < teams.Length; i++)
				{
					fileWriter.WriteLine(teams[i].teamId);
					fileWriter.WriteLine(teams[i].str);
				}
				fileWriter.Close();
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		void BelvaliaGameEditorForm_Load(object sender, EventArgs e)
		{
			// Tries the saved file first, then offers a download. If the user declines or the
			// download fails, 1000 placeholder teams with ids 1 to 1000 are used, and the boxes
			// are filled from whichever source was set.
			if (!LoadTeamAccounts(this.teamAccountsFileName))
			{
				bool downloadFlag = false;
				if (MessageBox.Show(Messages.DownloadTheTeamAccounts, this.Text, MessageBoxButtons.OKCancel) == DialogResult.OK)
					downloadFlag = true;
				if (!(downloadFlag && DownloadTeamAccounts()))
				{
					teams = new Team[1000];
					for (int i = 0; i < teams.Length; i++)
						teams[i] = new Team(i + 1, "(" + Messages.TeamId + ":" + (i + 1) + ")");
				}
			}
			SetTeamsOnComboBox();
		}

		void button_DownloadTeamAccounts_Click(object sender, EventArgs e)
		{
			button_DownloadTeamAccounts.Enabled = false;
			// On failure the boxes keep their current list and selections.
			if (DownloadTeamAccounts())
				SetTeamsOnComboBox();
			button_DownloadTeamAccounts.Enabled = true;
		}
	}
}
