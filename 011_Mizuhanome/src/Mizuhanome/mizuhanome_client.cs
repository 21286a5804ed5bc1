/*
 * Talks to a contest server over HTTP. Each client method builds a URL from urlPrefix and
 * contestId, and usually also session and token, then loads the XML reply through
 * KXmlReader.CreateFromURL; most calls count the reply as a success only when /result/status reads
 * OK. The read calls turn replies into plain data: getGameData fills a MizuhanomeGameData with
 * per-site entries, getCommand yields one MizuhanomeCommand per team, and getSessionDataSync fills
 * a MizuhatoreResult with maps and machine states. setResult posts a MizuhatoreResult back as form
 * fields, using the colon-joined state strings built by addMachineState. The underscore-prefixed
 * types mirror the unprefixed ones, and where they name another type they use the unprefixed one.
 */
using System;
using System.Collections;
using System.Text;
using System.Net;
using System.Collections.Specialized;

namespace Mizuhanome {

	/* ゲーム情報 */
	public struct _MizuhanomeGameData {
		public bool isError;
		public string errorStatus;
		
		public int contestId;
		public string contestName;
		
		public int gameId;
		public string gameName;
		public string gameMap;
		
		/// <summary>
		/// The element type is the unprefixed MizuhanomeTeamData, so this struct holds the same
		/// team records as MizuhanomeGameData.
		/// </summary>
		public MizuhanomeTeamData[] teamData;
		public int teamCount;
		
		public int totalSession;
	}

	/* チーム情報 */
	public struct _MizuhanomeTeamData {
		public int siteNumber;
		public string startPosition;
		public string teamDomain;
		public int teamId;
		public string teamName;
	}
	
	/* 機体の現在状態 */
	public struct _MizuhanomeMachineStatus {
		public int teamId;
		public int machineNumber;
		public int position;
		public int ryoma;
		public int carryover;
	}
	
	/* APIの結果オブジェクト */
	public class _MizuhatoreResult {
		public bool isError;
		public int session;
		public ArrayList machineStatus = new ArrayList();
		public ArrayList machineStatusObject = new ArrayList();
		public string errorStatus = "";
		public string provisionMap = "";
		public string ownerMap = "";
		
		/// <summary>
		/// Records one machine twice, once as a string and once as the unprefixed
		/// MizuhanomeMachineStatus struct. Both lists grow in the same order, so index i of each
		/// refers to the same machine.
		/// </summary>
		public bool addMachineState(int teamId, int machineNumber, int position, int ryoma, int carryover) {
			String para = teamId + ":" + machineNumber + ":" + position + ":" + ryoma + ":" + carryover;
			machineStatus.Add(para);
			
			MizuhanomeMachineStatus obj = new MizuhanomeMachineStatus();
			obj.teamId = teamId;
			obj.machineNumber = machineNumber;
			obj.position = position;
			obj.ryoma = ryoma;
			obj.carryover = carryover;
			machineStatusObject.Add(obj);

			return true;
		}
		
		public bool setProvisionMap(string map) {
			provisionMap = map;
			return true;
		}
		
		public bool setOwnerMap(string map) {
			ownerMap = map;
			return true;
		}
	}

	/* コマンドリクエストオブジェクト */
	public class _MizuhanomeCommand {
		public int session;
		public int teamId;
		public int siteNumber;
		/// <summary>
		/// Indexed directly by machine number. Slot 0 stays null when callers use machines 1 to 3,
		/// and any number outside 0 to 3 throws IndexOutOfRangeException.
		/// </summary>
		private string[] commandList = new string[4];

		public _MizuhanomeCommand(int session, int teamId, int siteNumber) {
			this.session = session;
			this.teamId = teamId;
			this.siteNumber = siteNumber;
		}

		public void setCommand(int machineNumber, string command) {
			commandList[machineNumber] = command;
		}

		public string getCommand(int machineNumber) {
			return commandList[machineNumber];
		}
	}

	/// <summary>
	/// Makes the same calls as MizuhanomeClient except presetSession, and its results use the
	/// unprefixed data types. The only constructor overwrites all three field defaults.
	/// </summary>
	public class _MizuhanomeClient {
		public int contestId = 1;
		public string token = "";
		public string urlPrefix = "http://contest.example/procon";

		public _MizuhanomeClient(int contestId, string token, string urlPrefix) {
			this.contestId = contestId;
			this.token = token;
			this.urlPrefix = urlPrefix;
		}

		/* ゲーム開始API */
		public bool setCurrentSession(int session) {
			// contestId, session and token are put into the query unescaped, so token must already
			// be URL-safe. A missing status element makes lookup return null, which also counts as
			// a failure.
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/set_current_session.pl?contest_id=" + contestId + "&session=" + session + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* ゲーム状態管理APIinit(ゲーム用意中) */
		public bool gameInit() {
			// The value is sent unchanged as the status query parameter; gameInit, mapEnable and
			// commandAccept differ only in this number (1, 2 or 4).
			int status = 1;
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/set_status.pl?contest_id=" + contestId + "&status=" + status + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* ゲーム状態管理APImapEnable(マップ見れるよ) */
		public bool mapEnable() {
			int status = 2;
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/set_status.pl?contest_id=" + contestId + "&status=" + status + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* ゲーム状態管理APIcommandAccept(コマンド受付中) */
		public bool commandAccept() {
			int status = 4;
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/set_status.pl?contest_id=" + contestId + "&status=" + status + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* get_game API */
		public MizuhanomeGameData getGameData() {
			// get_game is requested without the token.
			KXmlReader gameInfoXml = KXmlReader.CreateFromURL(urlPrefix + "/api/get_game.pl?contest_id=" + contestId);
			MizuhanomeGameData returnData = new MizuhanomeGameData();

			if( gameInfoXml.lookup("/result/status") != "OK" ) {
				returnData.isError = true;
				returnData.errorStatus = gameInfoXml.lookup("/result/error");
				return returnData;
			}

			//ゲーム情報を取得する
			returnData.isError = false;
			returnData.gameId = int.Parse(gameInfoXml.lookup("/result/game_id"));
			returnData.gameName = gameInfoXml.lookup("/result/game_name");
			returnData.gameMap = gameInfoXml.lookup("/result/game_map");

			returnData.contestId = int.Parse(gameInfoXml.lookup("/result/contest_id"));
			returnData.contestName = gameInfoXml.lookup("/result/contest_name");

			// find skips empty elements, so this counts only /result/site elements that have
			// content. findObject skips the same ones, so teamCount and the site loop below see
			// the same sites.
			returnData.teamCount = gameInfoXml.find("/result/site").Count;
			returnData.totalSession = int.Parse(gameInfoXml.lookup("/result/total_session"));
			// The array is sized teamCount+1 and indexed by site_number, so site numbers are
			// expected in 1..teamCount, and slot 0 is left at its default. Example: two sites
			// numbered 1 and 2 give an array of length 3. A site number above teamCount makes the
			// indexing throw.
			returnData.teamData = new MizuhanomeTeamData[returnData.teamCount+1];

			//サイト情報を取得する
			foreach(KXmlReader siteXml in gameInfoXml.findObject("/result/site")) {
				// findObject wraps each site under <root>, so the paths start with /root.
				// int.Parse throws if site_number or team_id is missing or not numeric.
				int siteNum = int.Parse(siteXml.lookup("/root/site_number"));
				returnData.teamData[siteNum].siteNumber = int.Parse(siteXml.lookup("/root/site_number"));
				returnData.teamData[siteNum].startPosition = siteXml.lookup("/root/start_position");
				returnData.teamData[siteNum].teamDomain = siteXml.lookup("/root/team_domain");
				returnData.teamData[siteNum].teamId = int.Parse(siteXml.lookup("/root/team_id"));
				returnData.teamData[siteNum].teamName = siteXml.lookup("/root/team_name");
			}

			return returnData;
		}

		/* get_command API */
		public ArrayList getCommand(int session) {
			// On a status other than OK this returns null rather than an empty list, so callers
			// must check for null.
			KXmlReader commandXml = KXmlReader.CreateFromURL(urlPrefix + "/api/get_command.pl?contest_id=" + contestId + "&session=" + session + "&token=" + token);

			if( commandXml.lookup("/result/status") != "OK" ) {
				return null;
			}

			ArrayList commandList = new ArrayList();
			//チームコマンドを取得する
			foreach(KXmlReader teamXml in commandXml.findObject("/result/team")) {
				int teamId = int.Parse(teamXml.lookup("/root/team_id"));
				int siteNumber = int.Parse(teamXml.lookup("/root/site_number"));
				MizuhanomeCommand teamCommand = new MizuhanomeCommand(session, teamId, siteNumber);

				//ロボットコマンドを取得する
				for(int machine = 1; machine <= 3; machine++) {
					string machineCommand = teamXml.lookup("/root/machine_" + machine);
					if( machineCommand != null ) {
						teamCommand.setCommand(machine, machineCommand);
					}
				}
				commandList.Add(teamCommand);
			}

			return commandList;
		}

		/* set_result API */
		public bool setResult(MizuhatoreResult result) {
			// Posts provision_map, owner_map and one state field for each entry of machineStatus
			// as form values. machineStatusObject is not sent.
			string resultURL = urlPrefix + "/api/set_result.pl";
			WebClient webClient = new WebClient();
			NameValueCollection values = new NameValueCollection();
			values.Add("contest_id", contestId.ToString());
			values.Add("token", token);
			values.Add("provision_map", result.provisionMap);
			values.Add("owner_map", result.ownerMap);
			foreach( string state in result.machineStatus ) {
				values.Add("state", state);
			}

			//送信する----
			byte[] responseRaw;
			// The finally block disposes the WebClient whether or not the upload throws. The
			// exception still reaches the caller, so nothing below runs on a network error.
			try {
				responseRaw = webClient.UploadValues(resultURL, values);
			} finally {
				webClient.Dispose();
			}

			//結果を処理する----
			string responseString = System.Text.Encoding.UTF8.GetString(responseRaw);
			KXmlReader responseXml = KXmlReader.CreateFromString(responseString);

			if( responseXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* UpdateComplete API */
		public bool updateComplete() {
			// Reports success without contacting the server, as setFinalResult below also does.
			return true;
		}

		/* setFinalResult API */
		public bool setFinalResult() {
			return true;
		}

		/* get_session_status.pl API */
		public MizuhatoreResult getSessionDataSync() {
			KXmlReader statusXml = KXmlReader.CreateFromURL(urlPrefix + "/api/get_session_status.pl?contest_id=" + contestId);
			MizuhatoreResult sessionData = new MizuhatoreResult();

			//エラーだった場合
			if( statusXml.lookup("/result/status") == "NG") {
				sessionData.isError = true;
				sessionData.errorStatus = statusXml.lookup("/result/error");
				return sessionData;
			}

			//elementをセット
			sessionData.setOwnerMap(statusXml.lookup("/result/map/owner"));
			sessionData.setProvisionMap(statusXml.lookup("/result/map/provision"));
			sessionData.session = int.Parse(statusXml.lookup("/result/session"));

			//チームごとに
			foreach(KXmlReader teamXml in statusXml.findObject("/result/team")) {
				int teamId = int.Parse(teamXml.lookup("/root/team_id"));

				//機体ごとに
				foreach(KXmlReader machineXml in teamXml.findObject("/root/machine")) {
					int number = int.Parse(machineXml.lookup("/root/number"));
					int position = int.Parse(machineXml.lookup("/root/position"));
					int carryover = int.Parse(machineXml.lookup("/root/carryover"));
					int ryoma = int.Parse(machineXml.lookup("/root/ryoma"));

					// Arguments go in the order ryoma then carryover to match the parameter list,
					// though they were parsed the other way round. The state string comes out as
					// teamId:number:position:ryoma:carryover, e.g. 2:1:15:3:0.
					sessionData.addMachineState(teamId, number, position, ryoma, carryover);
				}
			}

			return sessionData;
		}
	}

	/* 水飯クライアント objectここから */
	public struct MizuhanomeGameData {
		public bool isError;
		public string errorStatus;
		
		public int contestId;
		public string contestName;
		
		public int gameId;
		public string gameName;
		public string gameMap;
		
		public MizuhanomeTeamData[] teamData;
		public int teamCount;
		
		public int totalSession;
	}

	public struct MizuhanomeTeamData {
		public int siteNumber;
		public string startPosition;
		public string teamDomain;
		public int teamId;
		public string teamName;
	}
	
	public struct MizuhanomeMachineStatus {
		public int teamId;
		public int machineNumber;
		public int position;
		public int ryoma;
		public int carryover;
	}
	
	/// <summary>
	/// Holds one session snapshot. The maps are raw strings from lookup and can be null if the
	/// element is absent. Per-machine states are kept in two parallel lists. isError and
	/// errorStatus are set only on the error path of getSessionDataSync.
	/// </summary>
	public class MizuhatoreResult {
		public bool isError;
		public int session;
		public ArrayList machineStatus = new ArrayList();
		public ArrayList machineStatusObject = new ArrayList();
		public string errorStatus = "";
		public string provisionMap = "";
		public string ownerMap = "";
		
		public bool addMachineState(int teamId, int machineNumber, int position, int ryoma, int carryover) {
			// Joins the five values with colons in this order. setResult posts these strings, so
			// changing the order changes what the server receives.
			String para = teamId + ":" + machineNumber + ":" + position + ":" + ryoma + ":" + carryover;
			machineStatus.Add(para);
			
			MizuhanomeMachineStatus obj = new MizuhanomeMachineStatus();
			obj.teamId = teamId;
			obj.machineNumber = machineNumber;
			obj.position = position;
			obj.ryoma = ryoma;
			obj.carryover = carryover;
			machineStatusObject.Add(obj);

			return true;
		}
		
		public bool setProvisionMap(string map) {
			provisionMap = map;
			return true;
		}
		
		public bool setOwnerMap(string map) {
			ownerMap = map;
			return true;
		}
	}

	/// <summary>
	/// Holds one team's commands for one session, keyed by machine number.
	/// </summary>
	public class MizuhanomeCommand {
		public int session;
		public int teamId;
		public int siteNumber;
		private string[] commandList = new string[4];

		public MizuhanomeCommand(int session, int teamId, int siteNumber) {
			this.session = session;
			this.teamId = teamId;
			this.siteNumber = siteNumber;
		}

		public void setCommand(int machineNumber, string command) {
			commandList[machineNumber] = command;
		}

		/// <summary>
		/// Returns null for a machine whose command was never set, such as one missing from the
		/// get_command reply.
		/// </summary>
		public string getCommand(int machineNumber) {
			return commandList[machineNumber];
		}
	}
	
	/// <summary>
	/// Keeps no state between calls besides its three fields. Each method makes one blocking HTTP
	/// request, except updateComplete and setFinalResult, which make none.
	/// </summary>
	public class MizuhanomeClient {
		public int contestId = 1;
		public string token = "";
		public string urlPrefix = "";

		public MizuhanomeClient(int contestId, string token, string urlPrefix) {
			this.contestId = contestId;
			this.token = token;
			this.urlPrefix = urlPrefix;
		}
		
		/* ゲーム準備API */
		public bool presetSession(int session) {
			// Sends the same session and token query as setCurrentSession but calls
			// preset_session. It returns true only when the status is OK.
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/preset_session.pl?contest_id=" + contestId + "&session=" + session + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* ゲーム開始API */
		public bool setCurrentSession(int session) {
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/set_current_session.pl?contest_id=" + contestId + "&session=" + session + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* ゲーム状態管理APIinit(ゲーム用意中) */
		public bool gameInit() {
			int status = 1;
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/set_status.pl?contest_id=" + contestId + "&status=" + status + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* ゲーム状態管理APImapEnable(マップ見れるよ) */
		public bool mapEnable() {
			int status = 2;
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/set_status.pl?contest_id=" + contestId + "&status=" + status + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}
		
		/* ゲーム状態管理APIcommandAccept(コマンド受付中) */
		public bool commandAccept() {
			int status = 4;
			KXmlReader resultXml = KXmlReader.CreateFromURL(urlPrefix + "/api/set_status.pl?contest_id=" + contestId + "&status=" + status + "&token=" + token);

			if( resultXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}
		
		/* get_game API */
		public MizuhanomeGameData getGameData() {
			KXmlReader gameInfoXml = KXmlReader.CreateFromURL(urlPrefix + "/api/get_game.pl?contest_id=" + contestId);
			MizuhanomeGameData returnData = new MizuhanomeGameData();

			if( gameInfoXml.lookup("/result/status") != "OK" ) {
				returnData.isError = true;
				returnData.errorStatus = gameInfoXml.lookup("/result/error");
				return returnData;
			}

			//ゲーム情報を取得する
			returnData.isError = false;
			returnData.gameId = int.Parse(gameInfoXml.lookup("/result/game_id"));
			returnData.gameName = gameInfoXml.lookup("/result/game_name");
			returnData.gameMap = gameInfoXml.lookup("/result/game_map");

			returnData.contestId = int.Parse(gameInfoXml.lookup("/result/contest_id"));
			returnData.contestName = gameInfoXml.lookup("/result/contest_name");
			
			returnData.teamCount = gameInfoXml.find("/result/site").Count;
			returnData.totalSession = int.Parse(gameInfoXml.lookup("/result/total_session"));
			returnData.teamData = new MizuhanomeTeamData[returnData.teamCount+1];

			//サイト情報を取得する
			foreach(KXmlReader teamXml in gameInfoXml.findObject("/result/site")) {
				int siteNum = int.Parse(teamXml.lookup("/root/site_number"));
				returnData.teamData[siteNum].siteNumber = int.Parse(teamXml.lookup("/root/site_number"));
				returnData.teamData[siteNum].startPosition = teamXml.lookup("/root/start_position");
				returnData.teamData[siteNum].teamDomain = teamXml.lookup("/root/team_domain");
				returnData.teamData[siteNum].teamId = int.Parse(teamXml.lookup("/root/team_id"));
				returnData.teamData[siteNum].teamName = teamXml.lookup("/root/team_name");
			}

			return returnData;
		}
		
		/* get_command API */
		public ArrayList getCommand(int session) {
			KXmlReader commandXml = KXmlReader.CreateFromURL(urlPrefix + "/api/get_command.pl?contest_id=" + contestId + "&session=" + session + "&token=" + token);
			
			if( commandXml.lookup("/result/status") != "OK" ) {
				return null;
			}

			ArrayList commands = new ArrayList();
			//チームコマンドを取得する
			foreach(KXmlReader teamXml in commandXml.findObject("/result/team")) {
				int teamId = int.Parse(teamXml.lookup("/root/team_id"));
				int siteNumber = int.Parse(teamXml.lookup("/root/site_number"));
				MizuhanomeCommand teamCommand = new MizuhanomeCommand(session, teamId, siteNumber);

				//ロボットコマンドを取得する
				for(int machine = 1; machine <= 3; machine++) {
					string command = teamXml.lookup("/root/machine_" + machine);
					if( command != null ) {
						teamCommand.setCommand(machine, command);
					}
				}
				commands.Add(teamCommand);
			}

			return commands;
		}
		

		/* set_result API */
		public bool setResult(MizuhatoreResult result) {
			string setResultURL = urlPrefix + "/api/set_result.pl";	
			WebClient client = new WebClient();
			NameValueCollection postData = new NameValueCollection();
			postData.Add("contest_id", contestId.ToString());
			postData.Add("token", token);
			postData.Add("provision_map", result.provisionMap);
			postData.Add("owner_map", result.ownerMap);
			// NameValueCollection keeps every Add under the same key, so each state string becomes
			// another value of state.
			foreach( string machineState in result.machineStatus ) {
				postData.Add("state", machineState);
			}

			//送信する----
			byte[] returnRaw;
			try {
				returnRaw = client.UploadValues(setResultURL, postData);
			} finally {
				client.Dispose();
			}
			
			//結果を処理する----
			string returnString = System.Text.Encoding.UTF8.GetString(returnRaw);
			KXmlReader returnXml = KXmlReader.CreateFromString(returnString);

			if( returnXml.lookup("/result/status") != "OK" ) {
				return false;
			}

			return true;
		}

		/* UpdateComplete API */
		public bool updateComplete() {		
			return true;
		}
		
		/* setFinalResult API */
		public bool setFinalResult() {
			return true;
		}

		/* get_session_status.pl API */
		public MizuhatoreResult getSessionDataSync() {
			KXmlReader returnXml = KXmlReader.CreateFromURL(urlPrefix + "/api/get_session_status.pl?contest_id=" + contestId);
			MizuhatoreResult returnData = new MizuhatoreResult();
			
			//エラーだった場合
			if( returnXml.lookup("/result/status") == "NG") {
				returnData.isError = true;
				returnData.errorStatus = returnXml.lookup("/result/error");
				return returnData;
			}
			
			//elementをセット
			returnData.setOwnerMap(returnXml.lookup("/result/map/owner"));
			returnData.setProvisionMap(returnXml.lookup("/result/map/provision"));
			// The session number is parsed from the reply text, and a non-numeric value throws
			// FormatException.
			returnData.session = int.Parse(returnXml.lookup("/result/session"));
			
			//チームごとに
			foreach(KXmlReader teamXml in returnXml.findObject("/result/team")) {
				int teamId = int.Parse(teamXml.lookup("/root/team_id"));
				
				//機体ごとに
				foreach(KXmlReader machineXml in teamXml.findObject("/root/machine")) {
					int number = int.Parse(machineXml.lookup("/root/number"));
					int position = int.Parse(machineXml.lookup("/root/position"));
					int carryover = int.Parse(machineXml.lookup("/root/carryover"));
					int ryoma = int.Parse(machineXml.lookup("/root/ryoma"));
					
					returnData.addMachineState(teamId, number, position, ryoma, carryover);
				}
			}
			
			return returnData;
		}
	}
}
