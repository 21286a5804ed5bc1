namespace Belvalia.Message {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスを ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messages() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Belvalia.Message.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ACHasSendedInstructions {
            get {
                return ResourceManager.GetString("ACHasSendedInstructions", resourceCulture);
            }
        }
        
        public static string AssigningTheAutomaticControler {
            get {
                return ResourceManager.GetString("AssigningTheAutomaticControler", resourceCulture);
            }
        }
        
        public static string ClickStart {
            get {
                return ResourceManager.GetString("ClickStart", resourceCulture);
            }
        }
        
        public static string ComputingResults {
            get {
                return ResourceManager.GetString("ComputingResults", resourceCulture);
            }
        }
        
        public static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        public static string Court {
            get {
                return ResourceManager.GetString("Court", resourceCulture);
            }
        }
        
        public static string DownloadTheTeamAccounts {
            get {
                return ResourceManager.GetString("DownloadTheTeamAccounts", resourceCulture);
            }
        }
        
        public static string DoYouWantToExit {
            get {
                return ResourceManager.GetString("DoYouWantToExit", resourceCulture);
            }
        }
        
        public static string DoYouWantToReset {
            get {
                return ResourceManager.GetString("DoYouWantToReset", resourceCulture);
            }
        }
        
        public static string ElapsedTime {
            get {
                return ResourceManager.GetString("ElapsedTime", resourceCulture);
            }
        }
        
        public static string FailedToConnect {
            get {
                return ResourceManager.GetString("FailedToConnect", resourceCulture);
            }
        }
        
        public static string FailedToCreateTheGame {
            get {
                return ResourceManager.GetString("FailedToCreateTheGame", resourceCulture);
            }
        }
        
        public static string FailedToDownloadTheTeamAccounts {
            get {
                return ResourceManager.GetString("FailedToDownloadTheTeamAccounts", resourceCulture);
            }
        }
        
        public static string FailedToLoadTheFile {
            get {
                return ResourceManager.GetString("FailedToLoadTheFile", resourceCulture);
            }
        }
        
        public static string FailedToLoadTheGameInformation {
            get {
                return ResourceManager.GetString("FailedToLoadTheGameInformation", resourceCulture);
            }
        }
        
        public static string FailedToSaveTheFile {
            get {
                return ResourceManager.GetString("FailedToSaveTheFile", resourceCulture);
            }
        }
        
        public static string GameLength {
            get {
                return ResourceManager.GetString("GameLength", resourceCulture);
            }
        }
        
        public static string GameTitle {
            get {
                return ResourceManager.GetString("GameTitle", resourceCulture);
            }
        }
        
        public static string HasNotBeenFound {
            get {
                return ResourceManager.GetString("HasNotBeenFound", resourceCulture);
            }
        }
        
        public static string InitialPositions {
            get {
                return ResourceManager.GetString("InitialPositions", resourceCulture);
            }
        }
        
        public static string LoadingGameInformation {
            get {
                return ResourceManager.GetString("LoadingGameInformation", resourceCulture);
            }
        }
        
        public static string LoadingInstructionsAndProcessing {
            get {
                return ResourceManager.GetString("LoadingInstructionsAndProcessing", resourceCulture);
            }
        }
        
        public static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        public static string ParticipatingTeams {
            get {
                return ResourceManager.GetString("ParticipatingTeams", resourceCulture);
            }
        }
        
        public static string ProvidedCells {
            get {
                return ResourceManager.GetString("ProvidedCells", resourceCulture);
            }
        }
        
        public static string Rank {
            get {
                return ResourceManager.GetString("Rank", resourceCulture);
            }
        }
        
        public static string RankingsAndScores {
            get {
                return ResourceManager.GetString("RankingsAndScores", resourceCulture);
            }
        }
        
        public static string RemainingTime {
            get {
                return ResourceManager.GetString("RemainingTime", resourceCulture);
            }
        }
        
        public static string SessionNumber {
            get {
                return ResourceManager.GetString("SessionNumber", resourceCulture);
            }
        }
        
        public static string StartingGameEditor {
            get {
                return ResourceManager.GetString("StartingGameEditor", resourceCulture);
            }
        }
        
        public static string StartingVisualizer {
            get {
                return ResourceManager.GetString("StartingVisualizer", resourceCulture);
            }
        }
        
        public static string Synchronizing {
            get {
                return ResourceManager.GetString("Synchronizing", resourceCulture);
            }
        }
        
        public static string TeamId {
            get {
                return ResourceManager.GetString("TeamId", resourceCulture);
            }
        }
        
        public static string Territories {
            get {
                return ResourceManager.GetString("Territories", resourceCulture);
            }
        }
        
        public static string TheConnectionHasBeenSuccessful {
            get {
                return ResourceManager.GetString("TheConnectionHasBeenSuccessful", resourceCulture);
            }
        }
        
        public static string TheGameHasBeenCreated {
            get {
                return ResourceManager.GetString("TheGameHasBeenCreated", resourceCulture);
            }
        }
        
        public static string TheGameHasEnded {
            get {
                return ResourceManager.GetString("TheGameHasEnded", resourceCulture);
            }
        }
        
        public static string TheGameInformationHasBeenLoaded {
            get {
                return ResourceManager.GetString("TheGameInformationHasBeenLoaded", resourceCulture);
            }
        }
        
        public static string TheGameInformationHasBeenOpen {
            get {
                return ResourceManager.GetString("TheGameInformationHasBeenOpen", resourceCulture);
            }
        }
        
        public static string TheGameStarts {
            get {
                return ResourceManager.GetString("TheGameStarts", resourceCulture);
            }
        }
        
        public static string TheLogFilesHasBeenSaved {
            get {
                return ResourceManager.GetString("TheLogFilesHasBeenSaved", resourceCulture);
            }
        }
        
        public static string TheSessionHasBeenProcessed {
            get {
                return ResourceManager.GetString("TheSessionHasBeenProcessed", resourceCulture);
            }
        }
        
        public static string TotalProvision {
            get {
                return ResourceManager.GetString("TotalProvision", resourceCulture);
            }
        }
        
        public static string TotalStock {
            get {
                return ResourceManager.GetString("TotalStock", resourceCulture);
            }
        }
        
        public static string WaitingForTheGameToStart {
            get {
                return ResourceManager.GetString("WaitingForTheGameToStart", resourceCulture);
            }
        }
    }
}
