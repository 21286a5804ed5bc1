/*
 * Tests the web pipelines and converters against a local contest host. An operator-side processor
 * runs sessions from uploaded instructions and posts results, which a read-only viewer, player
 * requests and a session data client then read back. RunOperator is the shared setup: Prepare,
 * countdown, start, then one RunSession per session, with the uploads placed before each one.
 * Other tests cover game creation, the team list page, and how failures come back as marker
 * strings.
 */
using System.Collections;
using Belvalia;
using Belvalia.Web;
using BelvaliaMain;
using Mizuhanome;
using Xunit;

public class WebTests
{
    // The operator's loop as BelvaliaMainForm joins it.
    static GameProcessor RunOperator(ContestServerHost host, InstructionLogger instructionLogger, GameConfiguration configuration, int sessionsToRun)
    {
        DataWebPipeline pipeline = new DataWebPipeline(ContestServerHost.ContestId, ContestServerHost.Password, host.Url);
        GameProcessor processor = new GameProcessor(configuration, pipeline,
            new BranchLogger(new ILogger[] { new StringLogger(), instructionLogger }));
        processor.Prepare();
        processor.StartCountdown();
        processor.StartGame();
        // Team 1 uploads for its three machines before the first session, and the reply must begin
        // with an OK status.
        Assert.StartsWith("<data><status>OK", host.Upload("team1token", "22", "", "5"));
        processor.RunSession();
        // Each later session runs after team 2 uploads "1" for its first machine.
        for (int s = 1; s < sessionsToRun; s++)
        {
            host.Upload("team2token", "1");
            processor.RunSession();
        }
        return processor;
    }

    [Fact]
    public void OperatorRunsTheUploadedInstructionsAndPostsEachResult()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            // Contest 1 is used directly here, so only the password decides whether the connection
            // succeeds.
            Assert.False(new DataWebPipeline(1, "wrong", host.Url).Connect());
            Assert.True(new DataWebPipeline(1, ContestServerHost.Password, host.Url).Connect());
            host.CreateGame(2);
            InstructionLogger instructionLogger = new InstructionLogger();
            GameProcessor processor = RunOperator(host, instructionLogger, new GameConfiguration(), 1);
            int[] start = ContestServerHost.NewPositions();
            MachineState[] machines = processor.GetMachineStates();
            // After one session, "22" has moved machine 0 by +2 and "5" has moved machine 2 by -1.
            // Machine 3, of team 2, has had nothing uploaded yet and stays put.
            Assert.Equal(start[0] + 2, machines[0].position);
            Assert.Equal(start[2] - 1, machines[2].position);
            Assert.Equal(start[3], machines[3].position);
            // Team 1's line is "22", "" and "5" joined by spaces; team 2's line is empty.
            Assert.StartsWith("22  5\n  \n", instructionLogger.GetLog());
            // The process state reads 1 after the first of two sessions and 2 after the second.
            Assert.Equal(1, processor.GetProcessState());

            host.Upload("team2token", "1");
            processor.RunSession();
            Assert.Equal(2, processor.GetProcessState());
            // The log now starts with the second session's lines: team 1 is empty, and team 2's
            // first machine has "1".
            Assert.StartsWith("  \n1  \n", instructionLogger.GetLog());
            // The session data client reads what the operator posted after session 2. Machine 3's
            // status holds its position moved by -41 by the "1".
            MizuhatoreResult posted = new MizuhanomeClient(1, "", host.Url).getSessionDataSync();
            Assert.Equal(2, posted.session);
            Assert.Contains("2:1:" + (start[3] - 41) + ":", (string)posted.machineStatus[3]);
        }
    }

    [Fact]
    public void ViewerFollowsWhatTheOperatorPosted()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            host.CreateGame(3);
            // Three sessions are created but only two run, so the viewer must stop at session 2
            // rather than at the limit.
            GameProcessor operatorProcessor = RunOperator(host, new InstructionLogger(), new GameConfiguration(), 2);

            SynchronizedWebGameProcessor viewer = new SynchronizedWebGameProcessor(new GameConfiguration(),
                new DataWebReadonlyPipeline(ContestServerHost.ContestId, ContestServerHost.Password, host.Url), null);
            viewer.Prepare();
            viewer.StartGame();
            MachineInstructionQueue[] queues = new MachineInstructionQueue[18];
            // One update catches up and fills the queues with the latest session's instructions:
            // "1" for machine 3 and nothing for machine 0.
            viewer.UpdateSynchronized(queues);
            Assert.Equal(2, viewer.sessionNumber);
            Assert.Equal("1", queues[3].GetString());
            Assert.Equal("", queues[0].GetString());
            // Positions, water amounts and provisions must match the operator's state exactly.
            MachineState[] expected = operatorProcessor.GetMachineStates();
            for (int i = 0; i < 18; i++)
            {
                Assert.Equal(expected[i].position, viewer.GetBattleState().machineStates[i].position);
                Assert.Equal(expected[i].quantityOfWater, viewer.GetBattleState().machineStates[i].quantityOfWater);
            }
            ProvisionState[] provisions = operatorProcessor.GetProvisionStates();
            for (int i = 0; i < provisions.Length; i++)
            {
                Assert.Equal(provisions[i].quantityOfWater, viewer.GetBattleState().provisionStates[i].quantityOfWater);
            }
        }
    }

    [Fact]
    public void CreatedGameIsWhatThePipelinesReadBack()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            // A wrong password gives a page whose body states the refusal; the correct one gives a
            // page with no h1 heading.
            string refused = host.CreateGame(4, "wrong");
            Assert.Contains("Wrong contest password.", KXmlReader.CreateFromString(refused).lookup("/html/body"));
            Assert.Null(KXmlReader.CreateFromString(host.CreateGame(4)).lookup("/html/body/h1"));

            GameInformation info = new HttpRequester(host.Url).downloadGameInformation(ContestServerHost.ContestId);
            Assert.Equal("Test Game", info.gameTitle);
            Assert.Equal(4, info.sessionLimit);
            Assert.Equal(6, info.numberOfTeams);
            // Team arrays are one-based, so the six ids sit at indices 1 to 6.
            Assert.Equal(ContestServerHost.TeamIds, new int[] { info.teamIds[1], info.teamIds[2], info.teamIds[3], info.teamIds[4], info.teamIds[5], info.teamIds[6] });
            Assert.Equal("Naiad", info.teamNames[2]);
            Assert.Equal(ContestServerHost.NewMap().cells, info.map.cells);
            for (int i = 0; i < 18; i++)
            {
                Assert.Equal(ContestServerHost.NewPositions()[i], info.initialMachineStates[i].position);
                // Courts follow machine index in threes: court i/3 + 1.
                Assert.Equal(i / 3 + 1, info.initialMachineStates[i].courtId);
            }
        }
    }

    [Fact]
    public void TeamListPageOffersEveryAccount()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            KXmlReader page = KXmlReader.CreateFromString(new HttpRequester(host.Url).DownloadCreateGame());
            // The first table row of the create-game page holds the account select, which lists
            // automatic controllers by id and teams by number.
            string select = ((KXmlReader)page.findObject("/html/body/form/table/tr")[0]).lookup("/root/td/select");
            Assert.Contains("<option value=\"10001\">AutoController1</option>", select);
            Assert.Contains("<option value=\"3\">Undine</option>", select);
        }
    }

    [Fact]
    public void PlayersReadTheMapAndGetTheLatestStateBackForTheirInstructions()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            host.CreateGame(2);
            GameInformation info;
            // An empty string from the converter means success, and info is filled through the out
            // parameter.
            Assert.Equal("", ResultConverter.ToGameInformationForPlayer(
                new HttpRequester(host.Url).DownloadGameInformationForPlayer("1"), out info));
            Assert.Equal("Test Game", info.gameTitle);
            // Court 4 belongs to the automatic controller 10001.
            Assert.Equal(10001, info.teamIds[4]);
            Assert.Equal(ContestServerHost.NewPositions()[17], info.initialMachineStates[17].position);

            RunOperator(host, new InstructionLogger(), new GameConfiguration(), 1);
            HttpRequester requester = new HttpRequester(host.Url);
            requester.sendInstructions("team3token", new string[] { "4", "4", "4" });
            BattleState state = new BattleState(new GameConfiguration(), info, null);
            int session;
            // Wait returns the reply the player gets for its upload. After one operator session,
            // it reports session 1 and machine 0 at its start plus 2.
            Assert.Equal("", ResultConverter.ToBattleStateForPlayer(ContestServerHost.Wait(requester), state, out session));
            Assert.Equal(1, session);
            Assert.Equal(ContestServerHost.NewPositions()[0] + 2, state.machineStates[0].position);

            // An unknown token comes back as the "invalid token" marker.
            Assert.Equal("invalid token", ResultConverter.ToBattleStateForPlayer(host.Upload("nobody", "1", "1", "1"), state, out session));
        }
    }

    [Fact]
    public void FailuresComeBackAsMarkersAndLeaveTheStateAlone()
    {
        using (ContestServerHost host = new ContestServerHost())
        {
            host.CreateGame(2);
            // Game information still loads with the wrong password, but reading the instruction
            // queues throws DataIOException.
            DataWebPipeline pipeline = new DataWebPipeline(1, "wrong", host.Url);
            GameInformation info = pipeline.InputGameInformation();
            Assert.Throws<DataIOException>(() => pipeline.InputMachineInstructionQueues(info));
            // A request to an address with no server returns the "connection error" marker instead
            // of throwing.
            Assert.Equal("connection error", new HttpRequester("http://localhost:1").DownloadBattleStateForOperator("1"));

            BattleState state = new BattleState(new GameConfiguration(), info, null);
            int session;
            // Empty text maps to "connection error", "time out" passes through, and an NG status
            // returns "NG". None of these change the state, as machine 5 still being at its start
            // shows.
            Assert.Equal("connection error", ResultConverter.ToBattleState("", state, out session));
            Assert.Equal("time out", ResultConverter.ToBattleState("time out", state, out session));
            Assert.Equal("NG", ResultConverter.ToBattleState(new HttpRequester(host.Url).DownloadBattleStateForOperator("1"), state, out session));
            Assert.Equal(ContestServerHost.NewPositions()[5], state.machineStates[5].position);
            GameInformation none;
            // An NG status with no message gives "Unknown Error" and leaves the out value null.
            Assert.Equal("Unknown Error", ResultConverter.ToGameInformationForPlayer("<data><status>NG</status></data>", out none));
            Assert.Null(none);
        }
    }
}
