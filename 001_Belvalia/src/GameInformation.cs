namespace Belvalia
{
	/// <summary>
	/// 対戦前の情報。対戦中は不変。
	/// </summary>
	public class GameInformation
	{
		/// <summary>
		/// ゲームのタイトル
		/// </summary>
		public string gameTitle;
		/// <summary>
		/// チーム数
		/// </summary>
		public int numberOfTeams;
		/// <summary>
		/// チーム名のリスト
		/// </summary>
		public string[] teamNames;
		/// <summary>
		/// チームidのリスト
		/// </summary>
		public int[] teamIds;
		/// <summary>
		/// 大学名のリスト
		/// </summary>
		public string[] collegeNames;
		/// <summary>
		/// 全チームのマシンの総数
		/// </summary>
		public int numberOfMachines;
		/// <summary>
		/// マシンの状態リスト
		/// </summary>
		public MachineState[] initialMachineStates;
		/// <summary>
		/// マップ
		/// </summary>
		public Map map;

		/// <summary>
		/// セッション数の上限
		/// </summary>
		public int sessionLimit;

		/// <summary>
		/// Deep copy. gameTitle and each array must be non-null, or Clone throws.
		/// </summary>
		public GameInformation Clone()
		{
			GameInformation anotherData = new GameInformation();
			anotherData.gameTitle = (string)(this.gameTitle.Clone());
			anotherData.numberOfTeams = this.numberOfTeams;
			anotherData.teamNames = (string[])(this.teamNames.Clone());
			anotherData.teamIds = (int[])(this.teamIds.Clone());
			anotherData.collegeNames = (string[])(this.collegeNames.Clone());
			anotherData.numberOfMachines = this.numberOfMachines;
			anotherData.initialMachineStates = new MachineState[this.initialMachineStates.Length];
			for (int i = 0; i < this.initialMachineStates.Length; i++)
			{
				anotherData.initialMachineStates[i] = this.initialMachineStates[i].Clone();
			}
			anotherData.map = this.map.Clone();
			anotherData.sessionLimit = this.sessionLimit;
			return anotherData;
		}
	}
}
