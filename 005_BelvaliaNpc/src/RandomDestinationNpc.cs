/*
 * Plans movement strings for the three machines of one court. For each machine, GetInstruction
 * runs a lowest-cost search from its position and stores, in a CostTable, each reachable cell's
 * cost and the step that reached it. It then picks a target: the cheapest charge cell when water
 * is below 20, otherwise a random reachable cell kept until reached or for ten calls. Finally it
 * walks the stored steps back into a digit string, interleaves 7s when water is at least 20 and
 * cuts the result to ten characters. The destinations and times arrays carry each machine's target
 * and call counter from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belvalia.Npc
{
    /// <summary>
    /// The grid is row-major (index y * width + x). A cost of -1 marks a cell the search never
    /// reached, and an inst of 0 marks the start cell or an unreached one.
    /// </summary>
    public class CostTable
    {
        public int width;
        public int height;
        public int[] inst;
        public int[] cost;

        public CostTable(int _width, int _height)
        {
            width = _width;
            height = _height;
            inst = new int[width * height];
            cost = new int[width * height];

            for(int i = 0; i < width * height; i++)
            {
                cost[i] = -1;
            }

            for (int i = 0; i < width * height; i++)
            {
                inst[i] = 0;
            }
        }
    }

    public class RandomDestinationNpc
    {
        #region Internal
        /// <summary>
        /// CompareTo returns a.cost - cost, so a cheaper state ranks higher and the max-heap hands
        /// out the lowest cost first. For example, cost 3 compared with cost 5 gives 2, so cost 3
        /// is Top.
        /// </summary>
        class State : IComparable<State>
        {
            public int pos, inst, cost;
            public State(int _pos, int _inst, int _cost)
            {
                pos = _pos;
                inst = _inst;
                cost = _cost;
            }

            public int CompareTo(State a)
            {
                return a.cost - cost;
            }
        }
        #endregion

        private Random random;
        private int courtId;
        private GameInformation gameInformation;
        private GameConfiguration gameConfiguration;
        private int[] destinations;
        private int[] times;

        public RandomDestinationNpc(int theCourtId, GameConfiguration theGameConfiguration, GameInformation theGameInformation, Random theRandom)
        {
            courtId = theCourtId;
            random = theRandom;
            destinations = new int[3];
            times = new int[3];
            gameConfiguration = theGameConfiguration;
            gameInformation = theGameInformation;

            // Machines are stored three per court, so this court's machines sit at courtId * 3 +
            // 0, 1 and 2. Each one's first destination is its starting position.
            for (int i = 0; i < 3; i++)
            {
                destinations[i] = gameInformation.initialMachineStates[courtId * 3 + i].position;
            }

            for(int i = 0; i < 3; i++)
            {
                times[i] = 0;
            }
        }

        protected static CellAttribute GetCellAttribute(GameConfiguration gameConfiguration, GameInformation gameInformation, int position)
        {
            return gameConfiguration.cellAttributes[gameInformation.map.cells[position]];
        }

        protected static CellAttribute GetCellAttribute(GameConfiguration gameConfiguration, GameInformation gameInformation, int x, int y)
        {
            int width = gameInformation.map.width;
            int height = gameInformation.map.height;

            // Coordinates off the map fall back to attribute entry 0 instead of indexing outside
            // the cells array.
            if (x < 0 || x >= width || y < 0 || y >= height)
            {
                // 範囲外
                return gameConfiguration.cellAttributes[0];
            }

            return GetCellAttribute(gameConfiguration, gameInformation, y * width + x);
        }

        public static CostTable GetCostTable(GameConfiguration gameConfiguration, GameInformation gameInformation, int currentPosition)
        {
            Map map = gameInformation.map;
            CellAttribute[] cellAttributes = gameConfiguration.cellAttributes;

            bool[] checked_state = new bool[map.width * map.height];

            CostTable costTable = new CostTable(map.width, map.height);
            PriorityQueue<State> q = new PriorityQueue<State>();
            // スタート
            q.Push(new State(currentPosition, 0, 0));

            while (q.Count > 0)
            {
                State now = q.Top;
                q.Pop();

                // A cell can be queued several times. Only its first pop, which is the cheapest,
                // is recorded, and later pops are skipped.
                if (checked_state[now.pos]) continue;
                checked_state[now.pos] = true;

                costTable.inst[now.pos] = now.inst;
                costTable.cost[now.pos] = now.cost;

                for (int j = 1; j <= 6; ++j)
                {
                    // Directions 1 to 6 index displacementX and displacementY. The step cost is
                    // the target cell's waitTimeMagnification, and inst j records which step
                    // reached the cell.
                    int nx = now.pos % map.width + gameConfiguration.displacementX[j], ny = now.pos / map.width + gameConfiguration.displacementY[j];
                    if (GetCellAttribute(gameConfiguration, gameInformation, nx, ny).canBeStepped)
                    {
                        q.Push(new State(ny * map.width + nx, j, now.cost + GetCellAttribute(gameConfiguration, gameInformation, nx, ny).waitTimeMagnification));
                    }
                }
            }

            return costTable;
        }

        private int GetRandomDestination(CostTable costTable)
        {
            // count lies in 0..1599, and the loop returns the count-th reachable, steppable cell
            // in index order; for example, count 3 returns the third such cell. A count of 0 drops
            // to -1 before its first check and never matches, and a count larger than the number
            // of such cells also runs out. Both cases return -1.
            int count = random.Next(1600);

            for(int i = 0; i < costTable.width * costTable.height; i++)
            {
                if(GetCellAttribute(gameConfiguration, gameInformation, i).canBeStepped && costTable.cost[i] >= 0)
                {
                    count--;
                    if(count == 0)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        public static string GetShortestWay(GameConfiguration gameConfiguration, CostTable costTable, int destination)
        {
            string instruction = "";
            int pos = destination;

            // Walks back from the destination by undoing each recorded step and prepending its
            // digit, stopping at a cell whose inst is 0. An unreached destination, or the start
            // itself, gives an empty string.
            while(costTable.inst[pos] != 0)
            {
                instruction = costTable.inst[pos] + instruction;
                int prevX = pos % costTable.width - gameConfiguration.displacementX[costTable.inst[pos]];
                int prevY = pos / costTable.width - gameConfiguration.displacementY[costTable.inst[pos]];
                pos = prevY * costTable.width + prevX;
            }

            return instruction;
        }

        public static int GetPositionOfNearestWater(GameConfiguration gameConfiguration, GameInformation gameInformation, CostTable costTable)
        {
            int bestPosition = -1;
            int bestCost = 0;

            for (int i = 0; i < costTable.width * costTable.height; ++i)
            {
                if (GetCellAttribute(gameConfiguration, gameInformation, i).canCharge)
                {
                    // Among reachable charge cells the lowest cost wins. On equal cost the lower
                    // index stays, because the test is strict. Returns -1 when no charge cell is
                    // reachable.
                    if (bestPosition == -1 || bestCost > costTable.cost[i])
                    {
                        if (costTable.cost[i] >= 0)
                        {
                            bestPosition = i;
                            bestCost = costTable.cost[i];
                        }
                    }
                }
            }

            return bestPosition;
        }

        /// <summary>
        /// Surrounds every character with 7 and then appends seven more, so "12" becomes
        /// "717277777777".
        /// </summary>
        public static string InsertProvision(string instruction)
        {
            string result = "7";

            for (int i = 0; i < instruction.Length; ++i)
            {
                result = result + instruction[i] + "7";
            }

            result = result + "7777777";

            return result;
        }

        public static string LimitInstruction(string instruction, int length)
        {
            if (instruction.Length <= length)
            {
                return instruction;
            }
            else
            {
                // Math.Max turns a negative length into an empty string instead of an exception.
                return instruction.Substring(0, Math.Max(length, 0));
            }
        }

        public string[] GetInstruction(MachineState[] machineStates, ProvisionState[] provisionStates)
        {
            string[] instructions = new string[3];

            for (int i = 0; i < instructions.Length; ++i)
            {
                MachineState machineState = machineStates[courtId * 3 + i];
                CostTable costTable = GetCostTable(gameConfiguration, gameInformation, machineState.position);

                // 水のある場所へ
                if (machineState.quantityOfWater < 20)
                {
                    // The nearest charge cell is recomputed on every call, and the old target is
                    // kept when it returns -1. times is left unchanged in this branch.
                    int nearestWater = GetPositionOfNearestWater(gameConfiguration, gameInformation, costTable);
                    if (nearestWater >= 0)
                    {
                        destinations[i] = nearestWater;
                    }
                }
                else
                {
                    // times is raised before the check, so a random target is kept for at most ten
                    // calls while water stays at 20 or more. A -1 from GetRandomDestination keeps
                    // the old target.
                    times[i]++;

                    // 目的地に着いたか 10回リセット
                    if (machineState.position == destinations[i] || times[i] >= 10)
                    {
                        int destination = GetRandomDestination(costTable);
                        if (destination >= 0)
                        {
                            destinations[i] = destination;
                        }

                        times[i] = 0;
                    }
                }

                instructions[i] = GetShortestWay(gameConfiguration, costTable, destinations[i]);

                // 水を持ったら掲示を出す
                if (machineState.quantityOfWater >= 20)
                {
                    // An n-step path grows to 2n + 8 characters here, so any path longer than one
                    // step is cut by the ten-character limit; for example, "12" ends as
                    // "7172777777".
                    instructions[i] = InsertProvision(instructions[i]);
                }

                // 操舵命令の長さを制限する
                instructions[i] = LimitInstruction(instructions[i], 10);
            }

            return instructions;
        }
    }
}
