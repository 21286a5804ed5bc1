// A plain stand-in for the contest web server, which this project does not have. It serves one
// contest on localhost with the calls that MizuhanomeClient, HttpRequester and the game editor
// make, and answers only from what they sent: the game created for the contest, the current and
// preset session, the instructions each team uploaded per session, and each session's result.
// Start: ContestServer.exe PORT CONTEST_ID CONTEST_PASSWORD ACCOUNTS_FILE
// ACCOUNTS_FILE holds one team a line: "id token name domain".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;

namespace ContestServer
{
    public class ContestServer
    {
        class Account
        {
            public int id;
            public string token;
            public string name;
            public string domain;
        }

        class Site
        {
            public int teamId;
            public string startPosition;
        }

        class SessionResult
        {
            public int session;
            public string ownerMap;
            public string provisionMap;
            public string[] states;
        }

        private HttpListener listener;
        private Thread thread;
        private int contestId;
        private string password;
        private List<Account> accounts = new List<Account>();

        private int gameId;
        private string gameName;
        private string gameMap;
        private int totalSession;
        private List<Site> sites;
        private int status;
        private int currentSession;
        private int presetSession;
        private Dictionary<int, Dictionary<int, string[]>> uploads = new Dictionary<int, Dictionary<int, string[]>>();
        private SessionResult lastResult;

        public ContestServer(int port, int theContestId, string thePassword, string accountsFile)
        {
            contestId = theContestId;
            password = thePassword;
            foreach (string line in File.ReadAllLines(accountsFile))
            {
                string[] fields = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 2) continue;
                Account account = new Account();
                account.id = int.Parse(fields[0]);
                account.token = fields[1];
                account.name = fields.Length > 2 ? fields[2] : "";
                account.domain = fields.Length > 3 ? fields[3] : "";
                accounts.Add(account);
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("usage: ContestServer.exe PORT CONTEST_ID CONTEST_PASSWORD ACCOUNTS_FILE");
                Environment.Exit(2);
            }
            ContestServer server = new ContestServer(int.Parse(args[0]), int.Parse(args[1]), args[2], args[3]);
            server.Start();
            Console.WriteLine("Contest " + args[1] + " is served at http://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string answer;
                try
                {
                    lock (this)
                    {
                        answer = Answer(context.Request);
                    }
                }
                catch (Exception e)
                {
                    answer = Error("result", e.Message);
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = answer.StartsWith("<html") ? "text/html; charset=utf-8" : "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        // The player calls carry their parameters in the path after the call's name, with no '?'.
        private string Answer(HttpListenerRequest request)
        {
            string raw = request.RawUrl;
            int mark = raw.IndexOf('?');
            string path = mark < 0 ? raw : raw.Substring(0, mark);
            NameValueCollection query = Parse(mark < 0 ? "" : raw.Substring(mark + 1));
            if (request.HttpMethod == "POST")
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    query.Add(Parse(reader.ReadToEnd()));
                }
            }
            if (path.StartsWith("/system/map/")) return PlayerMap(Parse(path.Substring("/system/map/".Length)));
            if (path.StartsWith("/system/command/")) return Upload(Parse(path.Substring("/system/command/".Length)));
            switch (path)
            {
                case "/handler/command.pl": return Upload(query);
                case "/create_game.pl": return request.HttpMethod == "POST" ? CreateGame(query) : CreateGamePage();
                case "/api/get_game.pl": return GetGame(query);
                case "/api/get_session_status.pl": return GetSessionStatus(query);
            }
            if (query["contest_id"] != contestId.ToString() || query["token"] != password)
            {
                return Error("result", "unknown contest or wrong token");
            }
            switch (path)
            {
                case "/api/set_status.pl":
                    status = int.Parse(query["status"]);
                    // A game being prepared starts with no sessions, uploads or results.
                    if (status == 1)
                    {
                        currentSession = 0;
                        presetSession = 0;
                        uploads.Clear();
                        lastResult = null;
                    }
                    return Ok("result", "");
                case "/api/set_current_session.pl":
                    currentSession = int.Parse(query["session"]);
                    return Ok("result", "");
                case "/api/preset_session.pl":
                    presetSession = int.Parse(query["session"]);
                    return Ok("result", "");
                case "/api/get_command.pl":
                    return GetCommand(int.Parse(query["session"]));
                case "/api/set_result.pl":
                    lastResult = new SessionResult();
                    lastResult.session = currentSession;
                    lastResult.ownerMap = query["owner_map"];
                    lastResult.provisionMap = query["provision_map"];
                    // WebClient sends the repeated "state" fields as one comma-joined value.
                    lastResult.states = (query["state"] ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    return Ok("result", "");
            }
            return Error("result", "unknown call " + path);
        }

        private static NameValueCollection Parse(string text)
        {
            NameValueCollection values = new NameValueCollection();
            foreach (string pair in text.Split('&'))
            {
                if (pair == "") continue;
                int equal = pair.IndexOf('=');
                string name = equal < 0 ? pair : pair.Substring(0, equal);
                string value = equal < 0 ? "" : pair.Substring(equal + 1);
                values.Add(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value));
            }
            return values;
        }

        private static string Element(string name, object value)
        {
            return "<" + name + ">" + SecurityElement.Escape(value == null ? "" : value.ToString()) + "</" + name + ">";
        }

        private static string Ok(string root, string body)
        {
            return "<" + root + ">" + Element("status", "OK") + body + "</" + root + ">";
        }

        private static string Error(string root, string error)
        {
            return "<" + root + ">" + Element("status", "NG") + Element("error", error) + "</" + root + ">";
        }

        private Account FindAccount(int id)
        {
            return accounts.Find(delegate (Account a) { return a.id == id; });
        }

        private string GetGame(NameValueCollection query)
        {
            if (query["contest_id"] != contestId.ToString()) return Error("result", "unknown contest");
            if (sites == null) return Error("result", "no game has been created");
            StringBuilder body = new StringBuilder();
            body.Append(Element("game_id", gameId) + Element("game_name", gameName) + Element("game_map", gameMap));
            body.Append(Element("contest_id", contestId) + Element("contest_name", "Contest " + contestId));
            body.Append(Element("total_session", totalSession));
            for (int i = 0; i < sites.Count; i++)
            {
                Account account = FindAccount(sites[i].teamId);
                body.Append("<site>" + Element("site_number", i + 1) + Element("start_position", sites[i].startPosition)
                    + Element("team_domain", account.domain) + Element("team_id", account.id) + Element("team_name", account.name) + "</site>");
            }
            return Ok("result", body.ToString());
        }

        private string GetCommand(int session)
        {
            StringBuilder body = new StringBuilder();
            Dictionary<int, string[]> teams;
            if (uploads.TryGetValue(session, out teams))
            {
                for (int i = 0; i < sites.Count; i++)
                {
                    string[] machines;
                    if (!teams.TryGetValue(sites[i].teamId, out machines)) continue;
                    body.Append("<team>" + Element("team_id", sites[i].teamId) + Element("site_number", i + 1));
                    for (int m = 0; m < 3; m++) body.Append(Element("machine_" + (m + 1), machines[m]));
                    body.Append("</team>");
                }
            }
            return Ok("result", body.ToString());
        }

        // session, map/owner, map/provision and one team element per team with its machines, from
        // the "team:machine:position:ryoma:carryover" states of the latest result.
        private string LatestState()
        {
            if (lastResult == null) return Element("session", 0);
            StringBuilder body = new StringBuilder();
            body.Append(Element("session", lastResult.session));
            body.Append("<map>" + Element("owner", lastResult.ownerMap) + Element("provision", lastResult.provisionMap) + "</map>");
            List<string> teamIds = new List<string>();
            foreach (string state in lastResult.states)
            {
                string teamId = state.Split(':')[0];
                if (!teamIds.Contains(teamId)) teamIds.Add(teamId);
            }
            foreach (string teamId in teamIds)
            {
                body.Append("<team>" + Element("team_id", teamId));
                foreach (string state in lastResult.states)
                {
                    string[] f = state.Split(':');
                    if (f[0] != teamId) continue;
                    body.Append("<machine>" + Element("number", f[1]) + Element("position", f[2])
                        + Element("ryoma", f[3]) + Element("carryover", f[4]) + "</machine>");
                }
                body.Append("</team>");
            }
            return body.ToString();
        }

        private string GetSessionStatus(NameValueCollection query)
        {
            if (query["contest_id"] != contestId.ToString()) return Error("result", "unknown contest");
            if (lastResult == null) return Error("result", "no session has been run");
            return Ok("result", LatestState());
        }

        private string PlayerMap(NameValueCollection query)
        {
            if (query["contest_id"] != contestId.ToString()) return Error("data", "unknown contest");
            if (sites == null) return Error("data", "no game has been created");
            StringBuilder body = new StringBuilder();
            body.Append(Element("title", gameName) + Element("total_session", totalSession) + Element("map", gameMap));
            foreach (Site site in sites)
            {
                Account account = FindAccount(site.teamId);
                body.Append("<site>" + Element("id", account.id) + Element("domain", account.domain)
                    + Element("name", account.name) + Element("start_position", site.startPosition) + "</site>");
            }
            return Ok("data", body.ToString());
        }

        // An upload goes to the preset session, or to the current one while none is preset higher.
        private string Upload(NameValueCollection query)
        {
            Account account = accounts.Find(delegate (Account a) { return a.token == query["token"]; });
            if (account == null) return Error("data", "invalid token");
            if (query["contest_id"] != null && query["contest_id"] != contestId.ToString()) return Error("data", "unknown contest");
            if (sites == null || !sites.Exists(delegate (Site s) { return s.teamId == account.id; }))
            {
                return Error("data", "the team is not in the game");
            }
            int session = Math.Max(currentSession, presetSession);
            if (!uploads.ContainsKey(session)) uploads[session] = new Dictionary<int, string[]>();
            uploads[session][account.id] = new string[] { query["machine_1"] ?? "", query["machine_2"] ?? "", query["machine_3"] ?? "" };
            return Ok("data", LatestState());
        }

        private string CreateGamePage()
        {
            StringBuilder options = new StringBuilder();
            foreach (Account account in accounts)
            {
                options.Append("<option value=\"" + account.id + "\">" + SecurityElement.Escape(account.name) + "</option>");
            }
            StringBuilder rows = new StringBuilder();
            for (int i = 1; i <= 6; i++)
            {
                rows.Append("<tr><td>Team " + i + "</td><td><select name=\"team_id_" + i + "\">" + options
                    + "</select></td><td><input type=\"text\" name=\"site_init_position_" + i + "\" /></td></tr>");
            }
            return "<html><head><title>Create game</title></head><body><form method=\"post\" action=\"create_game.pl\"><table>"
                + rows + "</table><input type=\"submit\" name=\"submit\" value=\"create\" /></form></body></html>";
        }

        private static string ErrorPage(string reason)
        {
            return "<html><body><h1>Error</h1><p>" + SecurityElement.Escape(reason) + "</p></body></html>";
        }

        private string CreateGame(NameValueCollection query)
        {
            if (query["contest_id"] != contestId.ToString()) return ErrorPage("Unknown contest.");
            if (query["contest_password"] != password) return ErrorPage("Wrong contest password.");
            List<Site> newSites = new List<Site>();
            for (int i = 1; query["team_id_" + i] != null; i++)
            {
                Site site = new Site();
                site.teamId = int.Parse(query["team_id_" + i]);
                site.startPosition = query["site_init_position_" + i];
                if (FindAccount(site.teamId) == null) return ErrorPage("Unknown team " + site.teamId + ".");
                newSites.Add(site);
            }
            gameId++;
            gameName = query["game_name"];
            gameMap = query["game_map"];
            totalSession = int.Parse(query["game_total_session"]);
            sites = newSites;
            currentSession = 0;
            presetSession = 0;
            uploads.Clear();
            lastResult = null;
            return "<html><body><p>The game " + SecurityElement.Escape(gameName) + " has been created.</p></body></html>";
        }
    }
}
