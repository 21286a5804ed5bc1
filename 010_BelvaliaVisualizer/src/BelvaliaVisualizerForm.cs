/*
 * Replays a contest fetched from the web on an isometric map. Connect calls Initialize, which
 * prepares a SynchronizedWebGameProcessor, reads the game information and starts the 16 ms update
 * timer. Each tick starts a background thread to fetch the next session when none is running. It
 * also copies each newly arrived session's instruction queues under a lock on the processor, then
 * runs frames of a local battle state up to a clock kept about one second behind the latest
 * session. Paint draws either that replayed state or the processor's own state, and a ranking once
 * a Result exists.
 */
namespace BelvaliaVisualizer {
	using System;
	using System.Drawing;
	using System.Threading;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Belvalia;
	using Belvalia.Web;
	using Belvalia.Config;
	using Belvalia.Message;

	public class BelvaliaVisualizerForm : Form {
		private IContainer components;
		private Label label_ContestId;
		private TextBox textBox_ContestId;
		private TextBox textBox_ContestPassword;
		private Label label_Passward;
		private PictureBox pictureBox_Map;
		private PictureBox pictureBox_Pallet;
		private Button button_Connect;
		private System.Windows.Forms.Timer timer_Update;
		private Button button_Exit;
		private CheckBox checkBox_ShowFrameProcess;
		private Label label_Output;
		private Button button_Reset;

		/// <summary>
		/// Created in Initialize; the tick reads its sessionNumber and battle state and locks on it
		/// while taking in a session.
		/// </summary>
		private SynchronizedWebGameProcessor synchronizedGameProcessor;

		/// <summary>
		/// Handed to each fetch thread; the tick clones its entries into allInstructions once for
		/// each new session.
		/// </summary>
		private MachineInstructionQueue[] instructionQueues;
		/// <summary>
		/// Indexed by session number and sized sessionLimit + 1, so sessions 1 to sessionLimit each
		/// have a row; row 0 is never filled.
		/// </summary>
		private MachineInstructionQueue[][] allInstructions;
		/// <summary>
		/// True once a row of allInstructions has been copied, so each session is copied only once
		/// and playback knows whether it may enter that session.
		/// </summary>
		private bool[] instructionValidity;

		private GameInformation gameInformation;
		private GameConfiguration gameConfiguration;

		/// <summary>
		/// The state Paint draws; on every paint it is set to either frameBattleState or the
		/// processor's state.
		/// </summary>
		private BattleState battleState;
		/// <summary>
		/// Replayed locally one frame at a time from the stored instructions.
		/// </summary>
		private BattleState frameBattleState;

		private Thread thread;

		/// <summary>
		/// Built once after the last session arrives; while it is non-null, Paint may switch to the
		/// ranking view.
		/// </summary>
		private Result result;

		/// <summary>
		/// previousTime is the last TickCount, currentTime is the playback clock in ms, and frame
		/// counts the frames already run on frameBattleState.
		/// </summary>
		private int previousTime;
		private int currentTime;
		private int frame;

		/// <summary>
		/// Latest session number read from the processor; 0 until the first session arrives.
		/// </summary>
		private int synchronizedSession;

		protected override void Dispose( bool disposing ) {
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( BelvaliaVisualizerForm ) );
			this.label_ContestId = new System.Windows.Forms.Label();
			this.textBox_ContestId = new System.Windows.Forms.TextBox();
			this.textBox_ContestPassword = new System.Windows.Forms.TextBox();
			this.label_Passward = new System.Windows.Forms.Label();
			this.pictureBox_Map = new System.Windows.Forms.PictureBox();
			this.pictureBox_Pallet = new System.Windows.Forms.PictureBox();
			this.button_Connect = new System.Windows.Forms.Button();
			this.timer_Update = new System.Windows.Forms.Timer( this.components );
			this.button_Exit = new System.Windows.Forms.Button();
			this.checkBox_ShowFrameProcess = new System.Windows.Forms.CheckBox();
			this.label_Output = new System.Windows.Forms.Label();
			this.button_Reset = new System.Windows.Forms.Button();
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox_Map ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox_Pallet ) ).BeginInit();
			this.SuspendLayout();
			// 
			// label_ContestId
			// 
			this.label_ContestId.AccessibleDescription = null;
			this.label_ContestId.AccessibleName = null;
			resources.ApplyResources( this.label_ContestId, "label_ContestId" );
			this.label_ContestId.Font = null;
			this.label_ContestId.Name = "label_ContestId";
			// 
			// textBox_ContestId
			// 
			this.textBox_ContestId.AccessibleDescription = null;
			this.textBox_ContestId.AccessibleName = null;
			resources.ApplyResources( this.textBox_ContestId, "textBox_ContestId" );
			this.textBox_ContestId.BackgroundImage = null;
			this.textBox_ContestId.Font = null;
			this.textBox_ContestId.Name = "textBox_ContestId";
			// 
			// textBox_ContestPassword
			// 
			this.textBox_ContestPassword.AccessibleDescription = null;
			this.textBox_ContestPassword.AccessibleName = null;
			resources.ApplyResources( this.textBox_ContestPassword, "textBox_ContestPassword" );
			this.textBox_ContestPassword.BackgroundImage = null;
			this.textBox_ContestPassword.Font = null;
			this.textBox_ContestPassword.Name = "textBox_ContestPassword";
			// 
			// label_Passward
			// 
			this.label_Passward.AccessibleDescription = null;
			this.label_Passward.AccessibleName = null;
			resources.ApplyResources( this.label_Passward, "label_Passward" );
			this.label_Passward.Font = null;
			this.label_Passward.Name = "label_Passward";
			// 
			// pictureBox_Map
			// 
			this.pictureBox_Map.AccessibleDescription = null;
			this.pictureBox_Map.AccessibleName = null;
			resources.ApplyResources( this.pictureBox_Map, "pictureBox_Map" );
			this.pictureBox_Map.BackColor = System.Drawing.Color.Black;
			this.pictureBox_Map.BackgroundImage = null;
			this.pictureBox_Map.Font = null;
			this.pictureBox_Map.ImageLocation = null;
			this.pictureBox_Map.Name = "pictureBox_Map";
			this.pictureBox_Map.TabStop = false;
			this.pictureBox_Map.Paint += new System.Windows.Forms.PaintEventHandler( this.pictureBox_Map_Paint );
			// 
			// pictureBox_Pallet
			// 
			this.pictureBox_Pallet.AccessibleDescription = null;
			this.pictureBox_Pallet.AccessibleName = null;
			resources.ApplyResources( this.pictureBox_Pallet, "pictureBox_Pallet" );
			this.pictureBox_Pallet.BackColor = System.Drawing.Color.Black;
			this.pictureBox_Pallet.BackgroundImage = null;
			this.pictureBox_Pallet.Font = null;
			this.pictureBox_Pallet.ImageLocation = null;
			this.pictureBox_Pallet.Name = "pictureBox_Pallet";
			this.pictureBox_Pallet.TabStop = false;
			// 
			// button_Connect
			// 
			this.button_Connect.AccessibleDescription = null;
			this.button_Connect.AccessibleName = null;
			resources.ApplyResources( this.button_Connect, "button_Connect" );
			this.button_Connect.BackgroundImage = null;
			this.button_Connect.Font = null;
			this.button_Connect.Name = "button_Connect";
			this.button_Connect.UseVisualStyleBackColor = true;
			this.button_Connect.Click += new System.EventHandler( this.button_Connect_Click );
			// 
			// timer_Update
			// 
			this.timer_Update.Interval = 16;
			this.timer_Update.Tick += new System.EventHandler( this.timer_Update_Tick );
			// 
			// button_Exit
			// 
			this.button_Exit.AccessibleDescription = null;
			this.button_Exit.AccessibleName = null;
			resources.ApplyResources( this.button_Exit, "button_Exit" );
			this.button_Exit.BackgroundImage = null;
			this.button_Exit.Font = null;
			this.button_Exit.Name = "button_Exit";
			this.button_Exit.UseVisualStyleBackColor = true;
			this.button_Exit.Click += new System.EventHandler( this.button_Exit_Click );
			// 
			// checkBox_ShowFrameProcess
			// 
			this.checkBox_ShowFrameProcess.AccessibleDescription = null;
			this.checkBox_ShowFrameProcess.AccessibleName = null;
			resources.ApplyResources( this.checkBox_ShowFrameProcess, "checkBox_ShowFrameProcess" );
			this.checkBox_ShowFrameProcess.BackgroundImage = null;
			this.checkBox_ShowFrameProcess.Checked = true;
			this.checkBox_ShowFrameProcess.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_ShowFrameProcess.Font = null;
			this.checkBox_ShowFrameProcess.Name = "checkBox_ShowFrameProcess";
			this.checkBox_ShowFrameProcess.UseVisualStyleBackColor = true;
			// 
			// label_Output
			// 
			this.label_Output.AccessibleDescription = null;
			this.label_Output.AccessibleName = null;
			resources.ApplyResources( this.label_Output, "label_Output" );
			this.label_Output.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_Output.Font = null;
			this.label_Output.Name = "label_Output";
			// 
			// button_Reset
			// 
			this.button_Reset.AccessibleDescription = null;
			this.button_Reset.AccessibleName = null;
			resources.ApplyResources( this.button_Reset, "button_Reset" );
			this.button_Reset.BackgroundImage = null;
			this.button_Reset.Font = null;
			this.button_Reset.Name = "button_Reset";
			this.button_Reset.UseVisualStyleBackColor = true;
			this.button_Reset.Click += new System.EventHandler( this.button_Reset_Click );
			// 
			// BelvaliaVisualizerForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add( this.button_Reset );
			this.Controls.Add( this.label_Output );
			this.Controls.Add( this.checkBox_ShowFrameProcess );
			this.Controls.Add( this.button_Exit );
			this.Controls.Add( this.button_Connect );
			this.Controls.Add( this.pictureBox_Pallet );
			this.Controls.Add( this.pictureBox_Map );
			this.Controls.Add( this.textBox_ContestPassword );
			this.Controls.Add( this.label_Passward );
			this.Controls.Add( this.textBox_ContestId );
			this.Controls.Add( this.label_ContestId );
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = null;
			this.MaximizeBox = false;
			this.Name = "BelvaliaVisualizerForm";
			this.Load += new System.EventHandler( this.BelvaliaVisualizerForm_Load );
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox_Map ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.pictureBox_Pallet ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		public BelvaliaVisualizerForm() {
			// Set before InitializeComponent so that ApplyResources loads the control texts for
			// the configured language.
			Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture( GeneralConfig.GetLanguage() );

			InitializeComponent();
		}

		private void Initialize() {
			gameConfiguration = new GameConfiguration();

			label_Output.Text = Messages.LoadingGameInformation;

			// An empty or non-numeric contest ID fails the connection, and Connect stays enabled.
			int contestId;
			if ( !int.TryParse( textBox_ContestId.Text, out contestId ) ) {
				label_Output.Text = Messages.FailedToConnect;
				return;
			}
			DataWebReadonlyPipeline pipeline = new DataWebReadonlyPipeline( contestId, textBox_ContestPassword.Text, GeneralConfig.GetUrlPrefix() );

			synchronizedGameProcessor = new SynchronizedWebGameProcessor( gameConfiguration, pipeline, null );
			// Prepare runs before the game information is read; both battle states are built from
			// that information.
			synchronizedGameProcessor.Prepare();
			gameInformation = synchronizedGameProcessor.GetGameInformation();

			battleState = new BattleState( gameConfiguration, gameInformation, null );

			synchronizedGameProcessor.StartGame();

			frameBattleState = new BattleState( gameConfiguration, gameInformation, null );

			// The inputs stay locked while connected; Reset unlocks them.
			textBox_ContestId.ReadOnly = true;
			textBox_ContestPassword.ReadOnly = true;
			textBox_ContestPassword.UseSystemPasswordChar = true;

			button_Connect.Enabled = false;

			timer_Update.Enabled = true;
			button_Reset.Enabled = true;

			// Restarts the clock from now so that the first tick's delta is near zero.
			previousTime = Environment.TickCount;
			currentTime = 0;
			result = null;
			frame = 0;
			synchronizedSession = 0;

			allInstructions = new MachineInstructionQueue[gameInformation.sessionLimit + 1][];
			instructionValidity = new bool[gameInformation.sessionLimit + 1];

			for ( int i = 0; i < allInstructions.Length; i++ ) {
				allInstructions[i] = new MachineInstructionQueue[gameInformation.numberOfMachines];
				instructionValidity[i] = false;
			}

			// Entries start null; the tick copies them only after the processor reports a session
			// above 0.
			instructionQueues = new MachineInstructionQueue[gameInformation.numberOfMachines];

			label_Output.Text = Messages.WaitingForTheGameToStart;
		}

		private void button_Connect_Click( object sender, EventArgs e ) {
			Initialize();
		}

		private void timer_Update_Tick( object sender, EventArgs e ) {
			int time = Environment.TickCount;
			// TickCount is an int that wraps, and unchecked subtraction still gives the right
			// delta across a wrap.
			int deltaTime = time - previousTime;
			previousTime = time;
			currentTime += deltaTime;

			// Until the first session arrives, the clock is held at -1000 ms, so showFrame is
			// negative and no frame runs; playback then starts one second after session 1 arrives.
			if ( synchronizedSession == 0 ) {
				currentTime = -1000;
			}

			// The clock may not pass the end of the latest received session. At 60 frames a
			// second, 3000 ms is 180 frames, so with session 2 received the cap is 6000 ms, or
			// frame 360.
			if ( currentTime > synchronizedSession * 3000 ) {
				currentTime = synchronizedSession * 3000;
			}

			// At 60 frames per second, a clock of 1500 ms gives frame 90.
			int showFrame = currentTime * 60 / 1000;

			// Only one fetch thread runs at a time, and a new one starts after the previous one
			// ends, until the last session is reached.
			if ( synchronizedSession < gameInformation.sessionLimit ) {
				if ( thread == null || !thread.IsAlive ) {
					pictureBox_Map.Invalidate();
					thread = new Thread( new GetBattleStateThread( synchronizedGameProcessor, instructionQueues ).Run );
					thread.Start();
				}
			}

			// Locks the object the fetch thread was given while reading its session number and the
			// shared queues.
			lock ( synchronizedGameProcessor ) {

				if ( synchronizedGameProcessor.sessionNumber > 0 ) {
					if ( !instructionValidity[synchronizedGameProcessor.sessionNumber] ) {
						for ( int i = 0; i < instructionQueues.Length; i++ ) {
							// Cloned so that the stored queues stay apart from instructionQueues,
							// which the next fetch thread receives again.
							allInstructions[synchronizedGameProcessor.sessionNumber][i] = instructionQueues[i].Clone();
						}

						instructionValidity[synchronizedGameProcessor.sessionNumber] = true;
					}

					synchronizedSession = synchronizedGameProcessor.sessionNumber;

					if ( synchronizedSession < 0 ) {
						synchronizedSession = 0;
					}
				}

				// Runs every frame the clock has made due, so a late tick runs several frames at
				// once.
				while ( showFrame > frame ) {
					// Each session boundary starts a session; with 180 frames a session, frame 180
					// uses the instructions stored for session 2.
					if ( frame % gameConfiguration.sessionLength == 0 ) {
						// If the next session's instructions have not arrived, the frame state is
						// reset to the server's state. The clock is then pulled back 4000 ms, one
						// 3000 ms session and one second, so that once the next session arrives
						// playback trails it by about one second, as at startup.
						if ( !instructionValidity[frame / gameConfiguration.sessionLength + 1] ) {
							synchronizedGameProcessor.GetBattleState().CopyStates( frameBattleState );
							frame = synchronizedSession * gameConfiguration.sessionLength;
							currentTime = synchronizedSession * 3000 - 4000;

							label_Output.Text = Messages.Synchronizing;
							pictureBox_Map.Invalidate();

							break;
						}

						if ( allInstructions[frame / gameConfiguration.sessionLength + 1] != null ) {
							// Loads this session's queues into the replayed state before its first
							// frame runs.
							frameBattleState.SetMachineInstructionQueues( allInstructions[frame / gameConfiguration.sessionLength + 1] );
						}

						// Clears the Synchronizing message once playback can go on.
						label_Output.Text = "";
					}

					frameBattleState.RunFrame();
					frame++;

					pictureBox_Map.Invalidate();
				}
			}

			// Built once, from the processor's final state, when the last session has been
			// received.
			if ( synchronizedSession >= gameInformation.sessionLimit && result == null ) {
				result = new Result( gameInformation, synchronizedGameProcessor.GetBattleState() );
				pictureBox_Map.Invalidate();
			}
		}

		private void pictureBox_Map_Paint( object sender, PaintEventArgs e ) {
			// Nothing is drawn before a successful connect.
			if ( gameInformation == null ) {
				return;
			}

			if ( battleState == null ) {
				battleState = new BattleState( new GameConfiguration(), gameInformation, null );
			}

			bool showFrame = checkBox_ShowFrameProcess.Checked;
			// The ranking shows once the result exists and either playback has passed the last
			// session or frame view is off.
			bool showResult = result != null && ( frame / gameConfiguration.sessionLength >= gameInformation.sessionLimit || !showFrame );

			if ( showFrame ) {
				battleState = frameBattleState;
			} else {
				battleState = synchronizedGameProcessor.GetBattleState();
			}

			Map map = gameInformation.map;

			// Cells are laid out isometrically: each row moves 9 px down and 6 px left, and each
			// column 12 px right, so cell (2, 1) lands at (138, 33).
			for ( int y = 0; y < map.height; y++ ) {
				for ( int x = 0; x < map.width; x++ ) {
					int cellId = map.cells[y * map.width + x];

					if ( cellId > 0 ) {
						// Row 0 of the pallet holds terrain tiles, one 12 px column per cell id;
						// id 0 draws nothing.
						e.Graphics.DrawImage( pictureBox_Pallet.Image, new Rectangle( 120 + x * 12 - y * 6, 24 + y * 9, 12, 12 ), new Rectangle( cellId * 12, 0, 12, 12 ), GraphicsUnit.Pixel );
					}

					if ( battleState.provisionStates[y * map.width + x].quantityOfWater > 0 ) {
						int courtId = battleState.provisionStates[y * map.width + x].courtId;
						int quantityOfWater = battleState.provisionStates[y * map.width + x].quantityOfWater;

						// Water has four sprite levels, one column each, in the row at y = 84 + 12
						// per court; any amount above 4 uses the fourth.
						if ( quantityOfWater > 4 ) {
							quantityOfWater = 4;
						}

						e.Graphics.DrawImage( pictureBox_Pallet.Image, new Rectangle( 120 + x * 12 - y * 6, 24 + y * 9, 12, 12 ), new Rectangle( ( quantityOfWater - 1 ) * 12, 84 + ( courtId - 1 ) * 12, 12, 12 ), GraphicsUnit.Pixel );
					}
				}
			}

			if ( !showResult ) {
				// Draws 18 machines with three sprites per team row, lifted 4 px above the cell;
				// machine 4 uses column 1 of row 2.
				for ( int i = 0; i < 18; i++ ) {
					int position = battleState.machineStates[i].position;
					int x = position % map.width;
					int y = position / map.width;
					e.Graphics.DrawImage( pictureBox_Pallet.Image, new Rectangle( 120 + x * 12 - y * 6, 24 + y * 9 - 4, 12, 12 ), new Rectangle( ( i % 3 ) * 12, ( i / 3 + 1 ) * 12, 12, 12 ), GraphicsUnit.Pixel );
				}
			} else {
				// In the result view, each point cell is marked with its court's sprite from the
				// column at x = 48.
				for ( int y = 0; y < map.height; y++ ) {
					for ( int x = 0; x < map.width; x++ ) {
						int courtId = result.pointCellcourtIds[y * map.width + x];

						if ( courtId > 0 ) {
							e.Graphics.DrawImage( pictureBox_Pallet.Image, new Rectangle( 120 + x * 12 - y * 6, 24 + y * 9, 12, 12 ), new Rectangle( 48, 84 + ( courtId - 1 ) * 12, 12, 12 ), GraphicsUnit.Pixel );
						}
					}
				}
			}

			e.Graphics.DrawString( gameInformation.gameTitle, Font, Brushes.White, 8, 8 );

			if ( showFrame ) {
				// (frame + sessionLength - 1) / sessionLength rounds up. For example, frame 1 through
				// frame 180 show as session 1 when the session length is 180.
				e.Graphics.DrawString( "session: " + ( ( frame + gameConfiguration.sessionLength - 1 ) / gameConfiguration.sessionLength ) + "/" + gameInformation.sessionLimit, Font, Brushes.White, 500, 8 );
				// (frame - 1) % length + 1 runs from 1 to length within a session: frame 180 shows
				// 180 and frame 181 shows 1. Frame 0 shows 0 because the C# remainder keeps the
				// sign of the dividend.
				e.Graphics.DrawString( "frame: " + ( ( frame - 1 ) % gameConfiguration.sessionLength + 1 ) + "/" + gameConfiguration.sessionLength, Font, Brushes.White, 628, 8 );
			} else {
				// Without frame view, only the last received session number is shown.
				e.Graphics.DrawString( "session: " + synchronizedSession + "/" + gameInformation.sessionLimit, Font, Brushes.White, 500, 8 );
			}

			if ( !showResult ) {
				// Team index 0 is skipped; team i takes a 64 px block, and its machines are (i -
				// 1) * 3 + j.
				for ( int i = 1; i < gameInformation.teamIds.Length; i++ ) {
					e.Graphics.DrawImage( pictureBox_Pallet.Image, new Rectangle( 500, 24 + ( i - 1 ) * 64, 12, 12 ), new Rectangle( 24, 84 + ( i - 1 ) * 12, 12, 12 ), GraphicsUnit.Pixel );
					e.Graphics.DrawString( gameInformation.teamNames[i] + "(" + gameInformation.collegeNames[i] + ", ID:" + gameInformation.teamIds[i] + ")", Font, Brushes.White, 512, 24 + ( i - 1 ) * 64 );

					for ( int j = 0; j < 3; j++ ) {
						e.Graphics.DrawImage( pictureBox_Pallet.Image, new Rectangle( 512, 24 + ( i - 1 ) * 64 + 16 + j * 16, 12, 12 ), new Rectangle( j * 12, 12 + ( i - 1 ) * 12, 12, 12 ), GraphicsUnit.Pixel );

						if ( showFrame ) {
							e.Graphics.DrawString( "r: " + battleState.machineStates[( i - 1 ) * 3 + j].quantityOfWater, Font, Brushes.White, 528, 24 + ( i - 1 ) * 64 + 16 + j * 16 );
							e.Graphics.DrawString( "w: " + battleState.machineStates[( i - 1 ) * 3 + j].waitTime, Font, Brushes.White, 576, 24 + ( i - 1 ) * 64 + 16 + j * 16 );
							e.Graphics.DrawString( "i: " + battleState.machineInstructionQueues[( i - 1 ) * 3 + j].GetProcessedString() + "_" + battleState.machineInstructionQueues[( i - 1 ) * 3 + j].GetUnprocessedString(), Font, Brushes.White, 624, 24 + ( i - 1 ) * 64 + 16 + j * 16 );
						} else {
							e.Graphics.DrawString( "ryoma: " + battleState.machineStates[( i - 1 ) * 3 + j].quantityOfWater, Font, Brushes.White, 528, 24 + ( i - 1 ) * 64 + 16 + j * 16 );
							e.Graphics.DrawString( "carryover: " + battleState.machineStates[( i - 1 ) * 3 + j].waitTime, Font, Brushes.White, 608, 24 + ( i - 1 ) * 64 + 16 + j * 16 );
						}
					}
				}
			} else {
				// The order of scores sets the listing; each entry's courtId indexes the team name
				// arrays and picks its sprite row.
				for ( int i = 0; i < result.scores.Length; i++ ) {
					int courtId = result.scores[i].courtId;
					e.Graphics.DrawString( result.scores[i].rank + ":", Font, Brushes.White, 500, 56 + i * 48 );
					e.Graphics.DrawImage( pictureBox_Pallet.Image, new Rectangle( 512, 56 + i * 48, 12, 12 ), new Rectangle( 24, 84 + ( courtId - 1 ) * 12, 12, 12 ), GraphicsUnit.Pixel );
					e.Graphics.DrawString( gameInformation.teamNames[courtId] + "(" + gameInformation.collegeNames[courtId] + ", ID:" + gameInformation.teamIds[courtId] + ")", Font, Brushes.White, 528, 56 + i * 48 );
					e.Graphics.DrawString( Messages.Territories + ": " + result.scores[i].numberOfPointCells, Font, Brushes.White, 528, 56 + i * 48 + 16 );
					e.Graphics.DrawString( Messages.TotalProvision + ": " + result.scores[i].totalProvision, Font, Brushes.White, 624, 56 + i * 48 + 16 );
					e.Graphics.DrawString( Messages.TotalStock + ": " + result.scores[i].totalMachineWater, Font, Brushes.White, 528, 56 + i * 48 + 32 );
				}
			}
		}

		private void BelvaliaVisualizerForm_Load( object sender, EventArgs e ) {
			string[] args = Environment.GetCommandLineArgs();

			if ( args.Length >= 2 ) {
				// args[0] is the program path, so the contest ID is the first user argument.
				textBox_ContestId.Text = args[1];
			}

			if ( args.Length >= 3 ) {
				// When a password is given as well, the form connects at once.
				textBox_ContestPassword.Text = args[2];
				textBox_ContestId.ReadOnly = true;
				textBox_ContestPassword.ReadOnly = true;

				button_Connect_Click( sender, e );
			}
		}

		private void button_Exit_Click( object sender, EventArgs e ) {
			Close();
		}

		private void button_Reset_Click( object sender, EventArgs e ) {
			// Stops the timer and reopens the inputs; the old processor and states stay until the
			// next Connect replaces them in Initialize.
			textBox_ContestId.ReadOnly = false;
			textBox_ContestPassword.ReadOnly = false;
			textBox_ContestPassword.UseSystemPasswordChar = false;

			button_Connect.Enabled = true;

			timer_Update.Enabled = false;
			button_Reset.Enabled = false;

			label_Output.Text = "";
		}
	}
}
