/*
 * Converts XML response strings from HttpRequester into battle state or game information. Each
 * method first maps a null, empty, "connection error" or "time out" result to an error string,
 * then reads a status element and returns early on "NG"; an empty return value means success. The
 * two battle-state readers differ in root element (result versus data) and in whether the lock is
 * already held during these checks. Both write provision maps, the session number and each listed
 * machine into the given BattleState while locking it. Non-numeric values make int.Parse throw.
 */
using System;
namespace Belvalia.Web{
  public class ResultConverter{
    public static string ToBattleState(string result, BattleState battleState, out int session){
      // session is set before any early return, so every exit leaves it defined.
      session = 0;
      if(battleState == null) return "";
      lock(battleState){
        // An empty string is treated the same as a connection failure.
        if(result == null || result == "" || result == "connection error") return "connection error";
        if(result == "time out") return "time out";
        KXmlReader reader = KXmlReader.CreateFromString(result);
        string status = reader.lookup("/result/status");
        if(status == "NG") return status;
        if(battleState != null){
          // Owner and provision are passed as the raw strings read from their elements.
          battleState.SetProvisionStates(reader.lookup("/result/map/owner"), reader.lookup("/result/map/provision"));
          session = int.Parse(reader.lookup("/result/session"));
          // Each team element gives its team_id, and each machine under it gives one
          // SetMachineState call with number, position, ryoma and carryover in that order; paths
          // in a sub-reader start at /root.
          foreach(KXmlReader teamReader in reader.findObject("/result/team")){
            int id = int.Parse(teamReader.lookup("/root/team_id"));
            foreach(KXmlReader machineReader in teamReader.findObject("/root/machine")){
              battleState.SetMachineState(id, 
                int.Parse(machineReader.lookup("/root/number")),
                int.Parse(machineReader.lookup("/root/position")),
                int.Parse(machineReader.lookup("/root/ryoma")),
                int.Parse(machineReader.lookup("/root/carryover"))
              );
            }
          }
        }
        return "";
      }
    }
    public static string ToBattleStateForPlayer(string result, BattleState battleState, out int session){
      session = 0;
      if(result == null || result == "" || result == "connection error") return "connection error";
      if(result == "time out") return "time out";
      KXmlReader reader = KXmlReader.CreateFromString(result);
      string status = reader.lookup("/data/status");
      // Unlike ToBattleState, an NG status returns the server's error element, or "Unknown Error"
      // when that lookup gives null.
      if(status == "NG"){
        string error = reader.lookup("/data/error");
        if(error == null) error = "Unknown Error";
        return error;
      }
      // A null battleState still returns success once the response has passed the checks.
      if(battleState == null) return "";
      lock(battleState){
        session = int.Parse(reader.lookup("/data/session"));
        battleState.SetProvisionStates(reader.lookup("/data/map/owner"), reader.lookup("/data/map/provision"));
        foreach(KXmlReader teamReader in reader.findObject("/data/team")){
          int id = int.Parse(teamReader.lookup("/root/team_id"));
          foreach(KXmlReader machineReader in teamReader.findObject("/root/machine")){
            battleState.SetMachineState(id, 
              int.Parse(machineReader.lookup("/root/number")),
              int.Parse(machineReader.lookup("/root/position")),
              int.Parse(machineReader.lookup("/root/ryoma")),
              int.Parse(machineReader.lookup("/root/carryover"))
            );
          }
        }
      }
      return "";
    }
    public static string ToGameInformationForPlayer(string result, out GameInformation gameInformation){
      gameInformation = null;
      if(result == null || result == "" || result == "connection error") return "connection error";
      if(result == "time out") return "time out";
      KXmlReader reader = KXmlReader.CreateFromString(result);
      string status = reader.lookup("/data/status");
      if(status == "NG"){
        string error = reader.lookup("/data/error");
        if(error == null) error = "Unknown Error";
        return error;
      }
      gameInformation = new GameInformation();
      gameInformation.gameTitle = reader.lookup("/data/title");
      gameInformation.sessionLimit = int.Parse(reader.lookup("/data/total_session"));
      // Six teams with three machines each gives 18 machine slots.
      gameInformation.numberOfTeams = 6; //!固定
      gameInformation.numberOfMachines = gameInformation.numberOfTeams * 3;
      // Map
      gameInformation.map = new Map();
      gameInformation.map.width = 41; //!固定
      gameInformation.map.height = 41;
      int mapWidth = gameInformation.map.width;
      int mapHeight = gameInformation.map.height;
      gameInformation.map.cells = new int[mapWidth * mapHeight];
      // Same row-major fill as InputGameInformation: a short list is padded with 0 and extra
      // entries are ignored.
      string[] mapCells = reader.lookup("/data/map").Split(new char[]{','});
      for(int r = 0; r < mapHeight; r++){
        for(int c = 0; c < mapWidth; c++){
          if(r * mapWidth + c < mapCells.Length) gameInformation.map.cells[r * mapWidth + c] = int.Parse(mapCells[r * mapWidth + c]);
          else gameInformation.map.cells[r * mapWidth + c] = 0;
        }
      }
      // TeamId, Name, CollegeName, InitMachineState
      int numberOfTeams = gameInformation.numberOfTeams;
      int numberOfMachines = gameInformation.numberOfMachines;
      gameInformation.teamNames = new string[numberOfTeams + 1];
      gameInformation.teamIds = new int[numberOfTeams + 1];
      gameInformation.collegeNames = new string[numberOfTeams + 1];
      gameInformation.initialMachineStates = new MachineState[numberOfMachines];
      // t counts teams from 1 to match the 1-based team arrays, and m counts machine slots from 0
      // across all sites.
      int t = 1;
      int m = 0;
      foreach(KXmlReader siteReader in reader.findObject("/data/site")){
        gameInformation.teamIds[t] = int.Parse(siteReader.lookup("/root/id"));
        gameInformation.collegeNames[t] = siteReader.lookup("/root/domain");
        gameInformation.teamNames[t] = siteReader.lookup("/root/name");
        string[] positions = siteReader.lookup("/root/start_position").Split(new char[]{','});
        // At most three positions are read per site; a site with fewer leaves trailing slots null
        // and moves the next site's machines forward.
        for(int i = 0; i < positions.Length && i < 3; i++){
          gameInformation.initialMachineStates[m++] = new MachineState(
            gameInformation.teamIds[t],
            t,
            i + 1,
            int.Parse(positions[i]),
            0,
            0
          );
        }
        t++;
      }
      return "";
    }
  }
}
