/*
 * Sends HTTP requests to paths under a URL prefix, either as background GET downloads or as a
 * synchronous form POST. Each download method builds the URL into uri and sendedUrl, sets a
 * timeout in seconds and runs download on a new thread. The send methods return at once, while the
 * Download methods Join that thread and return result. Because uri, result and thread are shared
 * fields, a call made while an earlier thread is still alive is ignored. Results are either the
 * response body or the markers "time out" and "connection error", which ResultConverter checks
 * for.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Collections.Specialized;

using Belvalia.Config;

namespace Belvalia.Web{
  public class HttpRequester{
    private string urlPrefix;
    private Thread thread;
    private Uri uri;
    /// <summary>
    /// Set by download and cleared by DownloadCompleted; the wait loop in download and IsSending
    /// both read it.
    /// </summary>
    private bool sending;
    private string result;
    private string sendedUrl = "";
    private int timeOut = 5;
    public HttpRequester(string _urlPrefix){
      urlPrefix = _urlPrefix;
    }
    public bool IsSending(){
      return sending;
    }
    public string GetResult(){
      return result;
    }
    public string GetUrl(){
      return sendedUrl;
    }
    /// <summary>
    /// The timeout path cancels the request, so a cancelled download becomes "time out" and any
    /// other error becomes "connection error".
    /// </summary>
    private void DownloadCompleted(object sender, DownloadStringCompletedEventArgs args){
      if(args.Cancelled){
        result = "time out";
      }else if(args.Error != null){
        result = "connection error";
      }else{
        result = args.Result;
      }
      sending = false;
    }
    /// <summary>
    /// The thread body for every download starts an asynchronous GET of uri and waits for
    /// DownloadCompleted or the timeout.
    /// </summary>
    private void download(){
      /* WebClient */
      WebClient webClient = new WebClient();
      sending = true;
      Thread.Sleep(100);
      webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(DownloadCompleted);
      webClient.DownloadStringAsync(uri);
      webClient.Encoding = System.Text.Encoding.UTF8;
      // Polls every 200 ms for up to timeOut seconds, until the completion handler has run; for
      // example 5 s gives 25 polls before the request is cancelled.
      for(int i = 0; (webClient.IsBusy || sending) && i < 1000 * timeOut; i += 200) Thread.Sleep(200);
      // A request still running after the wait is cancelled, which leads DownloadCompleted to
      // report "time out".
      if(webClient.IsBusy) webClient.CancelAsync();
      webClient.Dispose();
    }
    private string upload(NameValueCollection data)
    {
      // HTTP/1.1 Expect: 100-continue をOFF
      ServicePointManager.Expect100Continue = false;
      /* WebClient */
      WebClient webClient = new WebClient();
			string result;
      try{
	      // The form is posted on the calling thread; only WebException is turned into "connection
	      // error", so other exceptions reach the caller.
	      byte[] resultByte = webClient.UploadValues(uri, data);
	  	  result = Encoding.UTF8.GetString( resultByte );
			} catch( WebException ) {
				result = "connection error";
			}
      webClient.Dispose();
      return result;
    }
    public void sendInstructions(string token, string[] instructions){
      // Nothing is sent while an earlier request thread is alive or when there are no
      // instructions.
      if(thread != null && thread.IsAlive) return;
      if(instructions == null || instructions.Length < 1) return;
      string sendString = urlPrefix + "/handler/command.pl?token=" + token;
      // Instructions are appended as numbered parameters, so two instructions A and B give
      // ...&machine_1=A&machine_2=B.
      for(int i = 0; i < instructions.Length; i++) sendString += "&machine_" + (i + 1) + "=" + instructions[i];
      sendedUrl = sendString;
      uri = new Uri(sendString);        
      timeOut = 5;
      thread = new Thread(new ThreadStart(download));
      thread.Start();
    }
    public void SendInstructionsForPlayerAsync(string token, string[] instructions, string contestId)
    {
      if(thread != null && thread.IsAlive) return;
      if(instructions == null || instructions.Length < 1) return;
      string sendString = urlPrefix + "/system/command/";
      // Each pair here ends with &, followed by token and contest_id, for example
      // machine_1=A&token=T&contest_id=C.
      for(int i = 0; i < instructions.Length; i++) sendString += "machine_" + (i + 1) + "=" + instructions[i] + "&";
      sendString += "token="+token+"&"+"contest_id="+contestId;
      sendedUrl = sendString;
      uri = new Uri(sendString);
      timeOut = 5;
      thread = new Thread(new ThreadStart(download));
      thread.Start();
    }
    public string DownloadBattleStateForOperator(string contestId)
    {
      // An empty string is returned at once while another request is in flight, the same value the
      // call starts result with.
      if(thread != null && thread.IsAlive) return "";
      string sendString = urlPrefix + "/api/get_session_status.pl?contest_id=" + contestId;
      sendedUrl = sendString;
      uri = new Uri(sendString);
      result = "";
      timeOut = 5;
      thread = new Thread(new ThreadStart(download));
      thread.Start();
      // Join makes this call blocking; download waits for the completion handler, so result is
      // set by then unless the request timed out.
      thread.Join();
      return result;
    }
    public string DownloadGameInformationForPlayer(string contestId)
    {
      if(thread != null && thread.IsAlive) return "";
      string sendString = urlPrefix + "/system/map/contest_id=" + contestId;
      sendedUrl = sendString;
      uri = new Uri(sendString);
      result = "";
      // A 20 second limit allows up to 100 polls of 200 ms in download, against 25 for the 5
      // second default.
      timeOut = 20;
      thread = new Thread(new ThreadStart(download));
      thread.Start();
      thread.Join();
      return result;
    }
    public string DownloadCreateGame()
    {
      if(thread != null && thread.IsAlive) return "";
      string sendString = urlPrefix + "/create_game.pl";
      sendedUrl = sendString;
      uri = new Uri(sendString);
      result = "";
      // 30 seconds allows up to 150 polls.
      timeOut = 30;
      thread = new Thread(new ThreadStart(download));
      thread.Start();
      thread.Join();
      return result;
    }
    public string sendGameInformation(string contestId, string contestPassword, string gameTitle, int sessionLimit, Map map, int[] teamIds, int[] initialPositions)
    {
      string sendString = urlPrefix + "/create_game.pl";
      string mapCells = "";
      sendedUrl = sendString;
      uri = new Uri(sendString);
      int i,j;
      // Cells are joined row by row with a comma after each but the final cell, in the same
      // row-major comma-separated layout that InputGameInformation parses.
      for(i=0; i < map.height; i++){
        for(j=0; j < map.width;j++){
          mapCells += map.cells[i*map.width+j];
          if (i < map.height -1 || j < map.width -1){
            mapCells += ",";
          }
        }
      }
      NameValueCollection data = new NameValueCollection();
      data.Add("mode","commit");
      data.Add("contest_id",contestId);
      data.Add("contest_password",contestPassword);
      data.Add("game_name",gameTitle);
      data.Add("game_map",mapCells);
      data.Add("game_total_session",sessionLimit+""); 
      // initialPositions holds three entries per team in team order, so team 2 sends entries 3, 4
      // and 5 as site_init_position_2.
      for ( i = 0; i < teamIds.Length; i++ ){  
        data.Add("team_id_" + (i+1),teamIds[i]+"");
        data.Add("site_init_position_" + (i+1),""+initialPositions[i*3]+","+initialPositions[i*3+1]+","+initialPositions[i*3+2]+"");
      }
      data.Add("submit","create");
      // Posts on the calling thread without checking the download thread.
      return upload(data);
    }
    public GameInformation downloadGameInformation(int contestId)
    {
      // An empty token is used, and InputGameInformation blocks until the server returns game
      // data.
      DataWebPipeline dataWebPipeline
        = new DataWebPipeline(contestId, "", GeneralConfig.GetUrlPrefix());
      return dataWebPipeline.InputGameInformation();
    }
  }
}
