/*
 * Adds to GameProcessor one update step meant to be called repeatedly from a worker, as
 * GetBattleStateThread does. Each step reads the battle state and instruction queues through the
 * data pipeline. Then, while locking this processor, it copies clones into the caller's array and
 * records the session number.
 */
using Belvalia.Config;

namespace Belvalia.Web
{
  /// <summary>
  /// スケジューラスレッドを介して、ウェブサーバ上の命令キューから次の命令を取得し、戦況を更新する。
  /// </summary>
  public class SynchronizedWebGameProcessor : GameProcessor
  {
    /////////////////////////
    // PUBLIC
    /////////////////////////
    public int inputSessionCounter;
    public MachineInstructionQueue[] machineInstructionQueues;
    /// <summary>
    /// Stays -1 until the first UpdateSynchronized call sets it.
    /// </summary>
    public int sessionNumber = -1;

    /// <summary>
    /// 引数を使用し、インスタンスを初期化する。
    /// </summary>
    /// <param name="theGameConfiguration">ゲーム設定オブジェクト.</param>
    /// <param name="theDataPipeline">データパイプライン.</param>
    /// <param name="theLogger">ロガーオブジェクト.</param>
    public SynchronizedWebGameProcessor(
      GameConfiguration theGameConfiguration,
      IDataPipeline theDataPipeline,
      ILogger theLogger)
      : base(theGameConfiguration, theDataPipeline, theLogger)
    {
    }

    /// <summary>
    /// 命令を取得し、ウェブサービスから戦況を更新する。
    /// </summary>
    /// <param name="theMachineInstructionQueues">取得した命令を入れるオブジェクト.</param>
    public void UpdateSynchronized(MachineInstructionQueue[] theMachineInstructionQueues)
    {
      dataPipeline.InputBattleState(battleState);
      machineInstructionQueues = dataPipeline.InputMachineInstructionQueues(gameInformation);
      // The caller's array must be at least as long as the pipeline's result; copying clones keeps
      // the caller's entries separate from the stored queues.
      lock(this) {
        for (int i = 0; i < machineInstructionQueues.Length; i++) {
          theMachineInstructionQueues[i] = machineInstructionQueues[i].Clone();
        }
        sessionNumber = dataPipeline.InputSessionNumber();
      }
    }
    public BattleState GetBattleState() { return battleState; }
    public int GetProcessedFrame() { return processedFrame; }
  }
}
