// Stand-in for the game's servers: starts the launch, login and game stand-ins in this process, on the hosts and
// ports of the settings, and stops them. The log holds what the client sent to each.
namespace StandIn
{
    public class StandInServers
    {
        public StandInSettings Settings;
        public ServerLog Log = new ServerLog();
        public LaunchServer Launch;
        public LoginServer Login;
        public GameServer Game;

        public static StandInServers Start(StandInSettings settings)
        {
            StandInServers servers = new StandInServers();
            servers.Settings = settings;
            servers.Launch = new LaunchServer(settings, servers.Log);
            servers.Login = new LoginServer(settings, servers.Log);
            servers.Game = new GameServer(settings, servers.Log, GameScript.Load(settings.GameScript));
            settings.LaunchPort = servers.Launch.Start(settings.LaunchHost, settings.LaunchPort);
            settings.LoginPort = servers.Login.Start(settings.LoginHost, settings.LoginPort);
            settings.GamePort = servers.Game.Start(settings.GameHost, settings.GamePort);
            return servers;
        }

        public void Stop()
        {
            Launch.Stop();
            Login.Stop();
            Game.Stop();
        }
    }
}
