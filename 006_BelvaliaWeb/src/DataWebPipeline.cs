/*
 * Connects the program's data pipeline to a MizuhanomeClient, which the constructor builds from
 * the contest ID, token and URL prefix. Each other method reads from that client, writes to it, or
 * does nothing. InputGameInformation polls until the client returns game data without an error. It
 * then builds 1-based team arrays, three machines per team and a fixed 41 by 41 map from
 * comma-separated strings. The session number kept by OutputSessionNumber is the one
 * InputMachineInstructionQueues asks commands for and InputSessionNumber returns, so it must be
 * set before commands are read. Most write calls retry every 200 ms until the client reports
 * success, blocking the caller meanwhile.
 */
using System.Threading;

using Belvalia.Config;
using Mizuhanome;

namespace Belvalia.Web
{
  /// <summary>
  /// ウェブ依存のDataPipeline実装.
  /// </summary>
  public class DataWebPipeline : IDataPipeline
  {
    /// <summary>コンテストID.</summary>
    protected int contestId;

    /// <summary>ウェブサーバURL.</summary>
    protected string urlPrefix;

    /// <summary>MizuhanomeClient.</summary>
    protected MizuhanomeClient mizuhanomeClient;

    /// <summary>セッション番号.</summary>
    protected int sessionNumber;

    /// <summary>
    /// インスタンスを生成する.
    /// </summary>
    /// <param name="theContestId">コンテストID.</param>
    /// <param name="token">トークン</param>
    /// <param name="theUrlPrefix">URLプレフィックス.</param>
    public DataWebPipeline(int theContestId, string token, string theUrlPrefix)
    {
      contestId       = theContestId;
      urlPrefix       = theUrlPrefix;
      // The client is created once and shared by every method; contestId and urlPrefix are also
      // kept so the read-only subclass can issue its own requests.
      mizuhanomeClient = new MizuhanomeClient(contestId, token, urlPrefix);
    }

    /// <summary>
    /// Web上のデータを経由するコンポーネントと接続する。
    /// </summary>
    /// <returns>接続に成功したら true、できなかったら false.</returns>
    public virtual bool Connect()
    {
      // A single attempt whose result is returned, whereas Initialize repeats the same gameInit
      // call until it succeeds.
      return mizuhanomeClient.gameInit();
    }

    /// <summary>
    /// WebからGameInformationを入力する。
    /// </summary>
    /// <returns>GameInformation.</returns>
    public virtual GameInformation InputGameInformation()
    {
      MizuhanomeGameData gameData;

      // Retries every 200 ms with no limit, so this call blocks until the server returns game data
      // without its error flag.
      while (true) {
        gameData = mizuhanomeClient.getGameData();
        if (!gameData.isError) {
          break;
        }
        Thread.Sleep(200);
      }

      GameInformation gameInformation = new GameInformation();

      gameInformation.gameTitle       = gameData.gameName;
      gameInformation.numberOfTeams   = gameData.teamCount;
      gameInformation.numberOfMachines = gameInformation.numberOfTeams * 3;

      int numberOfTeams   = gameInformation.numberOfTeams;
      int numberOfMachines = gameInformation.numberOfMachines;

      // Team arrays have numberOfTeams + 1 slots and are filled from index 1, so index 0 stays
      // empty and indices match the 1-based tindex used for teamData.
      gameInformation.teamNames          = new string[numberOfTeams + 1];
      gameInformation.teamIds            = new int[numberOfTeams + 1];
      gameInformation.collegeNames       = new string[numberOfTeams + 1];
      gameInformation.initialMachineStates = new MachineState[numberOfMachines];

      int eindex = 0;

      for (int tindex = 1; tindex <= numberOfTeams; tindex++) {
        gameInformation.teamNames[tindex]    = gameData.teamData[tindex].teamName;
        gameInformation.teamIds[tindex]      = gameData.teamData[tindex].teamId;
        gameInformation.collegeNames[tindex] = gameData.teamData[tindex].teamDomain;
        // Only the first three comma-separated entries are read, one per machine; fewer than three
        // entries, or a non-numeric one, makes indexing or int.Parse throw.
        string[] positions = gameData.teamData[tindex].startPosition.Split(new[] { ',' });
        for (int mindex = 0; mindex < 3; mindex++) {
          // Machines are stored team by team, each with its 1-based team index and a machine
          // number that restarts at 1 for every team: team 1 fills slots 0 to 2 and team 2 fills
          // slots 3 to 5.
          gameInformation.initialMachineStates[eindex++] = new MachineState(
            gameInformation.teamIds[tindex],
            tindex,
            mindex + 1,
            int.Parse(positions[mindex]),
            0,
            0
          );
        }
      }

      gameInformation.map       = new Map();
      gameInformation.map.width = 41;
      gameInformation.map.height = 41;
      int mapWidth  = gameInformation.map.width;
      int mapHeight = gameInformation.map.height;
      gameInformation.map.cells = new int[mapWidth * mapHeight];
      // Cells are row-major, so row 2, column 5 is index 2 * 41 + 5 = 87. Entries beyond the
      // received list become 0, and surplus entries are ignored.
      string[] mapCells = gameData.gameMap.Split(new[] { ',' });
      for (int rindex = 0; rindex < mapHeight; rindex++) {
        for (int cindex = 0; cindex < mapWidth; cindex++) {
          if ((rindex * mapWidth + cindex) < mapCells.Length) {
            gameInformation.map.cells[rindex * mapWidth + cindex] =
              int.Parse(mapCells[rindex * mapWidth + cindex]);
          } else {
            gameInformation.map.cells[rindex * mapWidth + cindex] = 0;
          }
        }
      }

      gameInformation.sessionLimit = gameData.totalSession;

      return gameInformation;
    }

    /// <summary>
    /// WebからInstructionを入力する。
    /// </summary>
    /// <param name="gameInformation">ゲーム情報オブジェクト.</param>
    /// <returns>InstructionQueueの配列.</returns>
    public virtual MachineInstructionQueue[] InputMachineInstructionQueues(GameInformation gameInformation)
    {
      int numberOfMachines = gameInformation.numberOfMachines;

      // Commands are requested for the session last stored by OutputSessionNumber; a null list
      // becomes DataIOException, which GetBattleStateThread catches.
      System.Collections.ArrayList commands = mizuhanomeClient.getCommand(sessionNumber);
      if (commands == null) throw new DataIOException();

      MachineInstructionQueue[] instructions = new MachineInstructionQueue[numberOfMachines];
      // Every machine starts with an empty instruction, so machines missing from the command list
      // still get a queue rather than null.
      for (int i = 0; i < numberOfMachines; i++) {
        instructions[i] = new MachineInstructionQueue();
        instructions[i].SetInstructions("");
      }

      // Machines whose initial courtId equals the command's siteNumber are numbered 1, 2, 3 in
      // array order, and each gets the command's instruction for its number. For example, if slots
      // 3 to 5 belong to court 2, slot 4 gets getCommand(2). A null instruction keeps the empty
      // default, and a later command for the same court overwrites an earlier one.
      foreach (MizuhanomeCommand command in commands) {
        int courtId = command.siteNumber;
        int courtMachineIndex = 1;
        for (int i = 0; i < numberOfMachines; i++) {
          if (gameInformation.initialMachineStates[i].courtId == courtId) {
            string instruction = command.getCommand(courtMachineIndex);
            if (instruction != null) {
              instructions[i].SetInstructions(instruction);
            }
            courtMachineIndex++;
          }
        }
      }
      return instructions;
    }

    /// <summary>
    /// この部分では何もしない.
    /// </summary>
    /// <param name="gameInformation">ゲーム情報オブジェクト.</param>
    /// <returns>常に null.</returns>
    public virtual MachineInstructionQueue[] InputMachinePreviousInstructionQueues(GameInformation gameInformation)
    {
      return null;
    }

    /// <summary>
    /// WebにBattleStateを出力する。
    /// </summary>
    /// <param name="sessionNumber">セッション番号.</param>
    /// <param name="battleState">対戦状態オブジェクト.</param>
    public virtual void OutputBattleState(int sessionNumber, BattleState battleState)
    {
      // The board is sent as two comma-separated, row-major strings, owner courtIds and
      // quantityOfWater values, together with every machine's state in one setResult call.
      MizuhatoreResult mizuhatoreResult = new MizuhatoreResult();

      string owner = "", provision = "";
      int numberOfMachines = battleState.gameInformation.numberOfMachines;
      int mapWidth  = battleState.gameInformation.map.width;
      int mapHeight = battleState.gameInformation.map.height;
      for (int i = 0; i < mapWidth * mapHeight; i++) {
        owner = owner + battleState.provisionStates[i].courtId;
        provision = provision + battleState.provisionStates[i].quantityOfWater;
        // A comma follows every entry but the last, so a 41 by 41 map gives 1681 values and 1680
        // commas.
        if (i < mapWidth * mapHeight - 1) {
          owner = owner + ",";
          provision = provision + ",";
        }
      }
      mizuhatoreResult.setOwnerMap(owner);
      mizuhatoreResult.setProvisionMap(provision);
      for (int i = 0; i < numberOfMachines; i++) {
        MachineState machineState = battleState.machineStates[i];
        mizuhatoreResult.addMachineState(
          machineState.teamId,
          machineState.machineId,
          machineState.position,
          machineState.quantityOfWater,
          machineState.waitTime
        );
      }
      mizuhanomeClient.setResult(mizuhatoreResult);
    }

    /// <summary>
    /// とりあえずWebには処理状態を送らない。
    /// </summary>
    /// <param name="processState">とりあえず無視する。</param>
    public virtual void OutputProcessState(int processState)
    {
    }

    /// <summary>
    /// セッション番号をWebに出力する。
    /// </summary>
    /// <param name="theSessionNumber">出力するセッション番号.</param>
    public virtual void OutputSessionNumber(int theSessionNumber)
    {
      // Stored before the loop, so InputSessionNumber and InputMachineInstructionQueues see the
      // new number even while the server call is still retrying; a negative number is stored but
      // never sent.
      sessionNumber = theSessionNumber;
      while (theSessionNumber >= 0 && !mizuhanomeClient.setCurrentSession(sessionNumber)) {
        Thread.Sleep(200);
      }
    }

    /// <summary>
    /// 先読みする予定のセッション番号をWebに出力する。
    /// </summary>
    /// <param name="theSessionNumber">出力するセッション番号.</param>
    public virtual void PresetSessionNumber(int theSessionNumber)
    {
      // Unlike OutputSessionNumber, the preset number is not stored, and negative values skip the
      // call.
      while (theSessionNumber >= 0 && !mizuhanomeClient.presetSession(theSessionNumber)) {
        Thread.Sleep(200);
      }
    }

    /// <summary>
    /// この部分では何もしない.
    /// </summary>
    /// <returns>与えられたセッション番号がそのまま返る.</returns>
    public virtual int InputSessionNumber()
    {
      // This is the last value given to OutputSessionNumber or parsed by the read-only subclass's
      // InputBattleState, and 0 if neither has run.
      return sessionNumber;
    }

    /// <summary>
    /// この部分では何もしない.
    /// </summary>
    /// <param name="battleState"></param>
    public virtual void InputPreviousBattleState(BattleState battleState)
    {
    }

    /// <summary>
    /// この部分では何もしない。.
    /// </summary>
    /// <param name="battleState">受け取る状態.</param>
    public virtual void InputBattleState(BattleState battleState)
    {
    }

    /// <summary>
    /// 競技場の地図情報を公開する。
    /// </summary>
    public virtual void PublicizeGameInformation()
    {
      // Blocks until the client reports success, retrying every 200 ms without limit.
      while (!mizuhanomeClient.mapEnable()) {
        Thread.Sleep(200);
      }
    }

    /// <summary>
    /// サーバにゲーム初期化リクエストを送る、
    /// </summary>
    public virtual void Initialize()
    {
      // Retries gameInit every 200 ms without limit.
      while (!mizuhanomeClient.gameInit()) {
        Thread.Sleep(200);
      }
    }

    /// <summary>
    /// 命令を受理する。
    /// </summary>
    public virtual void AcceptUploadInstructions()
    {
      // Retries every 200 ms until the client accepts.
      while (!mizuhanomeClient.commandAccept()) {
        Thread.Sleep(200);
      }
    }
  }
}
