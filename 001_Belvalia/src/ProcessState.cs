namespace Belvalia
{
	/// <summary>
	/// GameProcessor.processState の値
	/// </summary>
	public static class ProcessState
	{
		/// <summary>
		/// 実行中
		/// </summary>
		public const int RUNNING = 1;
		/// <summary>
		/// セッション数の上限に達して待機している
		/// </summary>
		public const int IDLING = 2;
	}
}
