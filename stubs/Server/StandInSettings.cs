// Stand-in for the game's servers: the settings of the three stand-in servers (launch, login, game). No address is
// fixed in code; the host or a test fills these before StandInServers.Start. A port of 0 takes any free port, and
// Start writes the port it bound back here, so the replies that name a server carry the right one.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandIn
{
    public class StandInSettings
    {
        // Launch server: the version check (reply id 1), crash logs (id 2), receipts (id 3).
        public string LaunchHost = "127.0.0.1";
        public int LaunchPort = 20001;
        // Login server: the account login (id 1). The version reply hands out this host and port.
        public string LoginHost = "127.0.0.1";
        public int LoginPort = 20002;
        // Game server: the binary protocol. The login reply's default server list points here.
        public string GameHost = "127.0.0.1";
        public int GamePort = 20003;

        // Version reply: `url`, the file:// root of the built bundles.
        public string DownloadUrl = new Uri(Path.Combine(Directory.GetCurrentDirectory(), "Bundles") + "/").AbsoluteUri;
        // Version reply: `v1` (server type; also the prefix of v4 and v5) and `v2` (resource version).
        public int ServerType = 1;
        public int ResourceVersion = 1;
        // Version reply: `v4`, the table key; 0 gives eight zero bytes, under which the tables read as they are stored.
        public long TableKey = 0;
        // Version reply: `v5`, the packet key that both sides of the game server's cipher use.
        public uint PacketKey = 123456789;
        // Version reply: `conf`, a JSON object (the client reads sdk.fb.open, sdk.fbid, gift, activity, gm, private).
        public string Conf = "{\"sdk\":{\"fb\":{\"open\":0}},\"gm\":0}";

        // Login reply: the cookie the client hands the game server, and the notice it shows.
        public string Cookie = "stand-in-cookie";
        public string Notice = "Welcome. The servers are open.";
        // Login reply: the server list; null means one server, the game stand-in.
        public List<GameServerEntry> ServerList = null;
        // Login reply: an account listed here is refused with its code (1, 2, 16, 17, 222-226 have texts);
        // `mail` goes with every refusal (code 223 shows it).
        public Dictionary<string, int> Refusals = new Dictionary<string, int>();
        public string RefusalMail = "";

        // Game server: the script it answers from (format: GameScript.cs).
        public string GameScript = Path.Combine(AppContext.BaseDirectory, "start.txt");
    }

    // One row of the login reply's server list, in the order the client reads it.
    public class GameServerEntry
    {
        public int Id = 1;
        public string Name = "Stand-in";
        public string Host = "127.0.0.1";
        public int Port = 20003;
        // 0 is "server down" to the client; any other value lets it connect.
        public int Status = 1;
        public long Rand = 0;
        public int Position = 0;
    }
}
