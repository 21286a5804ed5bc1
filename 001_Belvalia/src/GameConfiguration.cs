namespace Belvalia
{
	/// <summary>
	/// ゲームの設定
	/// </summary>
	public class GameConfiguration
	{
		/// <summary>
		/// 命令ごとの待ち時間[待機中、1～6移動、7供給、8充電]
		/// </summary>
		public int[] instructionWaitTime = { 0, 40, 40, 40, 40, 40, 40, 19, 24 };
		/// <summary>
		/// セルの種類ごとの属性
		/// </summary>
		public CellAttribute[] cellAttributes = { new CellAttribute(false, false, false, 1), new CellAttribute(true, false, true, 1), new CellAttribute(false, false, false, 1), new CellAttribute(true, true, false, 1), new CellAttribute(true, false, true, 2) };
		/// <summary>
		/// 命令ごとのx移動[待機中、1～6移動]
		/// </summary>
		public int[] displacementX = { 0, 0, 1, 1, 0, -1, -1 };
		/// <summary>
		/// 命令ごとのy移動[待機中、1～6移動]
		/// </summary>
		public int[] displacementY = { 0, -1, 0, 1, 1, 0, -1 };
		/// <summary>
		/// 1セッションあたりのフレーム数
		/// </summary>
		public int sessionLength = 180;
		/// <summary>
		/// アップロード受付終了までの時間
		/// </summary>
		public int countdownTime = 10;
	}
}
