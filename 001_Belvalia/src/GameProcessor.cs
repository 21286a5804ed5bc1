/*
 * Drives a match session by session through an IDataPipeline. Prepare loads the game information
 * and builds the BattleState, StartCountdown publishes the information, StartGame enters the
 * running state, and each RunSession runs one session of frames on the same BattleState.
 * processState and processedSession are sent to the pipeline whenever they change, and the getters
 * hand out clones, so changes by callers do not reach the live state. Calls must follow that
 * order, because battleState and gameInformation exist only after Prepare.
 */
namespace Belvalia
{
	/// <summary>
	/// ゲームを進行するクラス
	/// </summary>
	public class GameProcessor
	{
		/// <summary>
		/// ゲームの設定
		/// </summary>
		protected GameConfiguration gameConfiguration;
		/// <summary>
		/// ゲームの情報
		/// </summary>
		protected GameInformation gameInformation;
		/// <summary>
		/// データ処理装置
		/// </summary>
		protected IDataPipeline dataPipeline;
		/// <summary>
		/// ロガー
		/// </summary>
		protected ILogger logger;
		/// <summary>
		/// 処理対象のセッションの状態
		/// </summary>
		protected BattleState battleState;
		/// <summary>
		/// 0.スタート前、1.実行中、2.終了
		/// </summary>
		protected int processState;
		/// <summary>
		/// 処理済みのフレーム数
		/// </summary>
		protected int processedFrame;
		/// <summary>
		/// 処理済みのセッション数
		/// </summary>
		protected int processedSession;
		/// <summary>
		/// 最終結果
		/// </summary>
		protected Result result;

		public GameProcessor(GameConfiguration theGameConfiguration, IDataPipeline theDataPipeline, ILogger theLogger)
		{
			this.gameConfiguration = theGameConfiguration;
			this.dataPipeline = theDataPipeline;
			this.logger = theLogger;
			this.processState = 0;
		}

		/// <summary>
		/// ゲーム開始前の初期化をする
		/// </summary>
		public void Prepare()
		{
			dataPipeline.Initialize();
			
			gameInformation = dataPipeline.InputGameInformation();
			battleState = new BattleState(gameConfiguration, gameInformation, logger);

			this.dataPipeline.OutputSessionNumber(-1);
			this.dataPipeline.OutputProcessState(processState = 0);
		}
		/// <summary>
		/// ゲーム情報を公開する
		/// </summary>
		public void StartCountdown()
		{
			dataPipeline.PublicizeGameInformation();
		}
		/// <summary>
		/// ゲーム実行中の状態にして、ゲームを始める
		/// </summary>
		public void StartGame()
		{
			this.processedFrame = 0;
			// Session numbering starts at 1 here, so the first RunSession reports its battle state
			// as session 2.
			this.dataPipeline.OutputSessionNumber(this.processedSession = 1);
			this.dataPipeline.OutputProcessState(processState = ProcessState.RUNNING);
			dataPipeline.AcceptUploadInstructions();
		}
		/// <summary>
		/// ゲーム実行中にセッションを1局走らせる。
		/// </summary>
		public void RunSession()
		{
			// Runs only in the running state. Otherwise the call does nothing.
			if (this.processState != ProcessState.RUNNING) { return; }

			// Announces the next session number before reading that session's instructions.
			dataPipeline.PresetSessionNumber(processedSession + 1);

			//命令リストをセットする
			MachineInstructionQueue[] machineInstructionQueues = dataPipeline.InputMachineInstructionQueues(gameInformation);
			// Machine positions, water and the frame number carry over from the previous session;
			// only the queues are replaced.
			battleState.SetMachineInstructionQueues(machineInstructionQueues);
			//ゲームの状態を計算する
			for (int i = 0; i < gameConfiguration.sessionLength; i++)
			{
				battleState.RunFrame();
			}

			//データを出力する
			this.processedFrame += this.gameConfiguration.sessionLength;
			this.processedSession++;
			dataPipeline.OutputBattleState(this.processedSession, battleState);

			// With sessionLimit 3, processedSession goes 1, 2, 3, 4 over three calls, so the third
			// call switches to IDLING and later calls return at once.
			if (this.processedSession > this.gameInformation.sessionLimit)
			{
				this.dataPipeline.OutputSessionNumber(this.processedSession);
				this.dataPipeline.OutputProcessState(this.processState = ProcessState.IDLING);
			}
			else
			{
				this.dataPipeline.OutputSessionNumber(this.processedSession);
			}
		}
		/// <summary>
		/// 処理の状態を返す
		/// </summary>
		public int GetProcessState()
		{
			return processState;
		}
		/// <summary>
		/// 結果を計算する
		/// </summary>
		public Result ComputeResult()
		{
			// Scores the current battle state, keeps that result and returns a clone of it.
			result = new Result(gameInformation, battleState);
			return result.Clone();
		}

		public GameInformation GetGameInformation()
		{
			return gameInformation.Clone();
		}

		public MachineState[] GetMachineStates()
		{
			MachineState[] ms = new MachineState[battleState.machineStates.Length];
			for (int i = 0; i < ms.Length; i++)
			{
				ms[i] = battleState.machineStates[i].Clone();
			}
			return ms;
		}

		public ProvisionState[] GetProvisionStates()
		{
			ProvisionState[] ps = new ProvisionState[battleState.provisionStates.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				ps[i] = battleState.provisionStates[i].Clone();
			}
			return ps;
		}
	}
}
