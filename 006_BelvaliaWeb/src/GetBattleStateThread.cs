/*
 * Runs one update round as a thread body: it asks the processor to refresh the battle state and
 * fill the shared queues, then pauses briefly, and pauses longer after a data error.
 */
using System.Threading;

namespace Belvalia.Web{
  public class GetBattleStateThread{
    private SynchronizedWebGameProcessor gameProcessor;
    private MachineInstructionQueue[] machineInstructionQueues;
    public GetBattleStateThread(SynchronizedWebGameProcessor theGameProcessor, MachineInstructionQueue[] theMachineInstructionQueues){
      gameProcessor = theGameProcessor;
      machineInstructionQueues = theMachineInstructionQueues;
    }
    public void Run(){
      try{
        gameProcessor.UpdateSynchronized(machineInstructionQueues);
      }catch(DataIOException){
        Thread.Sleep(2000);
      }
      Thread.Sleep(100);
    }
  }
}
