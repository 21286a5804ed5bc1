/*
 * Two ILogger implementations that record only instruction queues being set, ignoring every other
 * event. StringLogger appends one Japanese sentence per call to a protected string buffer, which
 * GetLogString hands back and empties. Subclasses such as StringEnglishLogger override the virtual
 * methods to change the wording or log more events. InstructionLogger instead keeps the latest
 * queue text for each machine id in an 18-slot array. Its GetLog lays those slots out as a 6-row,
 * 3-column grid.
 */
using System;
using Belvalia;

namespace BelvaliaMain
{
    /// <summary>
    /// プレプロセスや一部の領域でのログの出力に使うクラス
    /// </summary>
    public class StringLogger : ILogger
    {
        /// <summary>
        /// Buffer shared with subclasses; it grows with each logged queue until GetLogString drains
        /// it.
        /// </summary>
        protected String str = "";
        #region ILogger メンバ

        public virtual void LogSetMachineInstructionQueues(int frameNumber, int machineId, MachineInstructionQueue machineInstructionQueue)
        {
            str += "ロボット" + machineId + "に対し命令列「";
            // Instructions are appended back to back with no separator, so instructions {1, 2, 3}
            // yield "123".
            for (int i = 0; i < machineInstructionQueue.instructions.Length; i++)
            {
                str += machineInstructionQueue.instructions[i];
            }
            str += "」がセットされました。\r\n";
        }

        /// <summary>
        /// This and the following empty bodies mean polling, moving, charging and providing events
        /// add no text unless a subclass overrides them.
        /// </summary>
        public virtual void LogMachinePollInstruction(int frameNumber, int machineId, int instruction)
        {
        }

        public virtual void LogMachineMoved(int frameNumber, int machineId, int instruction, int position,
            int frontPosition)
        {
        }

        public virtual void LogMachineCouldNotMove(int frameNumber, int machineId, int instruction, int position)
        {
        }

        public virtual void LogMachinePumpedFromProvisionCell(int frameNumber, int machineId, int instruction, int position,
            int frontPosition, int machineQuantity, int provisionQuantity)
        {
        }

        public virtual void LogMachineCharged(int frameNumber,
            int machineId, int instruction, int position, int machineQuantity)
        {
        }

        public virtual void LogMachineCouldNotChargeUnableCell(int frameNumber,
            int machineId, int instruction, int position, int machineQuantity)
        {
        }

        public virtual void LogMachineProvided(int frameNumber, int machineId, int instruction, int position,
            int machineQuantity, int provisionQuantity)
        {
        }

        public virtual void LogMachineCouldNotProvideLessWater(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
        {
        }

        public virtual void LogMachineCouldNotProvideOtherMachine(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
        {
        }

        public virtual void LogMachineCouldNotProvideUnableCell(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
        {
        }
        /// <summary>
        /// Returns everything logged since the previous call and resets the buffer, so a second
        /// call with no logging in between returns an empty string.
        /// </summary>
        public String GetLogString() {
            String retStr = str;
            str = "";
            return retStr;
        }
        #endregion
    }

    /// <summary>
    /// プレプロセスや一部の領域でのログの出力に使うクラス
    /// </summary>
    public class InstructionLogger : ILogger
    {
        /// <summary>
        /// One slot per machine id, 6 * 3 = 18, so a machineId outside 0..17 makes
        /// LogSetMachineInstructionQueues throw IndexOutOfRangeException; slots never set stay
        /// null.
        /// </summary>
        String[] logs = new String[6/* HEIGHT */ * 3/* NUM_OF_MACHINES */];

        #region ILogger メンバ

        public void LogSetMachineInstructionQueues(int frameNumber, int machineId, MachineInstructionQueue machineInstructionQueue)
        {
            // Overwrites rather than appends, so only the most recent queue for each machine
            // survives.
            logs[machineId] = machineInstructionQueue.GetString();
        }

        public void LogMachinePollInstruction(int frameNumber, int machineId, int instruction)
        {
        }

        public void LogMachineMoved(int frameNumber, int machineId, int instruction, int position,
            int frontPosition)
        {
        }

        public void LogMachineCouldNotMove(int frameNumber, int machineId, int instruction, int position)
        {
        }

        public void LogMachinePumpedFromProvisionCell(int frameNumber, int machineId, int instruction, int position,
            int frontPosition, int machineQuantity, int provisionQuantity)
        {
        }

        public void LogMachineCharged(int frameNumber,
            int machineId, int instruction, int position, int machineQuantity)
        {
        }

        public void LogMachineCouldNotChargeUnableCell(int frameNumber,
            int machineId, int instruction, int position, int machineQuantity)
        {
        }

        public void LogMachineProvided(int frameNumber, int machineId, int instruction, int position,
            int machineQuantity, int provisionQuantity)
        {
        }

        public void LogMachineCouldNotProvideLessWater(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
        {
        }

        public void LogMachineCouldNotProvideOtherMachine(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
        {
        }

        public void LogMachineCouldNotProvideUnableCell(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
        {
        }
        public String GetLog()
        {
            String retStr = "";
            // Slot i * 3 + j is row i, column j; machine 4, for example, lands in row 1, column 1.
            // Null slots concatenate as empty strings, leaving only their separating spaces.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    retStr += logs[i * 3 + j];
                    // A space goes between the three columns but not after the last, and each row
                    // ends with "\n".
                    if (j < 2)
                    {
                        retStr += " ";
                    }
                }
                retStr += "\n";

            }
            return retStr;
        }
        #endregion
    }
}
