/*
 * Scores the final battle state per court and ranks the courts. Result first marks each cell
 * holding water with its court, lets Filler extend those marks over enclosed unmarked cells, and
 * then counts cells, cell water and machine water per court into Score objects. Array.Sort orders
 * the scores through Score.CompareTo, and the ranking loop gives tied courts the same rank.
 */
using System;

namespace Belvalia
{
	/// <summary>
	/// ゲーム終了後のポイント獲得の順位情報
	/// </summary>
	public class Score : IComparable
	{
		/// <summary>
		/// 順位决定時に、総合点が等しい場合は同じ順位になる。
		/// </summary>
		public int rank;
		/// <summary>
		/// コートid
		/// </summary>
		public int courtId;
		/// <summary>
		/// 点数の対象になったマップのセル数
		/// </summary>
		public int numberOfPointCells;
		/// <summary>
		/// そのコートのセルに保持されていた水の量
		/// </summary>
		public int totalProvision;
		/// <summary>
		/// セッション終了時のマシンの保持水の量
		/// </summary>
		public int totalMachineWater;
		public Score Clone()
		{
			Score sc = new Score();
			sc.rank = this.rank;
			sc.courtId = this.courtId;
			sc.numberOfPointCells = this.numberOfPointCells;
			sc.totalProvision = this.totalProvision;
			sc.totalMachineWater = this.totalMachineWater;
			return sc;
		}
		/// <summary>
		/// Orders best first by CompareOrderTo and breaks complete ties by ascending court id, so
		/// the sorted order is always the same for equal scores.
		/// </summary>
		public int CompareTo(object obj)
		{
			Score anotherObj = (Score)obj;
			int temp = this.CompareOrderTo(obj);
			if (temp != 0) { return temp; }
			return this.courtId - anotherObj.courtId;
		}
		/// <summary>
		/// Returns a negative value when this score ranks higher: more point cells first, then more
		/// cell water, then less machine water.
		/// </summary>
		public int CompareOrderTo(object obj)
		{
			Score anotherObj = (Score)obj;
			//セルが増えれば順位上昇
			if (this.numberOfPointCells != anotherObj.numberOfPointCells)
			{
				return anotherObj.numberOfPointCells - this.numberOfPointCells;
			}
			//水を増やせば順位上昇
			if (this.totalProvision != anotherObj.totalProvision)
			{
				return anotherObj.totalProvision - this.totalProvision;
			}
			//マシンの持ち水が少なければ順位上昇
			if (this.totalMachineWater != anotherObj.totalMachineWater)
			{
				return this.totalMachineWater - anotherObj.totalMachineWater;
			}
			return 0;
		}
	}

	/// <summary>
	/// ゲーム終了後のマップなどを含む最終結果
	/// </summary>
	public class Result
	{
		public MachineState[] lastMachineStates;
		public ProvisionState[] lastProvisionStates;
		public int[] pointCellcourtIds;
		public Score[] scores;
		protected Result() { }
		public Result(GameInformation gameInformation, BattleState battleState)
		{
			this.lastMachineStates = new MachineState[battleState.machineStates.Length];
			for (int i = 0; i < battleState.machineStates.Length; i++)
			{
				this.lastMachineStates[i] = battleState.machineStates[i].Clone();
			}
			this.lastProvisionStates = new ProvisionState[battleState.provisionStates.Length];
			this.pointCellcourtIds = new int[battleState.provisionStates.Length];
			for (int i = 0; i < battleState.provisionStates.Length; i++)
			{
				this.lastProvisionStates[i] = battleState.provisionStates[i].Clone();
				// A cell with no water counts as unmarked, even if it still stores a court id.
				this.pointCellcourtIds[i] = battleState.provisionStates[i].quantityOfWater > 0 ? battleState.provisionStates[i].courtId : 0;
			}

			int width = gameInformation.map.width;
			int height = gameInformation.map.height;
			int numberOfMachines = gameInformation.numberOfMachines;

			//空になっていないセルで囲まれた範囲を塗る
			Filler filler = new Filler();
			// Fill writes into pointCellcourtIds in place, turning enclosed empty cells into court
			// ids.
			filler.Fill(width, height, pointCellcourtIds);

			//得点は塗ったセルの数と、塗ったセルの保持水の合計
			int numberOfTeams = gameInformation.numberOfTeams;
			this.scores = new Score[numberOfTeams];
			
			
			for (int i = 0; i < numberOfTeams; i++)
			{
				this.scores[i] = new Score();
				// Score i belongs to court i + 1, so court ids must run from 1 to numberOfTeams
				// for the indexing below.
				this.scores[i].courtId = i + 1;
				this.scores[i].numberOfPointCells = 0;
				this.scores[i].totalProvision = 0;
				this.scores[i].totalMachineWater = 0;
			}

			//各チームの水源とセルを集計
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Cell water is summed by stored court whether or not the cell counts as a
					// point cell.
					if (this.lastProvisionStates[y * width + x].courtId > 0)
					{
						this.scores[this.lastProvisionStates[y * width + x].courtId - 1].totalProvision += this.lastProvisionStates[y * width + x].quantityOfWater;
					}
					if (this.pointCellcourtIds[y * width + x] > 0)
					{
						this.scores[this.pointCellcourtIds[y * width + x] - 1].numberOfPointCells++;
					}
				}
			}
			//各チームのマシン水を集計
			for (int i = 0; i < numberOfMachines; i++)
			{
				this.scores[this.lastMachineStates[i].courtId - 1].totalMachineWater += this.lastMachineStates[i].quantityOfWater;
			}

			//ソートして順位付け
			Array.Sort(scores);
			// Ranks skip after ties: point cells 10, 10 and 7 give ranks 1, 1 and 3, because rank
			// jumps to index i only when a score is strictly worse than the one before it. At
			// least one team is needed, since scores[0] is read.
			int rank = 0;
			this.scores[0].rank = rank + 1;
			for (int i = 1; i < numberOfTeams; i++)
			{
				if (this.scores[i - 1].CompareOrderTo(this.scores[i]) < 0)
				{
					rank = i;
				}
				this.scores[i].rank = rank + 1;
			}
		}
		/// <summary>
		/// Deep copy, so a caller changing the returned result leaves GameProcessor's stored one
		/// unchanged.
		/// </summary>
		public Result Clone()
		{
			Result theResult = new Result();
			theResult.lastMachineStates = new MachineState[this.lastMachineStates.Length];
			for (int i = 0; i < this.lastMachineStates.Length; i++)
			{
				theResult.lastMachineStates[i] = this.lastMachineStates[i].Clone();
			}
			theResult.lastProvisionStates = new ProvisionState[this.lastProvisionStates.Length];
			for (int i = 0; i < this.lastProvisionStates.Length; i++)
			{
				theResult.lastProvisionStates[i] = this.lastProvisionStates[i].Clone();
			}
			theResult.pointCellcourtIds = (int[])this.pointCellcourtIds.Clone();
			theResult.scores = new Score[this.scores.Length];
			for (int i = 0; i < this.scores.Length; i++)
			{
				theResult.scores[i] = this.scores[i].Clone();
			}
			return theResult;
		}
	}
}
