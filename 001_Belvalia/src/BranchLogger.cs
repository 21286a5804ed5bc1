/*
 * Fans each ILogger event out to several loggers, so BattleState, which takes a single logger, can
 * report to all of them. Every method loops over the array in order and forwards its arguments
 * unchanged, so each receiving logger sees identical values and the same object references.
 */
namespace Belvalia
{
	public class BranchLogger : ILogger
	{
		/// <summary>
		/// Holds the caller's array reference as given, so later changes to that array change which
		/// loggers receive events.
		/// </summary>
		private ILogger[] loggers;

		public BranchLogger(ILogger[] theLoggers)
		{
			loggers = theLoggers;
		}

		/// <summary>
		/// BattleState passes a clone here, but the same instance goes to every logger, so a logger
		/// that polls or changes it affects what later loggers see.
		/// </summary>
		public void LogSetMachineInstructionQueues(int frameNumber, int machineId, MachineInstructionQueue machineInstructionQueue)
		{
			// Loggers are called in array order; an exception from one ends the loop, so later
			// loggers miss that event.
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogSetMachineInstructionQueues(frameNumber, machineId, machineInstructionQueue);
			}
		}

		public void LogMachinePollInstruction(int frameNumber, int machineId, int instruction)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachinePollInstruction(frameNumber, machineId, instruction);
			}
		}

		/// <summary>
		/// position is where the machine stood before the move and frontPosition is the cell it
		/// moved to.
		/// </summary>
		public void LogMachineMoved(int frameNumber, int machineId, int instruction, int position, int frontPosition)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachineMoved(frameNumber, machineId, instruction, position, frontPosition);
			}
		}

		public void LogMachineCouldNotMove(int frameNumber, int machineId, int instruction, int position)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachineCouldNotMove(frameNumber, machineId, instruction, position);
			}
		}

		/// <summary>
		/// Both quantities are the values after one unit has passed from the cell to the machine.
		/// </summary>
		public void LogMachinePumpedFromProvisionCell(int frameNumber, int machineId, int instruction, int position, int frontPosition, int machineQuantity, int provisionQuantity)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachinePumpedFromProvisionCell(frameNumber, machineId, instruction, position, frontPosition, machineQuantity, provisionQuantity);
			}
		}

		public void LogMachineCharged(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachineCharged(frameNumber, machineId, instruction, position, machineQuantity);
			}
		}

		public void LogMachineCouldNotChargeUnableCell(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachineCouldNotChargeUnableCell(frameNumber, machineId, instruction, position, machineQuantity);
			}
		}

		/// <summary>
		/// Both quantities are the values after one unit has passed from the machine to the cell.
		/// </summary>
		public void LogMachineProvided(int frameNumber, int machineId, int instruction, int position, int machineQuantity, int provisionQuantity)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachineProvided(frameNumber, machineId, instruction, position, machineQuantity, provisionQuantity);
			}
		}

		public void LogMachineCouldNotProvideLessWater(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachineCouldNotProvideLessWater(frameNumber, machineId, instruction, position, machineQuantity);
			}
		}

		public void LogMachineCouldNotProvideOtherMachine(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachineCouldNotProvideOtherMachine(frameNumber, machineId, instruction, position, machineQuantity);
			}
		}

		public void LogMachineCouldNotProvideUnableCell(int frameNumber, int machineId, int instruction, int position, int machineQuantity)
		{
			for (int i = 0; i < loggers.Length; i++)
			{
				loggers[i].LogMachineCouldNotProvideUnableCell(frameNumber, machineId, instruction, position, machineQuantity);
			}
		}
	}
}
