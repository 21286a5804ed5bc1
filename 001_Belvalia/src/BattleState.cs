/*
 * Simulates one match frame by frame on a grid stored as a flat array indexed y * width + x,
 * holding every team's machines and the water placed on each cell. RunFrame does the work. It
 * polls at most one instruction per idle machine from its MachineInstructionQueue, then resolves
 * providing, moving or blocked pumping, charging and wait times in fixed phases, and reports each
 * outcome to the optional ILogger. Machine and cell states are mutable objects reachable through
 * public fields, while the three private arrays are scratch space reused every frame. The
 * constructor's queues are empty and poll as charge, so SetMachineInstructionQueues supplies the
 * real instructions.
 */
using System;

namespace Belvalia
{
	/// <summary>
	/// 一局の状態を表すクラス。自分だけでなく、対戦相手のマシンの情報も保有する。
	/// </summary>
	public class BattleState
	{
		/// <summary>
		/// ゲームの設定
		/// </summary>
		public GameConfiguration gameConfiguration;
		/// <summary>
		/// ゲームの情報
		/// </summary>
		public GameInformation gameInformation;
		/// <summary>
		/// ロガー
		/// </summary>
		public ILogger logger;
		/// <summary>
		/// マシンの状態リスト(現在の状態)
		/// gameInformation.initialMachineStatesの各要素のcloneから始まる
		/// </summary>
		public MachineState[] machineStates;
		/// <summary>
		/// マシンの命令列リスト
		/// </summary>
		public MachineInstructionQueue[] machineInstructionQueues;
		/// <summary>
		/// 水源の状態
		/// </summary>
		public ProvisionState[] provisionStates;
		/// <summary>
		/// 現在のフレーム番号
		/// </summary>
		public int frameNumber;
		/// <summary>
		/// 一時データ：あるセルに存在するマシンの数。
		/// </summary>
		private int[] numberOfContainMachines;
		/// <summary>
		/// 一時データ：各マシンのインストラクション
		/// </summary>
		private int[] machineInstructions;
		/// <summary>
		/// 一時データ：各マシンが水の取り合いをしているかどうか
		/// </summary>
		private bool[] isUnpiling;

		/// <summary>
		/// Builds every per-machine and per-cell array once from the game information, so the map
		/// size and machine count stay fixed for the life of the object.
		/// </summary>
		public BattleState(GameConfiguration theGameConfiguration, GameInformation theGameInformation, ILogger theLogger)
		{
			gameConfiguration = theGameConfiguration;
			gameInformation = theGameInformation;
			logger = theLogger;

			int numberOfMachines = gameInformation.numberOfMachines;
			int width = gameInformation.map.width;
			int height = gameInformation.map.height;

			//初期状態
			machineStates = new MachineState[numberOfMachines];
			for (int i = 0; i < numberOfMachines; i++)
			{
				// Cloned so that simulating never changes the initial states kept in
				// gameInformation.
				machineStates[i] = gameInformation.initialMachineStates[i].Clone();
			}

			//命令
			machineInstructionQueues = new MachineInstructionQueue[numberOfMachines];
			for (int i = 0; i < numberOfMachines; i++)
			{
				machineInstructionQueues[i] = new MachineInstructionQueue();
			}

			//水源
			provisionStates = new ProvisionState[width * height];
			// One provision state per map cell, each starting with court 0 and no water.
			for (int i = 0; i < width * height; i++)
			{
				provisionStates[i] = new ProvisionState();
			}

			// Scratch arrays are allocated here and overwritten every frame, so RunFrame allocates
			// nothing.
			numberOfContainMachines = new int[width * height];
			machineInstructions = new int[numberOfMachines];
			isUnpiling = new bool[numberOfMachines];

			frameNumber = 0;
		}

		/// <summary>
		/// Looks up the attribute of the cell type stored at a flat position with no bounds check,
		/// so the position must lie within the map.
		/// </summary>
		protected CellAttribute GetCellAttribute(int position)
		{
			return gameConfiguration.cellAttributes[gameInformation.map.cells[position]];
		}

		protected CellAttribute GetCellAttribute(int x, int y)
		{
			int width = gameInformation.map.width;
			int height = gameInformation.map.height;
			// Coordinates off the map are treated as cell type 0, so a step off an edge gets
			// whatever attribute index 0 holds; with the default configuration that type cannot be
			// stepped on.
			if (x < 0 || x >= width || y < 0 || y >= height)
			{
				return gameConfiguration.cellAttributes[0];
			}
			else
			{
				return GetCellAttribute(y * width + x);
			}
		}

		/// <summary>
		/// The phases run in a set order. Instructions are chosen from positions at the start of
		/// the frame. Providing happens before moving, so water placed this frame already blocks
		/// rival moves. Wait times are set from the cell each machine ends on.
		/// </summary>
		public void RunFrame()
		{
			//新たに実行されるインストラクションを決める。
			//停止時間中のマシンの命令は待機中である。
			int[] displacementX = gameConfiguration.displacementX;
			int[] displacementY = gameConfiguration.displacementY;
			int numberOfMachines = gameInformation.numberOfMachines;
			int width = gameInformation.map.width;
			int height = gameInformation.map.height;
			for (int i = 0; i < numberOfMachines; i++)
			{
				// Only a machine whose wait has run out takes a new instruction; the others get
				// code 0, which matches no phase below and so does nothing.
				if (machineStates[i].waitTime == 0)
				{
					machineInstructions[i] = machineInstructionQueues[i].Poll();
					if (logger != null) { logger.LogMachinePollInstruction(frameNumber, i, machineInstructions[i]); }
				}
				else
				{
					machineInstructions[i] = 0;
				}
			}

			//あるセルに存在するマシンの数を求める
			for (int i = 0; i < numberOfMachines; i++)
			{
				// Only cells holding a machine are reset, which is enough because the counts are
				// read only at machine positions.
				numberOfContainMachines[machineStates[i].position] = 0;
			}
			for (int i = 0; i < numberOfMachines; i++)
			{
				numberOfContainMachines[machineStates[i].position]++;
			}

			//水を供給するマシンを処理する
			for (int i = 0; i < numberOfMachines; i++)
			{
				// Code 7 moves one unit of water from the machine to its current cell, but only
				// when the machine is alone there, the cell allows providing and the machine holds
				// water.
				if (machineInstructions[i] == 7)
				{
					if (numberOfContainMachines[machineStates[i].position] == 1)
					{
						if (GetCellAttribute(machineStates[i].position).canBeProvided)
						{
							if (machineStates[i].quantityOfWater > 0)
							{
								// Providing overwrites the cell's court, so the cell belongs to
								// the court that provided to it last.
								provisionStates[machineStates[i].position].courtId = machineStates[i].courtId;
								provisionStates[machineStates[i].position].quantityOfWater++;
								machineStates[i].quantityOfWater--;
								if (logger != null) { logger.LogMachineProvided(frameNumber, i, machineInstructions[i], machineStates[i].position, machineStates[i].quantityOfWater, provisionStates[machineStates[i].position].quantityOfWater); }
							}
							else
							{
								if (logger != null) { logger.LogMachineCouldNotProvideLessWater(frameNumber, i, machineInstructions[i], machineStates[i].position, machineStates[i].quantityOfWater); }
							}
						}
						else
						{
							if (logger != null) { logger.LogMachineCouldNotProvideUnableCell(frameNumber, i, machineInstructions[i], machineStates[i].position, machineStates[i].quantityOfWater); }
						}
					}
					else
					{
						if (logger != null) { logger.LogMachineCouldNotProvideOtherMachine(frameNumber, i, machineInstructions[i], machineStates[i].position, machineStates[i].quantityOfWater); }
					}
				}
			}

			//移動するマシンを調べて移動する。水の取り合いになるマシンはそのまま動かずに取得する制御をする。
			for (int i = 0; i < numberOfMachines; i++)
			{
				isUnpiling[i] = false;
				// Codes 1 to 6 index displacementX and displacementY; for example, code 2 with the
				// default tables adds 1 to x, so a step from the right edge gives x = width, which
				// GetCellAttribute treats as off the map.
				if (machineInstructions[i] >= 1 && machineInstructions[i] <= 6)
				{
					int nextCellX = machineStates[i].position % width + displacementX[machineInstructions[i]];
					int nextCellY = machineStates[i].position / width + displacementY[machineInstructions[i]];
					if (GetCellAttribute(nextCellX, nextCellY).canBeStepped)
					{
						int nextPosition = nextCellY * width + nextCellX;
						// A target holding another court's water blocks the move; the machine
						// stays and is marked to pump from that cell in the next phase. Water of
						// its own court does not block.
						if (provisionStates[nextPosition].quantityOfWater > 0 && provisionStates[nextPosition].courtId != machineStates[i].courtId)
						{
							isUnpiling[i] = true;
						}
						else
						{
							if (logger != null) { logger.LogMachineMoved(frameNumber, i, machineInstructions[i], machineStates[i].position, nextPosition); }
							// Moves are applied one machine at a time and the cell counts are not
							// updated, so several machines can end on one cell.
							machineStates[i].position = nextPosition;
						}
					}
					else
					{
						if (logger != null) { logger.LogMachineCouldNotMove(frameNumber, i, machineInstructions[i], machineStates[i].position); }
					}
				}
				else if (machineInstructions[i] == 8)
				{
					// Code 8 adds 5 water on a chargeable cell; Poll also returns 8 once a queue
					// is exhausted, so an idle machine with no instructions left charges.
					if (GetCellAttribute(machineStates[i].position).canCharge)
					{
						machineStates[i].quantityOfWater += 5;
						if (logger != null) { logger.LogMachineCharged(frameNumber, i, machineInstructions[i], machineStates[i].position, machineStates[i].quantityOfWater); }
					}
					else
					{
						if (logger != null) { logger.LogMachineCouldNotChargeUnableCell(frameNumber, i, machineInstructions[i], machineStates[i].position, machineStates[i].quantityOfWater); }
					}
				}
			}

			//水源からポンプで吸い取る
			for (int i = 0; i < numberOfMachines; i++)
			{
				// The pumping machine did not move, so recomputing the target from its position
				// gives the same cell as in the move phase.
				if (isUnpiling[i])
				{
					int nextCellX = machineStates[i].position % width + displacementX[machineInstructions[i]];
					int nextCellY = machineStates[i].position / width + displacementY[machineInstructions[i]];
					int nextPosition = nextCellY * width + nextCellX;
					provisionStates[nextPosition].quantityOfWater--;
					machineStates[i].quantityOfWater++;
					// Keeps the cell's water from going below zero when several machines pump the
					// same cell in one frame.
					if (provisionStates[nextPosition].quantityOfWater < 0)
					{
						provisionStates[nextPosition].quantityOfWater = 0;
					}
					if (logger != null) { logger.LogMachinePumpedFromProvisionCell(frameNumber, i, machineInstructions[i], machineStates[i].position, nextPosition, machineStates[i].quantityOfWater, provisionStates[nextPosition].quantityOfWater); }
				}
			}

			//ウェイトタイムを決める
			for (int i = 0; i < numberOfMachines; i++)
			{
				// Wait time is the instruction's base time times the magnification of the cell the
				// machine now stands on, and is then reduced by one for this frame. Example: a
				// move with base 40 onto a cell with magnification 2 gives 80, stored as 79, and
				// the machine acts again 80 frames later, once the count reaches 0.
				if (machineInstructions[i] > 0)
				{
					machineStates[i].waitTime = gameConfiguration.instructionWaitTime[machineInstructions[i]] * GetCellAttribute(machineStates[i].position).waitTimeMagnification;
				}
				// Machines already waiting only count down here.
				machineStates[i].waitTime--;
			}

			frameNumber++;
		}

		/// <summary>
		/// Replaces the array by reference, so later polling advances the caller's queue objects;
		/// the logger gets clones that keep the queues as they were when set.
		/// </summary>
		public void SetMachineInstructionQueues(MachineInstructionQueue[] theMachineInstructionQueues)
		{
			machineInstructionQueues = theMachineInstructionQueues;
			if (logger != null)
			{
				for (int i = 0; i < theMachineInstructionQueues.Length; i++)
				{
					logger.LogSetMachineInstructionQueues(frameNumber, i, theMachineInstructionQueues[i].Clone());
				}
			}
		}

		/// <summary>
		/// Finds the array index of the machine with the given team and per-team machine id by
		/// linear search; when none matches it returns 0, the first machine's index.
		/// </summary>
		public int GetMachineBroadId(int teamId, int machineNumber)
		{
			int n = gameInformation.numberOfMachines;
			for (int i = 0; i < n; i++)
			{
				if (machineStates[i].teamId != teamId) { continue; }
				if (machineStates[i].machineId != machineNumber) { continue; }
				return i;
			}
			return 0;
		}

		/// <summary>
		/// Overwrites position, water and wait time of the matched machine, leaving its team and
		/// court unchanged.
		/// </summary>
		public void SetMachineState(int teamId, int machineNumber, int position, int quantityOfWater, int waitTime)
		{
			int broadId = GetMachineBroadId(teamId, machineNumber);
			machineStates[broadId].position = position;
			machineStates[broadId].quantityOfWater = quantityOfWater;
			machineStates[broadId].waitTime = waitTime;
		}

		/// <summary>
		/// Both arguments are comma-separated lists with one integer per cell in y * width + x
		/// order. If either is null, the cells are left unchanged. Each list needs at least width *
		/// height entries that int.Parse accepts.
		/// </summary>
		public void SetProvisionStates(string ownerMap, string provisionMap)
		{
			if (ownerMap == null || provisionMap == null) { return; }
			string[] owners = ownerMap.Split(',');
			string[] provisions = provisionMap.Split(',');
			int width = gameInformation.map.width;
			int height = gameInformation.map.height;
			for (int i = 0; i < width * height; i++)
			{
				provisionStates[i].courtId = int.Parse(owners[i]);
				provisionStates[i].quantityOfWater = int.Parse(provisions[i]);
			}
		}

		/// <summary>
		/// Copies the frame number and clones of every machine and cell state into another
		/// BattleState, whose arrays must be at least as long; its configuration, queues and logger
		/// stay as they were.
		/// </summary>
		public void CopyStates(BattleState battleState)
		{
			battleState.frameNumber = this.frameNumber;

			for (int i = 0; i < this.machineStates.Length; i++)
			{
				battleState.machineStates[i] = this.machineStates[i].Clone();
			}

			for (int i = 0; i < this.provisionStates.Length; i++)
			{
				battleState.provisionStates[i] = this.provisionStates[i].Clone();
			}
		}
	}


	//命令列クラス。待機中は含まない。
	public class MachineInstructionQueue
	{
		/// <summary>
		/// 命令で次に実行する命令のインデックス
		/// </summary>
		public int first;
		/// <summary>
		/// 命令列
		/// </summary>
		public int[] instructions = new int[0];

		/// <summary>
		/// Copies the codes, so later changes to the caller's array do not reach the queue; any
		/// code outside 1 to 8 becomes 8, and reading restarts from the beginning.
		/// </summary>
		public void SetInstructions(int[] theInstructions)
		{
			instructions = new int[theInstructions.Length];
			for (int i = 0; i < theInstructions.Length; i++)
			{
				instructions[i] = theInstructions[i];
				if (instructions[i] < 1 || instructions[i] > 8)//待機中、1～6移動、7供給、8充電
				{
					instructions[i] = 8;
				}
			}
			first = 0;
		}

		/// <summary>
		/// Reads each character as its digit value, so "17" gives move 1 then provide 7; '0' and
		/// non-digit characters fall outside 1 to 8 and become 8.
		/// </summary>
		public void SetInstructions(string theInstructions)
		{
			instructions = new int[theInstructions.Length];
			for (int i = 0; i < theInstructions.Length; i++)
			{
				instructions[i] = theInstructions[i] - '0';
				if (instructions[i] < 1 || instructions[i] > 8)//待機中、1～6移動、7供給、8充電
				{
					instructions[i] = 8;
				}
			}
			first = 0;
		}

		/// <summary>
		/// Returns the next code and advances first; once all codes are used, it keeps returning 8
		/// without advancing.
		/// </summary>
		public int Poll()
		{
			if (first >= instructions.Length) { return 8; }
			return instructions[first++];
		}

		/// <summary>
		/// Copies both the code array and the read index, so polling the clone leaves this queue
		/// unaffected.
		/// </summary>
		public MachineInstructionQueue Clone()
		{
			MachineInstructionQueue theClone = new MachineInstructionQueue();
			theClone.instructions = (int[])this.instructions.Clone();
			theClone.first = this.first;
			return theClone;
		}

		/// <summary>
		/// Concatenates the codes as decimal digits; GetProcessedString and GetUnprocessedString
		/// split this same string at first.
		/// </summary>
		public string GetString()
		{
			string line = "";
			for (int i = 0; i < instructions.Length; i++)
			{
				line += instructions[i];
			}
			return line;
		}

		public string GetProcessedString()
		{
			string line = "";
			for (int i = 0; i < first; i++)
			{
				line += instructions[i];
			}
			return line;
		}

		public string GetUnprocessedString()
		{
			string line = "";
			for (int i = first; i < instructions.Length; i++)
			{
				line += instructions[i];
			}
			return line;
		}
	}


	/// <summary>
	/// マシンの状態を表すクラス
	/// </summary>
	public class MachineState
	{
		/// <summary>
		/// チームの識別子
		/// </summary>
		public int teamId;
		/// <summary>
		/// そのチームが管理するコートの識別子
		/// </summary>
		public int courtId;
		/// <summary>
		/// そのチームのマシンの識別子
		/// </summary>
		public int machineId;
		/// <summary>
		/// マップ上の位置
		/// 左上を0として右に1増えるごとに1増える数(y * width + x)
		/// </summary>
		public int position;
		/// <summary>
		/// 停止時間
		/// </summary>
		public int waitTime;
		/// <summary>
		/// 保持する水の量
		/// </summary>
		public int quantityOfWater;

		public MachineState(int theTeamId, int theCourtId, int theMachineId, int thePosition, int theWaitTime, int theQuantityOfWater)
		{
			teamId = theTeamId;
			courtId = theCourtId;
			machineId = theMachineId;
			position = thePosition;
			waitTime = theWaitTime;
			quantityOfWater = theQuantityOfWater;
		}

		public MachineState Clone()
		{
			return new MachineState(teamId, courtId, machineId, position, waitTime, quantityOfWater);
		}
	}


	/// <summary>
	/// マップの状態を表すクラス
	/// </summary>
	public class Map
	{
		/// <summary>
		/// マップの幅
		/// </summary>
		public int width;
		/// <summary>
		/// マップの高さ
		/// </summary>
		public int height;
		/// <summary>
		/// マップのセルの種類、配列はy * width + xの順
		/// </summary>
		public int[] cells;
		/// <summary>
		/// Copies the cells element by element, so the clone shares no array with this map.
		/// </summary>
		public Map Clone()
		{
			Map theMap = new Map();
			theMap.width = this.width;
			theMap.height = this.height;
			theMap.cells = new int[this.cells.Length];
			for (int i = 0; i < this.cells.Length; i++)
			{
				theMap.cells[i] = this.cells[i];
			}
			return theMap;
		}
	}


	/// <summary>
	/// Attributes of one cell type, read by BattleState from gameConfiguration.cellAttributes at
	/// the type number stored in Map.cells.
	/// </summary>
	public class CellAttribute
	{
		/// <summary>
		/// マシンが移動可能なセルかどうか
		/// </summary>
		public bool canBeStepped;
		/// <summary>
		/// マシンが充電可能なセルかどうか
		/// </summary>
		public bool canCharge;
		/// <summary>
		/// マシンが水源化可能なセルかどうか
		/// </summary>
		public bool canBeProvided;
		/// <summary>
		/// マシンが行動した後の停止時間に乗算される値
		/// </summary>
		public int waitTimeMagnification;

		public CellAttribute(bool theCanBeStepped, bool theCanCharge, bool theCanBeProvided, int theWaitTimeMagnification)
		{
			canBeStepped = theCanBeStepped;
			canCharge = theCanCharge;
			canBeProvided = theCanBeProvided;
			waitTimeMagnification = theWaitTimeMagnification;
		}
	}
}
