/*
 * Overrides the instruction-queue log entry of StringLogger so it appends an English sentence to
 * the shared str buffer, with every instruction value concatenated in order; all other events
 * remain silent.
 */
using Belvalia;

namespace BelvaliaMain
{
    /// <summary>
    /// プレプロセスや一部の領域でのログの出力に使うクラス
    /// </summary>
    public class StringEnglishLogger : StringLogger
    {
        #region ILogger メンバ

        public override void LogSetMachineInstructionQueues(int frameNumber, int machineId, MachineInstructionQueue machineInstructionQueue)
        {
            str += "Machine " + machineId + " has received the instructions \"";
            for (int i = 0; i < machineInstructionQueue.instructions.Length; i++)
            {
                str += machineInstructionQueue.instructions[i];
            }
            str += "\".\r\n";
        }
        #endregion
    }
}
