/*
 * Runs one contest game from a Windows Forms window: the user connects with a contest ID and
 * password, loads the game information, starts a countdown, and a 10 ms timer then advances the
 * game in 3-second sessions until the game processor reports it is idle. Connect builds the
 * GameProcessor over the data pipeline with both loggers attached, Load Information prepares it
 * and opens the log files, and Start arms the timer, so the buttons are enabled in that order.
 * Each tick measures wall time with Environment.TickCount, updates the clocks, runs due sessions,
 * sends automatic-player instructions, and at game end prints maps and rankings and closes the
 * logs. Reset stops the timer, clears the display and writers and returns to the connect step.
 */
using System;
using System.Windows.Forms;

namespace BelvaliaMain
{
    public partial class BelvaliaMainForm : Form
    {
        public BelvaliaMainForm()
        {
            // The UI culture must be set before InitializeComponent, because
            // ComponentResourceManager.ApplyResources picks the localized texts and layout from
            // the current UI culture; setting it later would leave the controls in the default
            // language.
            System.Threading.Thread.CurrentThread.CurrentUICulture =
                System.Globalization.CultureInfo.CreateSpecificCulture(Belvalia.Config.GeneralConfig.GetLanguage());

            InitializeComponent();

            // The factory decides whether extra buttons are hidden and builds the data pipeline in
            // the Connect handler, so it must exist before the Load event runs.
            formInformationFactory = new WebFormInformationFactory();
        }

        //BelvaliaMainFormが利用する各情報
        public const int maxStartingPrograms = 20;

        /// <summary>
        /// Both arrays have maxStartingPrograms slots and hold null until something assigns them.
        /// </summary>
        public static string[] startingProgramNames = new string[maxStartingPrograms];
        public static string[] startingProgramArguments = new string[maxStartingPrograms];
        public static bool[] enableManualInstructions = new bool[18];
        public static string[] manualInstructions = new string[18];
        public static bool manualProcessing = false; //マニュアルモードであるかどうか

        /// <summary>
        /// Shared state filled in step by step: gameConfiguration and the loggers in Load,
        /// gameProcessor on a successful connect, gameInformation after Prepare succeeds. Handlers
        /// that use them rely on the buttons being enabled in that order.
        /// </summary>
        public IFormInformationFactory formInformationFactory;
        public Belvalia.GameProcessor gameProcessor;
        public Belvalia.GameConfiguration gameConfiguration;
        public Belvalia.GameInformation gameInformation;
        public StringLogger stringLogger;
        public InstructionLogger instructionLogger;
        /// <summary>
        /// Opened when game information is loaded and closed at game end or on Reset; the null
        /// checks in those places keep a second close from running.
        /// </summary>
        System.IO.StreamWriter processLogStreamWriter;
        System.IO.StreamWriter resultLogStreamWriter;
        /// <summary>
        /// One requester and one automatic player per court slot; index i serves court i + 1,
        /// matching the teamIds[i + 1] lookups.
        /// </summary>
        Belvalia.Web.HttpRequester[] httpRequesters;
        Belvalia.Npc.RandomDestinationNpc[] npc;
        bool[] npcEnabled;
        /// <summary>
        /// All time values here are milliseconds measured from the start of the game proper, not
        /// from the countdown.
        /// </summary>
        int currentTime = 0;//経過時間
        int previousTime = 0;//１ステップ前の経過時間
        /// <summary>
        /// Starts at 3000 and grows by 3000 per processed session, so session n runs once elapsed
        /// time reaches 3000 * n.
        /// </summary>
        int processFrameTime = 0;//次に処理を行うフレームの経過時間
        /// <summary>
        /// Starts at 2000 and also grows by 3000, so automatic instructions go out one second
        /// before each session is processed.
        /// </summary>
        int sendNpcInstructionTime = 0;//次にサーバにNPCが指示を送信するフレームの経過時間
        int sessionNumber = 0;//何セッション目か
        /// <summary>
        /// Set from sessionLimit * 3000; for example 20 sessions give 60000 ms, shown as 1:00.
        /// </summary>
        int timeLimit = 0;//ゲームの時間制限
        int countdownTime = 0;//ゲーム開始前のカウントダウンの時間
        int contestId = 0;//コンテストID


        /// <summary>
        /// Indexed directly by team ID, so it has to be larger than any team ID that is looked up;
        /// entries not present in the token file stay as empty strings.
        /// </summary>
        public string[] acTokens;//ドライバ通信の認証トークン

        //フォーム表示イベント
        private void BelvaliaMainForm_Load(object sender, EventArgs e)
        {
            // When the factory asks for it, pause, resume and close are hidden regardless of test
            // mode.
            if (formInformationFactory.AdditionalFunctionHidden())
            {
                button_Pause.Visible = false;
                button_Resume.Visible = false;
                button_Close.Visible = false;
            }

            //ゲームコンフィグ設定用のインスタンス生成
            gameConfiguration = new Belvalia.GameConfiguration();

            //文字列ログ、命令ログ用のインスタンス生成
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "en")
            {
                // The English logger is chosen from the UI culture set in the constructor, so log
                // text matches the language of the form.
                stringLogger = new StringEnglishLogger();
            }
            else
            {
                stringLogger = new StringLogger();
            }
            // Both loggers are created here, before any connect, because the Connect handler
            // passes them into the GameProcessor.
            instructionLogger = new InstructionLogger();

            //同時通信可能数を設定
            System.Net.ServicePointManager.DefaultConnectionLimit = 8;

            // Outside test mode the visualizer is forced off and the editor, visualizer, pause and
            // resume controls are hidden; the editor check box keeps its designer default of
            // checked.
            if (!Belvalia.Config.GeneralConfig.GetTestMode())
            {
                checkBox_RunVisualizer.Checked = false;
                checkBox_RunVisualizer.Visible = false;
                checkBox_RunGameEditor.Visible = false;
                button_Pause.Visible = false;
                button_Resume.Visible = false;
            }

            //acを読み込む
            acTokens = new string[11000];
            // Every slot is filled with an empty string first so a team ID missing from the token
            // file yields "" rather than null when instructions are sent.
            for (int i = 0; i < acTokens.Length; i++)
            {
                acTokens[i] = "";
            }
            // Returns false when the file does not exist; the form continues either way with the
            // empty tokens.
            LoadAcTokens("actokens.dat");
        }

        //「情報を受信」が押されたときの処理（全体のフローのためなんとなく読めると思います)
        private void button_LoadInformation_Click(object sender, EventArgs e)
        {
            // The button and check boxes are disabled up front so the steps below cannot be
            // started twice; on a failed Prepare they stay disabled.
            button_LoadInformation.Enabled = false;

            checkBox_RunGameEditor.Enabled = false;
            checkBox_RunVisualizer.Enabled = false;

            textBox_Output.Text = "";

            System.Diagnostics.Process cp;
            //バトルモードだったらエディタを起動する
            if (checkBox_RunGameEditor.Checked)
            {
                textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.StartingGameEditor + "\r\n");
                try
                {
                    // The editor receives the contest ID and the quoted password as two arguments;
                    // WaitForExit blocks the UI thread until the editor closes, so the game
                    // information it creates is in place before Prepare reads it.
                    cp = System.Diagnostics.Process.Start("BelvaliaGameEditor.exe",
                        contestId + " " + QuoteArgument(textBox_ContestPassword.Text));
                    cp.WaitForExit();
                    // Only exit code 0 prints the success line; any other code is passed over
                    // silently and loading continues.
                    if (cp.ExitCode == 0)
                    {
                        textBox_Output.AppendText("\r\n" +
                            Belvalia.Message.Messages.TheGameHasBeenCreated + "\r\n");
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {//プロセスの実行に失敗したとき
                    // Win32Exception is what Process.Start throws when the executable cannot be
                    // launched, for instance when it is missing; loading still goes on.
                    textBox_Output.AppendText("\r\nBelvaliaGameEditor.exe " +
                        Belvalia.Message.Messages.HasNotBeenFound + "\r\n");
                }
            }

            textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.LoadingGameInformation + "\r\n");


            //gameProcessorを初期化する
            try
            {
                // Prepare loads the game data through the pipeline given at connect time; a
                // DataIOException ends the handler before any log file is created.
                gameProcessor.Prepare();
            }
            catch (Belvalia.DataIOException)
            {
                textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.FailedToLoadTheGameInformation + "\r\n");
                return;
            }
            gameInformation = gameProcessor.GetGameInformation();


            //gameInformation情報が取れたら、情報を表示する
            textBox_Information.Text = "";
            textBox_Information.AppendText(
                Belvalia.Message.Messages.GameTitle + ": " + gameInformation.gameTitle + "\r\n\r\n");
            textBox_Information.AppendText("[" + Belvalia.Message.Messages.ParticipatingTeams + "]\r\n");
            // Team arrays are indexed from 1 to numberOfTeams, so index 0 is never shown.
            for (int i = 1; i <= gameInformation.numberOfTeams; i++)
            {
                textBox_Information.AppendText(gameInformation.teamNames[i] +
                    "(" + gameInformation.collegeNames[i] + ",ID:" + gameInformation.teamIds[i] + ")\r\n");
            }
            textBox_Information.AppendText("\r\n");

            textBox_Information.AppendText(
                Belvalia.Message.Messages.SessionNumber + ": " + gameInformation.sessionLimit + "\r\n");

            timeLimit = gameInformation.sessionLimit * 3 * 1000;

            // Formats minutes and zero-padded seconds: 60000 ms gives 60 / 60 = 1 minute and 60 %
            // 60 = 0 seconds, printed as 1:00.
            textBox_Information.AppendText(Belvalia.Message.Messages.GameLength + ": " +
                string.Format("{0}:{1:00}", timeLimit / 1000 / 60, (timeLimit / 1000) % 60) + "\r\n");

            //マップ情報表示
            int mapHeight = gameInformation.map.height;
            int mapWidth = gameInformation.map.width;
            int numberOfTeams = gameInformation.numberOfTeams;
            int numberOfMachines = gameInformation.numberOfMachines;
            textBox_Output.AppendText("\r\n[" + Belvalia.Message.Messages.Map + "]\r\n");
            string mapString = "";
            for (int i = 0; i < mapHeight; i++)
            {
                // Row i starts with mapHeight - i - mapWidth / 2 - 1 spaces; a negative count
                // simply adds none. With width 5 and height 5, row 0 gets 2 spaces and row 4 gets
                // none.
                for (int j = 0; j < mapHeight - i - mapWidth / 2 - 1; j++)
                {
                    mapString += " ";
                }
                for (int j = 0; j < mapWidth; j++)
                {
                    // Only cells with j - i no greater than mapWidth / 2 are drawn; cells beyond
                    // that on the right add nothing. With width 5, row 0 prints columns 0 to 2
                    // only.
                    if (j - i <= mapWidth / 2)
                    {
                        // Cells too far below the diagonal add a single space instead of a value,
                        // which shifts later rows left; with width 5, row 4 prints one space each
                        // for columns 0 and 1, then values for columns 2 to 4.
                        if (i - j > mapWidth / 2)
                        {
                            mapString += " ";
                        }
                        else
                        {
                            // Cells are stored row by row, so cell (i, j) is at i * mapWidth + j.
                            mapString += " " + gameInformation.map.cells[i * mapWidth + j];
                        }
                    }
                }
                mapString += "\r\n";
            }
            textBox_Output.AppendText(mapString);

            //機械初期位置情報表示
            textBox_Output.AppendText("\r\n[" + Belvalia.Message.Messages.InitialPositions + "]\r\n");
            // Each team line lists the positions of every machine whose courtId equals the team
            // index, in machine order.
            for (int i = 1; i <= numberOfTeams; i++)
            {
                textBox_Output.AppendText(gameInformation.teamNames[i] + "(" + gameInformation.collegeNames[i] + "): ");
                for (int j = 0; j < numberOfMachines; j++)
                {
                    if (gameInformation.initialMachineStates[j].courtId == i)
                    {
                        textBox_Output.AppendText(gameInformation.initialMachineStates[j].position + " ");
                    }
                }
                textBox_Output.AppendText("\r\n");
            }

            // A map-sized grid that will show which court owns the machine in each cell, with 0
            // meaning no machine.
            int[] machinePosition = new int[mapWidth * mapHeight];

            for (int i = 0; i < mapWidth * mapHeight; i++)
            {
                machinePosition[i] = 0;
            }

            for (int i = 0; i < numberOfMachines; i++)
            {
                // Positions outside the grid are left out; when two machines share a cell, the
                // later machine's court ID wins.
                if (gameInformation.initialMachineStates[i].position < mapWidth * mapHeight)
                {
                    machinePosition[gameInformation.initialMachineStates[i].position]
                        = gameInformation.initialMachineStates[i].courtId;
                }
            }

            // Same layout as the terrain map above, with court numbers in place of cell values.
            mapString = "";
            for (int i = 0; i < mapHeight; i++)
            {
                for (int j = 0; j < mapHeight - i - mapWidth / 2 - 1; j++)
                {
                    mapString += " ";
                }
                for (int j = 0; j < mapWidth; j++)
                {
                    if (j - i <= mapWidth / 2)
                    {
                        if (i - j > mapWidth / 2)
                        {
                            mapString += " ";
                        }
                        else
                        {
                            mapString += " " + machinePosition[i * mapWidth + j];
                        }
                    }
                }
                mapString += "\r\n";
            }
            textBox_Output.AppendText(mapString);
            textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.TheGameInformationHasBeenLoaded + "\r\n\r\n");

            //ログ用ファイルを作成する
            if (!System.IO.Directory.Exists("log"))
            {
                System.IO.Directory.CreateDirectory("log");
            }
            // The process log begins with the session limit, then one line per team with its team
            // ID and the positions of machines 3i, 3i+1 and 3i+2, then the map as space-separated
            // rows; session entries are appended later by the timer.
            processLogStreamWriter = new System.IO.StreamWriter(LogFilePath("_ProcessLog.txt"));
            processLogStreamWriter.Write(gameInformation.sessionLimit + "\n");
            for (int i = 0; i < gameInformation.numberOfTeams; i++)
            {
                processLogStreamWriter.Write(gameInformation.teamIds[i + 1] + " "
                    + gameInformation.initialMachineStates[i * 3 + 0].position + " "
                    + gameInformation.initialMachineStates[i * 3 + 1].position + " "
                    + gameInformation.initialMachineStates[i * 3 + 2].position + "\n");
            }
            for (int i = 0; i < gameInformation.map.height; i++)
            {
                for (int j = 0; j < gameInformation.map.width; j++)
                {
                    processLogStreamWriter.Write(gameInformation.map.cells[i * gameInformation.map.width + j]);
                    if (j < gameInformation.map.width - 1)
                    {
                        processLogStreamWriter.Write(" ");
                    }
                }
                processLogStreamWriter.Write("\n");
            }
            // Flushing here puts the header on disk before the game starts, since the writer stays
            // open for the whole game.
            processLogStreamWriter.Flush();

            //npcEnabled[n]が対応するチームIDの処理がNPCになるかどうかを格納
            npcEnabled = new bool[6];
            // Six court slots are checked regardless of numberOfTeams; slot i reads teamIds[i +
            // 1].
            for (int i = 0; i < 6; i++)
            {
                npcEnabled[i] = false;
            }
            for (int i = 0; i < 6; i++)
            {
                // A team ID of 10001 through 10999 marks that court as played by the automatic
                // controller; for example ID 10005 on court 2 sets npcEnabled[1].
                if (gameInformation.teamIds[i + 1] >= 10001 && gameInformation.teamIds[i + 1] <= 10999)
                {//チームIDが10001~10999のものをNPCとする
                    npcEnabled[i] = true;
                }
            }
            for (int i = 0; i < 6; i++)
            {
                if (npcEnabled[i])
                {
                    textBox_Output.AppendText(
                        Belvalia.Message.Messages.AssigningTheAutomaticControler + "(ID:" + gameInformation.teamIds[i + 1]
                        + ", " + Belvalia.Message.Messages.Court + ":" + (i + 1) + ")\r\n");
                }
            }

            //HTTPリクエスト処理オブジェクトを作成
            httpRequesters = new Belvalia.Web.HttpRequester[6];
            for (int i = 0; i < httpRequesters.Length; i++)
            {
                // Each court gets its own requester built from the configured URL prefix.
                httpRequesters[i] = new Belvalia.Web.HttpRequester(Belvalia.Config.GeneralConfig.GetUrlPrefix());
            }

            //NPCの命令生成用の乱数生成オブジェクトを作成
            System.Random randomGenerator = new System.Random();

            //NPCの命令生成オブジェクトを作成
            npc = new Belvalia.Npc.RandomDestinationNpc[6];
            for (int i = 0; i < npc.Length; i++)
            {
                // Each player receives its court slot index and the same configuration and game
                // information.
                npc[i] = new Belvalia.Npc.RandomDestinationNpc(i, gameConfiguration, gameInformation, randomGenerator);
            }

            //バトルモードだったらビジュアライザを起動する
            if (checkBox_RunVisualizer.Checked)
            {
                textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.StartingVisualizer + "\r\n");
                try
                {
                    // WaitForInputIdle waits until the visualizer's message loop is idle, so it is
                    // up before the user can press Start.
                    System.Diagnostics.Process.Start("BelvaliaVisualizer.exe",
                        contestId + " " + QuoteArgument(textBox_ContestPassword.Text)).WaitForInputIdle();
                }
                catch (System.ComponentModel.Win32Exception)
                {//プロセスの実行に失敗したとき
                    textBox_Output.AppendText("\r\nBelvaliaVisualizer.exe " +
                        Belvalia.Message.Messages.HasNotBeenFound + "\r\n");
                }
            }

            //ログ用ファイルを作成する
            resultLogStreamWriter = new System.IO.StreamWriter(LogFilePath("_ResultLog.txt"));

            textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.ClickStart + "\r\n");

            // Enabling Start only at the end means a Prepare failure, which returns earlier, never
            // lets the game begin.
            button_StartGame.Enabled = true;
        }

        //ゲームタイトルからlogフォルダ内のログファイルのパスを作る
        private string LogFilePath(string suffix)
        {
            // Characters that are invalid in file names are replaced with '_': a title "A/B" gives
            // log/A_B_ProcessLog.txt.
            string name = gameInformation.gameTitle + suffix;
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return "log/" + name;
        }

        //空白や引用符を含む引数を一つの引数として渡せるように引用符で囲む
        static string QuoteArgument(string value)
        {
            // Follows the Windows command-line parsing rules. A value without spaces, tabs or
            // quotes is passed unchanged; an empty value becomes "" so that it still counts.
            if (value == null || value.Length > 0 && value.IndexOfAny(new char[] { ' ', '\t', '"' }) < 0)
            {
                return value;
            }
            // Builds a quoted argument; runs of backslashes are counted and written only when the
            // character after them is known.
            System.Text.StringBuilder sb = new System.Text.StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    // A run of n backslashes before a quote becomes 2n + 1 backslashes, so the
                    // parser yields n backslashes and a literal quote: say "hi" becomes "say
                    // \"hi\"".
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes not followed by a quote are literal for the parser and are
                    // copied unchanged.
                    sb.Append('\\', backslashes);
                }
                sb.Append(ch);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote: a b\
            // becomes "a b\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        //「ゲームスタート」が押されたときの処理
        private void button_StartGame_Click(object sender, EventArgs e)
        {
            button_StartGame.Enabled = false;

            // The processor enters its countdown here; StartGame is called later by the tick once
            // countdownTime runs out.
            gameProcessor.StartCountdown();
            // The first session is due 3000 ms into the game and the first automatic instructions
            // 2000 ms in, one second ahead.
            processFrameTime = 3000;
            sendNpcInstructionTime = 2000;
            countdownTime = gameConfiguration.countdownTime * 1000;

            // previousTime is set just before the timer is enabled, so the first tick's difference
            // covers only real elapsed time.
            previousTime = Environment.TickCount;
            currentTime = 0;
            timer_Update.Enabled = true;

            textBox_Output.AppendText(
                "\r\n" + Belvalia.Message.Messages.TheGameInformationHasBeenOpen + "\r\n");

            if (!Belvalia.Config.GeneralConfig.GetTestMode())
            {
                // Outside test mode Reset is blocked while the game runs and re-enabled when it
                // ends.
                button_Reset.Enabled = false;
            }
            button_Pause.Enabled = true;

            sessionNumber = 0;
        }

        //一定時間ごとの処理
        private void timer_Update_Tick(object sender, EventArgs e)
        {
            // Subtracting two TickCount values gives the right difference even when the counter
            // wraps, because int arithmetic is unchecked by default.
            int newTime = Environment.TickCount;
            int diffTime = newTime - previousTime;
            previousTime = newTime;
            if (countdownTime > 0)
            {
                // Prints the whole second being left, once per second boundary: with 3000 ms left
                // and a 16 ms step, 3 > 2 prints 3; at 2984 ms, 2 > 2 prints nothing.
                if (countdownTime / 1000 > (countdownTime - diffTime) / 1000)
                {
                    textBox_Output.AppendText(countdownTime / 1000 + "\r\n");
                }
                countdownTime -= diffTime;
                // When the countdown runs out, the game starts and countdownTime is reset to 0;
                // the rest of that tick's time is not counted toward elapsed time.
                if (countdownTime <= 0)
                {
                    gameProcessor.StartGame();
                    textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.TheGameStarts + "\r\n");
                    countdownTime = 0;
                }
                return;
            }
            currentTime += diffTime;
            // Clamping to timeLimit keeps the remaining time from going negative on the labels.
            if (currentTime > timeLimit)
                currentTime = timeLimit;
            // Shows minutes, seconds and milliseconds: 75250 ms gives 1:15.250.
            label_Time.Text = Belvalia.Message.Messages.ElapsedTime + ": " + string.Format("{0}:{1:00}.{2:000}",
                currentTime / 1000 / 60, (currentTime / 1000) % 60, currentTime % 1000);
            int remainingTime = timeLimit - currentTime;
            label_RemainingTime.Text = Belvalia.Message.Messages.RemainingTime + ": " + string.Format("{0}:{1:00}.{2:000}",
                remainingTime / 1000 / 60, (remainingTime / 1000) % 60, remainingTime % 1000);

            //処理状態コードを入手
            int processState = gameProcessor.GetProcessState();

            if (processState == Belvalia.ProcessState.RUNNING)
            {//セッション中のとき
                
                // At most one session is processed per tick, so if several 3000 ms boundaries pass
                // during one long tick, the rest are processed on the ticks that follow.
                if (processFrameTime <= currentTime)
                {//波が終了している場合
                    ++sessionNumber;
                    textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.LoadingInstructionsAndProcessing +
                        "[" + sessionNumber + "]\r\n");
                    // Refresh repaints the form before RunSession, which runs on the UI thread and
                    // blocks until it returns.
                    this.Refresh();
                    gameProcessor.RunSession();//波の次のフレームへ移す
                    // RunSession writes to both loggers through the branch logger given at connect
                    // time, so their text is read right after it.
                    textBox_Output.AppendText(stringLogger.GetLogString());//文字列ログを表示
                    textBox_Output.AppendText(Belvalia.Message.Messages.TheSessionHasBeenProcessed +
                        "[" + sessionNumber + "]\r\n");
                    //ログ用ファイルにプロセスを保存する
                    processLogStreamWriter.Write(sessionNumber + "\n");
                    processLogStreamWriter.Write(instructionLogger.GetLog());
                    processLogStreamWriter.Flush();

                    processFrameTime += 3000;//processFrameTimeを１波分進める
                }
                if (sendNpcInstructionTime <= currentTime && processState == Belvalia.ProcessState.RUNNING)
                {//次にNPCが命令を送信する時間になっている場合(フレーム状態は変化した場合、次の波から行う)
                    textBox_Output.AppendText("\r\n");
                    // Sending does not wait for the server, so the tick returns while the requests
                    // are in flight; the returned text only reports what was sent.
                    textBox_Output.AppendText(sendNpcInstructions());//非同期にNPCの命令を送信

                    sendNpcInstructionTime += 3000;//sendNpcInstructionTimeを１波分進める
                }
            }
            else if (processState == Belvalia.ProcessState.IDLING)
            {//ゲーム終了したとき
                // The timer is stopped first so this end-of-game block runs only once.
                timer_Update.Enabled = false;
                button_Pause.Enabled = false;
                button_Resume.Enabled = false;

                textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.TheGameHasEnded + "\r\n");
                this.Refresh();

                textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.ComputingResults + "\r\n");
                Belvalia.Result result = gameProcessor.ComputeResult();
                //結果表示を行う

                int mapHeight = gameInformation.map.height;
                int mapWidth = gameInformation.map.width;
                int numberOfTeams = gameInformation.numberOfTeams;
                //所属度を表示する
                textBox_Output.AppendText("\r\n[" + Belvalia.Message.Messages.ProvidedCells + "]\r\n");
                string str = "";
                for (int i = 0; i < mapHeight; i++)
                {
                    for (int j = 0; j < mapHeight - i - mapWidth / 2 - 1; j++)
                    {
                        str += " ";
                    }
                    for (int j = 0; j < mapWidth; j++)
                    {
                        if (j - i <= mapWidth / 2)
                        {
                            if (i - j > mapWidth / 2)
                            {
                                str += " ";
                            }
                            else
                            {
                                // In the provision map a cell shows the court ID that supplied it
                                // when it holds water, and '.' otherwise.
                                str += " " + (result.lastProvisionStates[i * mapWidth + j].quantityOfWater > 0 ?
                                    "" + result.lastProvisionStates[i * mapWidth + j].courtId : ".");
                            }
                        }
                    }
                    str += "\r\n";
                }
                textBox_Output.AppendText(str);

                //領土を表示する
                textBox_Output.AppendText("\r\n[" + Belvalia.Message.Messages.Territories + "]\r\n");
                str = "";
                for (int i = 0; i < mapHeight; i++)
                {
                    for (int j = 0; j < mapHeight - i - mapWidth / 2 - 1; j++)
                    {
                        str += " ";
                    }
                    for (int j = 0; j < mapWidth; j++)
                    {
                        if (j - i <= mapWidth / 2)
                        {
                            if (i - j > mapWidth / 2)
                            {
                                str += " ";
                            }
                            else
                            {
                                // In the territory map a positive court ID marks the owning court
                                // and 0 or less shows as '.'.
                                str += " " + (result.pointCellcourtIds[i * mapWidth + j] > 0 ?
                                    "" + result.pointCellcourtIds[i * mapWidth + j] : ".");
                            }
                        }
                    }
                    str += "\r\n";
                }
                textBox_Output.AppendText(str);

                textBox_Output.AppendText("\r\n[" + Belvalia.Message.Messages.RankingsAndScores + "]\r\n");
                // Scores are printed in the order the result array gives them, with the team name
                // looked up by court ID.
                for (int i = 0; i < result.scores.Length; i++)
                {
                    int courtId = result.scores[i].courtId;
                    textBox_Output.AppendText("\r\n" + result.scores[i].rank + Belvalia.Message.Messages.Rank + " "
                        + gameInformation.teamNames[courtId] + "(" + gameInformation.collegeNames[courtId]
                        + ",ID:" + gameInformation.teamIds[courtId] + ")  ("
                        + Belvalia.Message.Messages.Court + " " + courtId + ")" + "\r\n");
                    textBox_Output.AppendText("    "
                        + Belvalia.Message.Messages.Territories + ":" + string.Format("{0,5}", result.scores[i].numberOfPointCells) + "     "
                        + Belvalia.Message.Messages.TotalProvision + ":" + string.Format("{0,5}", result.scores[i].totalProvision) + "     "
                        + Belvalia.Message.Messages.TotalStock + ":" + string.Format("{0,5}", result.scores[i].totalMachineWater)
                        + "\r\n");
                }

                //ログ分保存する
                for (int i = 0; i < result.scores.Length; i++)
                {
                    // The result log has one line per score with rank, team ID, territory count,
                    // total provision and total machine water, followed by the territory grid as
                    // space-separated rows.
                    int courtId = result.scores[i].courtId;
                    resultLogStreamWriter.Write(result.scores[i].rank + " "
                        + gameInformation.teamIds[courtId] + " "
                        + result.scores[i].numberOfPointCells + " "
                        + result.scores[i].totalProvision + " "
                        + result.scores[i].totalMachineWater + "\n");
                }
                for (int i = 0; i < mapHeight; i++)
                {
                    for (int j = 0; j < mapWidth; j++)
                    {
                        resultLogStreamWriter.Write(result.pointCellcourtIds[i * mapWidth + j]);
                        if (j < mapWidth - 1)
                        {
                            resultLogStreamWriter.Write(" ");
                        }
                    }
                    resultLogStreamWriter.Write("\n");
                }


                // The writers are closed before the output log is saved, and set to null so a
                // later Reset skips them.
                if (processLogStreamWriter != null)
                {
                    processLogStreamWriter.Close();
                    processLogStreamWriter = null;
                }
                if (resultLogStreamWriter != null)
                {
                    resultLogStreamWriter.Close();
                    resultLogStreamWriter = null;
                }
                //出力をログファイルに出力
                if (writeOutputLog(textBox_Output.Text))
                {
                    textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.TheLogFilesHasBeenSaved + "\r\n");
                }
                else
                {
                    textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.FailedToSaveTheFile + "\r\n");
                }
                // Only after game end can the log player be launched, since the process log is
                // complete and closed by now.
                button_RunLogPlayer.Enabled = true;
                button_Reset.Enabled = true;
            }
        }

        //出力ログテキストファイルを出力
        public bool writeOutputLog(string str)
        {
            try
            {
                // The writer is closed even when the write fails; a failure is reported as false.
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(LogFilePath("_OutputLog.txt")))
                {
                    sw.Write(str);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        //「途中終了」が押された場合の処理
        private void button_Close_Click(object sender, EventArgs e)
        {
            // Closing goes through the FormClosing handler, which may ask for confirmation and
            // cancel.
            this.Close();
        }

        //「一時停止」が押された場合の処理
        private void button_Pause_Click(object sender, EventArgs e)
        {
            button_Pause.Enabled = false;
            button_Resume.Enabled = true;
            // Stopping the timer freezes both the elapsed-time counter and session processing.
            timer_Update.Enabled = false;
        }

        //「再開」が押された場合の処理
        private void button_Resume_Click(object sender, EventArgs e)
        {
            button_Pause.Enabled = true;
            button_Resume.Enabled = false;
            timer_Update.Enabled = true;
            // Resetting previousTime makes the next tick ignore the paused span, so elapsed time
            // resumes where it stopped.
            previousTime = Environment.TickCount;
        }

        //「接続」ボタンが押された場合
        private void button_Connect_Click(object sender, EventArgs e)
        {
            button_Connect.Enabled = false;
            textBox_Output.AppendText("\r\n" + Belvalia.Message.Messages.Connecting + "\r\n");

            try
            {
                // Any ID that does not parse as an integer, including an empty box, becomes 0 and
                // is still passed to the pipeline.
                contestId = int.Parse(textBox_ContestId.Text.Trim());
            }
            catch (Exception)
            {//コンテストIDが正しくないとき
                contestId = 0;
            }
            Belvalia.IDataPipeline dataPipeline =
                formInformationFactory.GetDataPipeline(contestId, textBox_ContestPassword.Text);

            // Only a successful connect creates the GameProcessor and enables Load Information; on
            // failure the Connect button is re-enabled for another try.
            if (dataPipeline.Connect())
            {

                // The branch logger sends each log event to both the string logger and the
                // instruction logger.
                gameProcessor = new Belvalia.GameProcessor(gameConfiguration, dataPipeline,
                    new Belvalia.BranchLogger(new Belvalia.ILogger[] { stringLogger, instructionLogger }));
                // After connecting, the ID and password become read-only and the password is
                // masked; Reset reverses all three settings.
                textBox_ContestId.ReadOnly = true;
                textBox_ContestPassword.ReadOnly = true;
                textBox_ContestPassword.UseSystemPasswordChar = true;
                textBox_Output.AppendText(Belvalia.Message.Messages.TheConnectionHasBeenSuccessful + "\r\n");
                checkBox_RunGameEditor.Enabled = true;
                checkBox_RunVisualizer.Enabled = true;
                button_LoadInformation.Enabled = true;
            }
            else
            {
                textBox_Output.AppendText(Belvalia.Message.Messages.FailedToConnect + "\r\n");
                button_Connect.Enabled = true;
            }
        }

        //NPCの命令を送信する
        string sendNpcInstructions()
        {
            string message = "";
            // The states are read once, so every automatic player in this call works from the same
            // snapshot.
            Belvalia.ProvisionState[] provisionStates = gameProcessor.GetProvisionStates();
            Belvalia.MachineState[] machineStates = gameProcessor.GetMachineStates();

            for (int i = 0; i < 6; i++)
            {
                if (npcEnabled[i])
                {
                    string[] newInstructions = npc[i].GetInstruction(machineStates, provisionStates);
                    // The auth token is looked up by the court's team ID, and the contest ID is
                    // sent as a string.
                    httpRequesters[i].SendInstructionsForPlayerAsync(acTokens[gameInformation.teamIds[i + 1]], newInstructions, "" + contestId);
                    // The message line shows the first three instructions of the returned array.
                    message += Belvalia.Message.Messages.ACHasSendedInstructions + "(ID:" + gameInformation.teamIds[i + 1] + ")" + " [\"" +
                        newInstructions[0] + "\",\"" +
                        newInstructions[1] + "\",\"" +
                        newInstructions[2] + "\"]\r\n";
                }
            }
            return message;
        }

        private void button_RunLogPlayer_Click(object sender, EventArgs e)
        {
            try
            {
                // The process log path is wrapped in quotes so a title with spaces still reaches
                // the log player as one argument.
                System.Diagnostics.Process.Start("BelvaliaLogPlayer.exe", "\"" +
                    LogFilePath("_ProcessLog.txt") + "\""
                    ).WaitForInputIdle();
            }
            catch (System.ComponentModel.Win32Exception)
            {//プロセスの実行に失敗したとき
            }
        }

        private void button_Reset_Click(object sender, EventArgs e)
        {
            // Outside test mode the user must confirm the reset; in test mode it happens at once.
            if (!Belvalia.Config.GeneralConfig.GetTestMode() &&
                        MessageBox.Show(Belvalia.Message.Messages.DoYouWantToReset, this.Text,
                        MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            // Reset returns the form to the connect step: only Connect and the ID and password
            // boxes are usable again.
            timer_Update.Enabled = false;
            button_StartGame.Enabled = false;
            button_RunLogPlayer.Enabled = false;
            button_LoadInformation.Enabled = false;
            button_Resume.Enabled = false;
            button_Pause.Enabled = false;
            button_Connect.Enabled = true;
            textBox_ContestId.Enabled = true;
            textBox_ContestPassword.Enabled = true;

            textBox_ContestId.ReadOnly = false;
            textBox_ContestPassword.ReadOnly = false;
            textBox_ContestPassword.UseSystemPasswordChar = false;

            checkBox_RunGameEditor.Enabled = false;
            checkBox_RunVisualizer.Enabled = false;

            textBox_Output.Text = "";
            textBox_Information.Text = "";
            label_RemainingTime.Text = "";
            label_Time.Text = "";

            // Closing here lets a new game open fresh log files; writers already closed at game
            // end are null and skipped.
            if (processLogStreamWriter != null)
            {
                processLogStreamWriter.Close();
                processLogStreamWriter = null;
            }
            if (resultLogStreamWriter != null)
            {
                resultLogStreamWriter.Close();
                resultLogStreamWriter = null;
            }
        }

        private void BelvaliaMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Outside test mode, answering No cancels the close; in test mode the form closes
            // without asking.
            if (!Belvalia.Config.GeneralConfig.GetTestMode() &&
                MessageBox.Show(Belvalia.Message.Messages.DoYouWantToExit,
                this.Text, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// ドライバ通信の認証tokenのファイルを読み込む。
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        bool LoadAcTokens(string fileName)
        {
            try
            {
                // Each line is split on spaces and tabs; the first field is the team ID used as
                // the index and the second is its token.
                System.IO.StreamReader sr = new System.IO.StreamReader(fileName);

                while (!sr.EndOfStream)
                {
                    string str = sr.ReadLine();
                    string[] fields = str.Split(new char[] { ' ', '\t' });
                    if (fields.Length >= 2)
                    {
                        try
                        {
                            // Lines whose first field is not a number or falls outside the array
                            // are skipped by the catch, and a repeated ID keeps the last token
                            // read.
                            acTokens[int.Parse(fields[0])] = fields[1];
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
                sr.Close();
            }
            catch (System.IO.FileNotFoundException)
            {
                // Only a missing file returns false; other I/O errors are not caught here.
                return false;
            }
            return true;
        }
    }
}
