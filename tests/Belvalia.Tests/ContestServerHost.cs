/*
 * Starts a ContestServer on a free loopback port, points GeneralConfig's URL prefix at it with
 * test mode on, and stops the server on Dispose. The static helpers build the same 41x41 map and
 * 18 start positions each time, post them as a game through HttpRequester, and upload instructions
 * by polling the requester for its answer. GeneralConfig is set through static calls and the
 * editor tests change the process-wide working folder, so tests running at once would clash; the
 * assembly attribute runs them one at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Belvalia;
using Belvalia.Config;
using Belvalia.Extension;
using Belvalia.Web;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Hosts the contest server stand-in on a free localhost port and points GeneralConfig at it.
public class ContestServerHost : IDisposable
{
    public const int ContestId = 1;
    public const string Password = "secret";
    public static readonly int[] TeamIds = { 1, 2, 3, 10001, 10002, 10003 };
    public readonly string Url;
    readonly ContestServer.ContestServer server;

    public ContestServerHost(string accountsFile = null)
    {
        // Binding port 0 lets the system choose a free port, which is read from the endpoint; the
        // probe is stopped so that the server's HttpListener can take the port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // Without a file argument the accounts come from actokens.dat beside the test binaries,
        // one team a line as the server reads them.
        server = new ContestServer.ContestServer(port, ContestId, Password, accountsFile ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "actokens.dat"));
        server.Start();
        Url = "http://localhost:" + port;
        GeneralConfig.SetUrlPrefix(Url);
        GeneralConfig.SetTestMode(true);
    }

    public void Dispose()
    {
        server.Stop();
    }

    // A 41x41 hexagon of plain cells with a ring of charge cells; team t's machines start on row 20.
    public static Map NewMap()
    {
        int[] pieces = new int[21 * 20 / 2 + 1];
        // Of the 211 entries (21*20/2+1), those with i % 7 == 3 (3, 10, ..., 206, thirty in all)
        // are 3 and the rest are 1.
        for (int i = 0; i < pieces.Length; i++) pieces[i] = i % 7 == 3 ? 3 : 1;
        return new HexagonalMap(21, pieces);
    }

    public static int[] NewPositions()
    {
        int[] positions = new int[18];
        // A position is row*41 + column, so i = 0..17 gives 822..856: row 20, columns 2, 4, ...,
        // 36.
        for (int i = 0; i < 18; i++) positions[i] = 20 * 41 + 2 + i * 2;
        return positions;
    }

    public string CreateGame(int sessions, string password = Password)
    {
        // The contest id goes as a string, and the password can be overridden to check a rejected
        // game.
        return new HttpRequester(Url).sendGameInformation("" + ContestId, password, "Test Game", sessions, NewMap(), TeamIds, NewPositions());
    }

    public static string Wait(HttpRequester requester)
    {
        // Up to 100 checks 100 ms apart, about ten seconds; a request with no result by then gives
        // null.
        for (int i = 0; i < 100 && requester.GetResult() == null; i++) Thread.Sleep(100);
        return requester.GetResult();
    }

    public string Upload(string token, params string[] instructions)
    {
        HttpRequester requester = new HttpRequester(Url);
        // The answer is not read here but by Wait, which polls the requester.
        requester.SendInstructionsForPlayerAsync(token, instructions, "" + ContestId);
        return Wait(requester);
    }
}
