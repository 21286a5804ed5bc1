/*
 * Declares the input and output steps GameProcessor needs for game information, instruction
 * queues, session numbers, process state and battle states. Methods that take a BattleState and
 * return nothing exchange their data through that object.
 */
namespace Belvalia
{
	public interface IDataPipeline
	{
		//ゲーム対戦情報を得る
		GameInformation InputGameInformation();
		//インストラクションリストを得る
		MachineInstructionQueue[] InputMachineInstructionQueues(GameInformation gameInformation);
		//前のセッションのインストラクションを得る
		MachineInstructionQueue[] InputMachinePreviousInstructionQueues(GameInformation gameInformation);
		//通信接続する
		bool Connect();
		//対局結果を出力する
		void OutputBattleState(int sessionNumber, BattleState battleState);
		//プロセス状態を出力する
		void OutputProcessState(int processState);
		//セッション番号を送る
		void OutputSessionNumber(int sessionNumber);
		//次のセッション番号を予め設定する
		void PresetSessionNumber(int sessionNumber);
		//現在のセッション番号を確認する
		int InputSessionNumber();
		//前のセッションのマシン状態を得る
		void InputPreviousBattleState(BattleState battleState);
		//現在のセッションのマシン状態を得る
		void InputBattleState(BattleState battleState);
		//ゲーム情報を公開する
		void PublicizeGameInformation();
		//ゲーム開始前の初期化をする
		void Initialize();
		//インストラクションのアップロードを許可する
		void AcceptUploadInstructions();
	}
}
