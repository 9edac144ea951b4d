// Stand-in for the game's servers: starts and stops the account web service and the TCP game server together.
namespace GameServer
{
    public class StandInServer
    {
        public readonly ServerSettings Settings;
        public readonly ServerState State = new ServerState();
        readonly AccountService m_Web;
        readonly GameTcpServer m_Game;

        public StandInServer(ServerSettings settings)
        {
            Settings = settings;
            m_Web = new AccountService(settings, State);
            m_Game = new GameTcpServer(settings, State);
        }

        public void Start()
        {
            if (!string.IsNullOrEmpty(Settings.Account))
            {
                State.Register(Settings.Account, Settings.Password);
            }
            m_Web.Start();
            m_Game.Start();
        }

        public void Stop()
        {
            m_Web.Stop();
            m_Game.Stop();
        }
    }
}
