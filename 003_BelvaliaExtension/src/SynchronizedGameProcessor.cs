/*
 * Advances a game in step with an external session count. Each UpdateSynchronized call polls the
 * pipeline for the latest session number and runs frames toward the end of that session. At each
 * session start it loads the previous instruction queues and battle state. Once past the session
 * limit it goes idle.
 */
namespace Belvalia.Extension {
    public class SynchronizedGameProcessor : GameProcessor {
        public int inputSessionCounter;
        public int sessionNumber = -1;

        public SynchronizedGameProcessor(GameConfiguration theGameConfiguration, IDataPipeline theDataPipeline, ILogger theLogger) : base(theGameConfiguration, theDataPipeline, theLogger) {
        }
        /// <summary>
        /// 1フレーム分の処理を行います．
        /// 最新のセッションの番号は自動で取得します．
        /// 既に最新のセッションまで計算し終わっている場合は, 計算を行わずにリターンします．
        /// </summary>
        public void UpdateSynchronized() {
            if (processState != ProcessState.RUNNING) {
                return;
            }
            // Polls the pipeline only on every twelfth call, starting with the first, so the
            // initial sessionNumber of -1 is replaced before it is used.
            if (inputSessionCounter % 12 == 0) {
                sessionNumber = dataPipeline.InputSessionNumber();
            }
            inputSessionCounter++;
            int latestFrame = sessionNumber * gameConfiguration.sessionLength;
            // Counts the sessions still outstanding, rounded up, so a call runs one frame per
            // session it is behind. For example, sessionLength 10, sessionNumber 3 and
            // processedFrame 0 give (30+9)/10 = 3 frames. Once caught up, this is 0.
            int framesToRun = (latestFrame - processedFrame + gameConfiguration.sessionLength - 1) / gameConfiguration.sessionLength;
            for (int i = 0; i < framesToRun; i++) {
                // The previous session's queues and battle state are fed in before that session's
                // first frame runs.
                if (processedFrame % gameConfiguration.sessionLength == 0) {
                    // ここで入力を読み込む. 新しいセッションが始まってから別のタイミングで処理を開始しても，それまでは入力がないすぐに入力が読み込まれてセッションが追いつく.
                    MachineInstructionQueue[] instructionQueues = dataPipeline.InputMachinePreviousInstructionQueues(gameInformation);
                    dataPipeline.InputPreviousBattleState(battleState);
                    battleState.SetMachineInstructionQueues(instructionQueues);
                }
                battleState.RunFrame();
                processedFrame++;
                // The session count rises at each session boundary.
                if (processedFrame % gameConfiguration.sessionLength == 0) {
                    processedSession++;
                }
            }
            // The session number starts at 1, so once sessionLimit sessions have run the state goes
            // to idle and is reported, and later calls return at once.
            if (processedSession > gameInformation.sessionLimit) {
                dataPipeline.OutputProcessState(processState = ProcessState.IDLING);
            }
        }
        public BattleState GetBattleState() {
            return this.battleState;
        }
        public int GetProcessedFrame() {
            return this.processedFrame;
        }
    }
}
