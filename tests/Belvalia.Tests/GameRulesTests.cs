/*
 * Builds a BattleState from a 5x5 map and a list of MachineStates, gives each machine one
 * instruction string, and checks positions, waits and water after single frames. The map is
 * row-major, so a position is y * 5 + x. The remaining tests parse instruction strings with
 * MachineInstructionQueue and score prepared boards with Result, checking enclosed cells and the
 * ranking order.
 */
using Belvalia;
using Xunit;

// Rules of 001 on a 5x5 map. Cell types: 0 wall, 1 plain (providable), 3 charge, 4 slow (x2).
public class GameRulesTests
{
    const int W = 5;

    static BattleState NewBattle(int[] cells, params MachineState[] machines)
    {
        GameInformation info = new GameInformation();
        info.gameTitle = "rules";
        // numberOfTeams is raised to the largest courtId among the machines, so the team count
        // follows the machines that are given.
        foreach (MachineState m in machines) info.numberOfTeams = System.Math.Max(info.numberOfTeams, m.courtId);
        info.numberOfMachines = machines.Length;
        info.initialMachineStates = machines;
        info.map = new Map();
        info.map.width = W;
        info.map.height = W;
        info.map.cells = cells;
        info.sessionLimit = 1;
        return new BattleState(new GameConfiguration(), info, null);
    }

    static int[] Plain()
    {
        int[] cells = new int[W * W];
        for (int i = 0; i < cells.Length; i++) cells[i] = 1;
        return cells;
    }

    static void Give(BattleState battle, params string[] instructions)
    {
        // Queue i goes to machine i, so a test passes one string per machine, in the order the
        // machines were given to NewBattle.
        MachineInstructionQueue[] queues = new MachineInstructionQueue[instructions.Length];
        for (int i = 0; i < queues.Length; i++)
        {
            queues[i] = new MachineInstructionQueue();
            queues[i].SetInstructions(instructions[i]);
        }
        battle.SetMachineInstructionQueues(queues);
    }

    [Fact]
    public void MovesAreBlockedByWallsAndWaitIsChargedAtTheDestination()
    {
        int[] cells = Plain();
        // Position 8 is 1 * 5 + 3, that is (3,1), and position 5 is (0,1).
        cells[8] = 4;  // (3,1): slow cell
        cells[5] = 0;  // (0,1): wall
        BattleState battle = NewBattle(cells,
            new MachineState(1, 1, 1, 7, 0, 0),   // (2,1) moves right onto the slow cell
            new MachineState(2, 2, 1, 6, 0, 0),   // (1,1) moves left into the wall
            new MachineState(2, 2, 2, 12, 0, 0)); // (2,2) moves right
        Give(battle, "22", "5", "2");
        battle.RunFrame();
        Assert.Equal(8, battle.machineStates[0].position);
        // The expected waits read as 40 frames per move, doubled on the slow cell, less the frame
        // just run, giving 79; the move blocked by the wall still costs 39, and that machine stays
        // at 6.
        Assert.Equal(40 * 2 - 1, battle.machineStates[0].waitTime);
        Assert.Equal(6, battle.machineStates[1].position);
        Assert.Equal(39, battle.machineStates[1].waitTime);
        Assert.Equal(13, battle.machineStates[2].position);

        // A waiting machine polls nothing: its queue stays where it was until the wait runs out.
        for (int f = 0; f < 79; f++) battle.RunFrame();
        Assert.Equal(8, battle.machineStates[0].position);
        battle.RunFrame();
        Assert.Equal(9, battle.machineStates[0].position);
    }

    [Fact]
    public void ProvideNeedsWaterAProvidableCellAndNoOtherMachine()
    {
        int[] cells = Plain();
        cells[18] = 3; // charge cell, not providable
        BattleState battle = NewBattle(cells,
            new MachineState(1, 1, 1, 6, 0, 2),   // alone with water: provides
            new MachineState(1, 1, 2, 12, 0, 2),  // shares its cell: fails
            new MachineState(2, 2, 1, 12, 0, 2),
            new MachineState(2, 2, 2, 16, 0, 0),  // no water: fails
            new MachineState(2, 2, 3, 18, 0, 2)); // charge cell: fails
        // Machine 0 provides alone on 6: one of its two units goes to the cell, which becomes
        // court 1's, with a wait of 18. Machines 1 and 2 share 12, so machine 1's provide fails
        // and cell 12 stays empty. Machine 3 has no water, and machine 4 stands on a charge cell.
        Give(battle, "7", "7", "8", "7", "7");
        battle.RunFrame();
        Assert.Equal(1, battle.provisionStates[6].courtId);
        Assert.Equal(1, battle.provisionStates[6].quantityOfWater);
        Assert.Equal(1, battle.machineStates[0].quantityOfWater);
        Assert.Equal(18, battle.machineStates[0].waitTime);
        Assert.Equal(0, battle.provisionStates[12].quantityOfWater);
        Assert.Equal(2, battle.machineStates[1].quantityOfWater);
        Assert.Equal(0, battle.provisionStates[16].quantityOfWater);
        Assert.Equal(0, battle.provisionStates[18].quantityOfWater);
        Assert.Equal(2, battle.machineStates[4].quantityOfWater);
    }

    [Fact]
    public void ChargeOnlyOnChargeCellsAndPumpFromRivalWater()
    {
        int[] cells = Plain();
        cells[12] = 3;
        BattleState battle = NewBattle(cells,
            new MachineState(1, 1, 1, 12, 0, 0),  // charges
            new MachineState(1, 1, 2, 6, 0, 0),   // charge on a plain cell: nothing
            new MachineState(2, 2, 1, 0, 0, 0));  // moves towards court 1 water at (1,0)
        battle.provisionStates[1].courtId = 1;
        battle.provisionStates[1].quantityOfWater = 1;
        // Machine 0 charges from 0 to 5 water on charge cell 12, with a wait of 23, while the same
        // instruction on plain cell 6 gives machine 1 nothing. Machine 2's move onto court 1's
        // water at 1 leaves it at 0 and takes that one unit into the machine.
        Give(battle, "8", "8", "2");
        battle.RunFrame();
        Assert.Equal(5, battle.machineStates[0].quantityOfWater);
        Assert.Equal(23, battle.machineStates[0].waitTime);
        Assert.Equal(0, battle.machineStates[1].quantityOfWater);
        Assert.Equal(0, battle.machineStates[2].position);
        Assert.Equal(1, battle.machineStates[2].quantityOfWater);
        Assert.Equal(0, battle.provisionStates[1].quantityOfWater);
    }

    [Fact]
    public void QueuesTurnAnythingOutOfRangeIntoChargeAndChargeWhenEmpty()
    {
        MachineInstructionQueue queue = new MachineInstructionQueue();
        // The digits 9, 'a' and 0 all become 8, so "19a0" reads as "1888"; one poll returns 1 and
        // splits the string into processed "1" and unprocessed "888".
        queue.SetInstructions("19a0");
        Assert.Equal("1888", queue.GetString());
        Assert.Equal(1, queue.Poll());
        Assert.Equal("1", queue.GetProcessedString());
        Assert.Equal("888", queue.GetUnprocessedString());
        // Loading an int array replaces the queue: 0 and 9 become 8 and 7 is kept. After its three
        // entries are polled, the empty queue still returns 8.
        queue.SetInstructions(new int[] { 0, 7, 9 });
        Assert.Equal("878", queue.GetString());
        queue.Poll(); queue.Poll(); queue.Poll();
        Assert.Equal(8, queue.Poll());
    }

    [Fact]
    public void ResultFillsEnclosedCellsAndRanksByCellsThenWaterThenLessMachineWater()
    {
        int[] cells = Plain();
        BattleState battle = NewBattle(cells,
            new MachineState(1, 1, 1, 0, 0, 3),
            new MachineState(2, 2, 1, 24, 0, 0));
        // Court 1 rings the centre cell 12; court 2 holds one cell in a corner.
        foreach (int p in new int[] { 6, 7, 11, 13, 17, 18 })
        {
            battle.provisionStates[p].courtId = 1;
            battle.provisionStates[p].quantityOfWater = 1;
        }
        battle.provisionStates[4].courtId = 2;
        battle.provisionStates[4].quantityOfWater = 2;
        // Court 1 scores 7 point cells (its six plus the enclosed 12), 6 stored water from six
        // cells of 1, and 3 water left in its machine. Cell 0, with only a machine on it, belongs
        // to no court.
        Result result = new Result(battle.gameInformation, battle);
        Assert.Equal(1, result.pointCellcourtIds[12]);
        Assert.Equal(0, result.pointCellcourtIds[0]);
        Assert.Equal(1, result.scores[0].courtId);
        Assert.Equal(7, result.scores[0].numberOfPointCells);
        Assert.Equal(6, result.scores[0].totalProvision);
        Assert.Equal(3, result.scores[0].totalMachineWater);
        Assert.Equal(new int[] { 1, 2 }, new int[] { result.scores[0].rank, result.scores[1].rank });

        // Equal cells: more stored water wins, then less water left in machines; equal scores
        // share a rank and the next score takes its position number.
        battle = NewBattle(Plain(),
            new MachineState(1, 1, 1, 1, 0, 0),
            new MachineState(2, 2, 1, 2, 0, 5),
            new MachineState(3, 3, 1, 3, 0, 5),
            new MachineState(4, 4, 1, 4, 0, 1));
        // Each court holds one corner, so point cells tie at 1. Court 1 stores 1 against 2 for the
        // others and comes last. Of the rest, court 4 keeps 1 water in its machine against 5 for
        // courts 2 and 3, so court 4 ranks 1, courts 2 and 3 share rank 2, and court 1 takes rank
        // 4.
        int[] corners = { 0, 4, 20, 24 };
        for (int i = 0; i < 4; i++)
        {
            battle.provisionStates[corners[i]].courtId = i + 1;
            battle.provisionStates[corners[i]].quantityOfWater = i == 0 ? 1 : 2;
        }
        result = new Result(battle.gameInformation, battle);
        Assert.Equal(new int[] { 4, 2, 3, 1 }, System.Array.ConvertAll(result.scores, s => s.courtId));
        Assert.Equal(new int[] { 1, 2, 2, 4 }, System.Array.ConvertAll(result.scores, s => s.rank));
    }
}
