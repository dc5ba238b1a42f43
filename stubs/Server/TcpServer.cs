// Stand-in for the game's servers: the listening part that the launch, login and game stand-ins share. It accepts
// on a background thread and serves each connection on a thread of its own until the client closes it or Stop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIn
{
    public abstract class TcpServer
    {
        protected ServerLog m_log;
        protected string m_name;
        private TcpListener m_listener;
        private List<TcpClient> m_clients = new List<TcpClient>();
        private volatile bool m_stopped;

        protected TcpServer(string name, ServerLog log)
        {
            m_name = name;
            m_log = log;
        }

        // Listens on host:port (port 0: any free port) and returns the port bound.
        public int Start(string host, int port)
        {
            m_listener = new TcpListener(Dns.GetHostAddresses(host)[0], port);
            m_listener.Start();
            Thread thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
            int bound = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            Console.WriteLine(m_name + " stand-in listening on " + host + ":" + bound);
            return bound;
        }

        public void Stop()
        {
            m_stopped = true;
            m_listener.Stop();
            lock (m_clients)
            {
                foreach (TcpClient client in m_clients)
                {
                    client.Close();
                }
                m_clients.Clear();
            }
        }

        // Serves one connection; returns when the client has closed it.
        protected abstract void Serve(NetworkStream stream);

        private void AcceptLoop()
        {
            while (!m_stopped)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (m_clients)
                {
                    m_clients.Add(client);
                }
                Thread thread = new Thread(() => Run(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void Run(TcpClient client)
        {
            Console.WriteLine(m_name + ": client connected");
            try
            {
                client.NoDelay = true;
                Serve(client.GetStream());
            }
            catch (Exception e)
            {
                if (!m_stopped && !(e is EndOfStreamException) && !(e is IOException))
                {
                    Console.WriteLine(m_name + ": " + e);
                }
            }
            Console.WriteLine(m_name + ": connection closed");
            client.Close();
            lock (m_clients)
            {
                m_clients.Remove(client);
            }
        }
    }
}
