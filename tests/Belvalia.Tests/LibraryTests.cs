/*
 * Unit tests for library parts that need no server: the hexagonal map's shape, a synchronized
 * processor fed by an in-memory pipeline, the random-destination NPC's instructions, saving
 * settings, the XML reader's path queries and the instruction log. Each test builds its inputs
 * inline and checks results against hand-worked values.
 */
using System.Collections;
using System.Collections.Generic;
using Belvalia;
using Belvalia.Config;
using Belvalia.Extension;
using Belvalia.Npc;
using BelvaliaMain;
using Xunit;

public class ExtensionTests
{
    [Fact]
    public void HexagonalMapIsSixfoldSymmetricAroundItsCentre()
    {
        // Radius 3 gives a 5x5 grid with centre index 12, which is (2,2) when positions are x +
        // 5y, and the centre must hold the last list value, 4.
        HexagonalMap map = new HexagonalMap(3, new int[] { 1, 2, 3, 4 });
        Assert.Equal(5, map.width);
        Assert.Equal(12, map.GetCenter());
        Assert.Equal(4, map.cells[12]);
        // With positions as x + 5y, 13 is (3,2) and 18 is (3,3): one step about 12 moves 13 to 18,
        // and six steps bring it back to 13, so a step is a sixth of a turn.
        Assert.Equal(18, HexagonalMap.GetRotatedPosition(13, 5, 12, 1));
        Assert.Equal(13, HexagonalMap.GetRotatedPosition(13, 5, 12, 6));
        // Cells with x - y or y - x above 2 are the two cut corners of the square and must stay 0.
        // The rest form the hexagon of 1 + 6 + 12 = 19 cells, and each must equal the cell one
        // step round, which gives sixfold symmetry.
        int inside = 0;
        for (int p = 0; p < 25; p++)
        {
            int x = p % 5, y = p / 5;
            if (x - y > 2 || y - x > 2) { Assert.Equal(0, map.cells[p]); continue; }
            inside++;
            Assert.NotEqual(0, map.cells[p]);
            Assert.Equal(map.cells[p], map.cells[HexagonalMap.GetRotatedPosition(p, 5, 12, 1)]);
        }
        Assert.Equal(19, inside);
    }

    // The processor's caller hands in the pipeline; this one serves a fixed game and session number.
    class Pipeline : IDataPipeline
    {
        /// <summary>
        /// Session number the fake pipeline reports; the test raises it to let the processor
        /// advance.
        /// </summary>
        public int session;
        /// <summary>
        /// Every process state the processor outputs, in order, so the test can check the last one.
        /// </summary>
        public List<int> states = new List<int>();
        /// <summary>
        /// One team, one machine and a radius-2 map keep frames cheap. Team arrays carry an unused
        /// entry at index 0. sessionLimit 3 is what ends the game in the second half of the test.
        /// </summary>
        public GameInformation InputGameInformation()
        {
            GameInformation info = new GameInformation();
            info.gameTitle = "sync";
            info.numberOfTeams = 1;
            info.teamNames = new string[] { "", "A" };
            info.teamIds = new int[] { 0, 1 };
            info.collegeNames = new string[] { "", "a" };
            info.numberOfMachines = 1;
            info.initialMachineStates = new MachineState[] { new MachineState(1, 1, 1, 0, 0, 0) };
            info.map = new HexagonalMap(2, new int[] { 1, 1 });
            info.sessionLimit = 3;
            return info;
        }
        public MachineInstructionQueue[] InputMachinePreviousInstructionQueues(GameInformation gameInformation)
        {
            return new MachineInstructionQueue[] { new MachineInstructionQueue() };
        }
        public int InputSessionNumber() { return session; }
        public void OutputProcessState(int processState) { states.Add(processState); }
        public MachineInstructionQueue[] InputMachineInstructionQueues(GameInformation gameInformation) { return null; }
        public bool Connect() { return true; }
        public void OutputBattleState(int sessionNumber, BattleState battleState) { }
        public void OutputSessionNumber(int sessionNumber) { }
        public void PresetSessionNumber(int sessionNumber) { }
        public void InputPreviousBattleState(BattleState battleState) { }
        public void InputBattleState(BattleState battleState) { }
        public void PublicizeGameInformation() { }
        public void Initialize() { }
        public void AcceptUploadInstructions() { }
    }

    [Fact]
    public void SynchronizedProcessorCatchesUpToTheSessionNumberAndIdlesAtTheLimit()
    {
        Pipeline pipeline = new Pipeline();
        SynchronizedGameProcessor processor = new SynchronizedGameProcessor(new GameConfiguration(), pipeline, null);
        processor.Prepare();
        processor.StartGame();
        pipeline.session = 1;
        // A thousand updates are far more than needed, yet the frame count stops at 180: the
        // processor runs only to the end of the reported session and then waits while still
        // RUNNING.
        for (int i = 0; i < 1000; i++) processor.UpdateSynchronized();
        Assert.Equal(180, processor.GetProcessedFrame());
        Assert.Equal(ProcessState.RUNNING, processor.GetProcessState());

        pipeline.session = 3;
        // The loop stops at the first update that leaves RUNNING, so the assertions see that
        // state.
        for (int i = 0; i < 1000 && processor.GetProcessState() == ProcessState.RUNNING; i++) processor.UpdateSynchronized();
        Assert.Equal(ProcessState.IDLING, processor.GetProcessState());
        Assert.Equal(ProcessState.IDLING, pipeline.states[pipeline.states.Count - 1]);
        // It idles only once all three sessions have run.
        Assert.Equal(3 * 180, processor.GetProcessedFrame());
        // An extra update after idling must process no more frames.
        processor.UpdateSynchronized();
        Assert.Equal(3 * 180, processor.GetProcessedFrame());
    }
}

public class NpcTests
{
    [Fact]
    public void DryMachinesHeadForTheNearestChargeCellAndFullOnesProvideOnTheWay()
    {
        GameInformation info = new GameInformation();
        // A 5x5 grid of plain cells, indexed x + 5y, with two cells set to 3.
        info.map = new Map();
        info.map.width = 5;
        info.map.height = 5;
        info.map.cells = new int[25];
        for (int i = 0; i < 25; i++) info.map.cells[i] = 1;
        info.map.cells[2] = 3;   // charge cell (2,0)
        info.map.cells[24] = 3;  // a farther one
        info.initialMachineStates = new MachineState[] {
            new MachineState(1, 1, 1, 10, 0, 0), new MachineState(1, 1, 2, 12, 0, 0), new MachineState(1, 1, 3, 12, 0, 0) };
        // Seeding Random with 1 makes the chosen destinations repeatable, so exact instruction
        // strings can be asserted.
        RandomDestinationNpc npc = new RandomDestinationNpc(0, new GameConfiguration(), info, new System.Random(1));
        MachineState[] now = {
            new MachineState(1, 1, 1, 0, 0, 0), new MachineState(1, 1, 2, 0, 0, 20), new MachineState(1, 1, 3, 0, 0, 19) };
        // One provision slot per cell, all empty. Current states differ only in the last
        // constructor argument: 0 and 19 both give "22" and 20 gives a route, so the choice
        // between the two behaviours falls between 19 and 20.
        string[] instructions = npc.GetInstruction(now, new ProvisionState[25]);
        Assert.Equal("22", instructions[0]);
        // "33" to its destination (2,2), with provides around each step, cut to 10.
        Assert.Equal("7373777777", instructions[1]);
        Assert.Equal("22", instructions[2]);
    }
}

public class ConfigTests
{
    [Fact]
    public void SavedSettingsAreWhatAFreshLoadReads()
    {
        // Current settings are read first so that the finally block can restore and save them
        // again, leaving the stored settings as found even when an assertion fails.
        string language = GeneralConfig.GetLanguage(), url = GeneralConfig.GetUrlPrefix();
        bool testMode = GeneralConfig.GetTestMode();
        try
        {
            GeneralConfig.SetLanguage("en-GB");
            GeneralConfig.SetUrlPrefix("http://localhost:1234");
            GeneralConfig.SetTestMode(false);
            Assert.True(GeneralConfig.Save());
            // Passing true lets CreateInstance use a non-public constructor, and the new instance
            // must show what Save just wrote.
            GeneralConfig fresh = (GeneralConfig)System.Activator.CreateInstance(typeof(GeneralConfig), true);
            Assert.Equal("en-GB", fresh.language);
            Assert.Equal("http://localhost:1234", fresh.urlPrefix);
            Assert.False(fresh.testMode);
        }
        finally
        {
            GeneralConfig.SetLanguage(language);
            GeneralConfig.SetUrlPrefix(url);
            GeneralConfig.SetTestMode(testMode);
            GeneralConfig.Save();
        }
    }
}

public class KXmlReaderTests
{
    [Fact]
    public void LookupFindAndFindObjectSkipEmptyNodes()
    {
        KXmlReader reader = KXmlReader.CreateFromString(
            "<result><status>OK</status><team><team_id>7</team_id><machine>a</machine></team><team></team><team><team_id>8</team_id></team><x></x></result>");
        // Paths start at the document's root element.
        Assert.Equal("OK", reader.lookup("/result/status"));
        // An element with no content reads as null, the same as a missing element.
        Assert.Null(reader.lookup("/result/x"));
        Assert.Null(reader.lookup("/result/missing"));
        // There are three team elements, but the empty one is skipped, which leaves 2.
        Assert.Equal(2, reader.find("/result/team").Count);
        ArrayList teams = reader.findObject("/result/team");
        // Each object from findObject is a reader of its own, queried from /root.
        Assert.Equal("7", ((KXmlReader)teams[0]).lookup("/root/team_id"));
        Assert.Equal("8", ((KXmlReader)teams[1]).lookup("/root/team_id"));
    }
}

public class LoggerTests
{
    [Fact]
    public void InstructionLogGivesOneLinePerTeamWithItsThreeMachines()
    {
        GameInformation info = new GameInformation();
        info.numberOfMachines = 18;
        info.initialMachineStates = new MachineState[18];
        // Eighteen machines, three per team: index i is machine i%3 + 1 of team i/3 + 1, so index
        // 4 is team 2's second machine and index 17 is team 6's third.
        for (int i = 0; i < 18; i++) info.initialMachineStates[i] = new MachineState(i / 3 + 1, i / 3 + 1, i % 3 + 1, 0, 0, 0);
        info.map = new HexagonalMap(2, new int[] { 1, 1 });
        StringEnglishLogger stringLogger = new StringEnglishLogger();
        InstructionLogger instructionLogger = new InstructionLogger();
        // The BranchLogger feeds both loggers from this one battle state.
        BattleState battle = new BattleState(new GameConfiguration(), info, new BranchLogger(new ILogger[] { stringLogger, instructionLogger }));
        MachineInstructionQueue[] queues = new MachineInstructionQueue[18];
        for (int i = 0; i < 18; i++)
        {
            queues[i] = new MachineInstructionQueue();
            queues[i].SetInstructions(i == 4 ? "12x" : i == 17 ? "7" : "");
        }
        battle.SetMachineInstructionQueues(queues);
        // One line per team, with its three machines' instructions joined by spaces. Empty
        // machines give two spaces, team 2 reads " 128 " for the queued "12x", and team 6 ends in
        // 7.
        Assert.Equal("  \n 128 \n  \n  \n  \n  7\n", instructionLogger.GetLog());
        Assert.Contains("Machine 4 has received the instructions \"128\".\r\n", stringLogger.GetLogString());
        // A second read returns an empty string, so reading the log empties it.
        Assert.Equal("", stringLogger.GetLogString());
    }
}
