using Belvalia;

namespace Belvalia.Web
{
  /// <summary>
  /// ウェブ依存のDataPipeline実装.読み取り専用.
  /// </summary>
  public class DataWebReadonlyPipeline : DataWebPipeline
  {
    /// <summary>
    /// Watches the live state for an operator: every output and server-changing call is a no-op,
    /// and the state is pulled in InputBattleState.
    /// </summary>
    public DataWebReadonlyPipeline(int contestId, string token, string urlPrefix) :
      base(contestId, token, urlPrefix)
    {
    }

    /// <summary>
    /// 読み取り専用のため、BattleStateは出力しない。
    /// </summary>
    /// <param name="sessionNumber">セッション番号.</param>
    /// <param name="battleState">対戦状態オブジェクト.</param>
    public override void OutputBattleState(int sessionNumber, BattleState battleState)
    {
    }

    /// <summary>
    /// とりあえずWebには処理状態を送らない。
    /// </summary>
    /// <param name="processState">とりあえず無視する。</param>
    public override void OutputProcessState(int processState)
    {
    }

    /// <summary>
    /// 読み取り専用のため、セッション番号は出力しない。
    /// </summary>
    /// <param name="sessionNumber">とりあえず無視する。</param>
    public override void OutputSessionNumber(int sessionNumber)
    {
    }

    /// <summary>
    /// Web上のデータを経由するコンポーネントから、BattleStateを受け取る。
    /// </summary>
    /// <param name="battleState">受け取る状態.</param>
    public override void InputBattleState(BattleState battleState)
    {
      HttpRequester requester = new HttpRequester(urlPrefix);
      // Returns "" at once if this requester is already downloading; a new requester is created on
      // each call, so that case does not arise here.
      string result = requester.DownloadBattleStateForOperator("" + contestId);
      // Also overwrites the inherited sessionNumber, which InputSessionNumber then reports;
      // failure strings from the converter are ignored and leave the state unchanged.
      ResultConverter.ToBattleState(result, battleState, out sessionNumber);
    }

    /// <summary>
    /// 読み取り専用のため、何もしない。
    /// </summary>
    public override void PublicizeGameInformation()
    {
    }

    /// <summary>
    /// 読み取り専用のため、何もしない。
    /// </summary>
    public override void Initialize()
    {
    }

    /// <summary>
    /// 読み取り専用のため、何もしない。
    /// </summary>
    public override void AcceptUploadInstructions()
    {
    }
  }
}
