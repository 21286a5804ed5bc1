/*
 * Declares one event per outcome of BattleState.RunFrame plus the setting of instruction queues.
 * BattleState passes its index into machineStates as machineId, not MachineState.machineId, and
 * passes quantities as the values after the change.
 */
namespace Belvalia
{
	public interface ILogger
	{
		void LogSetMachineInstructionQueues(int frameNumber, int machineId, MachineInstructionQueue machineInstructionQueue);
		void LogMachinePollInstruction(int frameNumber, int machineId, int instruction);
		/// <summary>
		/// frontPosition is the cell moved to.
		/// </summary>
		void LogMachineMoved(int frameNumber, int machineId, int instruction, int position, int frontPosition);
		void LogMachineCouldNotMove(int frameNumber, int machineId, int instruction, int position);
		/// <summary>
		/// frontPosition is the cell pumped from; the machine stays at position.
		/// </summary>
		void LogMachinePumpedFromProvisionCell(int frameNumber, int machineId, int instruction, int position, int frontPosition, int machineQuantity, int provisionQuantity);
		void LogMachineCharged(int frameNumber, int machineId, int instruction, int position, int machineQuantity);
		void LogMachineCouldNotChargeUnableCell(int frameNumber, int machineId, int instruction, int position, int machineQuantity);
		void LogMachineProvided(int frameNumber, int machineId, int instruction, int position, int machineQuantity, int provisionQuantity);
		void LogMachineCouldNotProvideLessWater(int frameNumber, int machineId, int instruction, int position, int machineQuantity);
		void LogMachineCouldNotProvideOtherMachine(int frameNumber, int machineId, int instruction, int position, int machineQuantity);
		void LogMachineCouldNotProvideUnableCell(int frameNumber, int machineId, int instruction, int position, int machineQuantity);
	}
}
