/*
 * Wraps a non-blocking TCP socket that the caller drives by polling: init stores the host and
 * port, connect resolves the host and starts a connection, and tick must then be called repeatedly
 * to finish connecting, read data and send heartbeats. Received bytes build up in one fixed
 * receive buffer, and the overridable handle method parses them. Subclasses supply the message
 * framing through handle, heartbeat and sendmsg, and raise msgEvent through triggerMsg. Errors,
 * closed connections and timeouts all go through do_disonnect, which closes the socket and resets
 * the buffer state. A single timestamp, m_time, serves both as the connect-timeout start and as
 * the time of the last send.
 */
using System;
using System.Net;
using System.Net.Sockets;


namespace UnityNetwork
{
    /// <summary>
    /// Not thread-safe: tick, send and connect all touch the same socket and buffer fields, so they
    /// are meant to be called from one loop.
    /// </summary>
    public class NetTCPClient
    {
        public delegate void connectDelegate(NetTCPClient client);
        public delegate void disconnectDelegate(NetTCPClient client, string reason);
        /// <summary>
        /// msg is whatever object a subclass passes to triggerMsg, so its type is set by the
        /// subclass's framing.
        /// </summary>
        public delegate void msgDelegate(NetTCPClient client, object msg);

        public event connectDelegate connectEvent;
        public event disconnectDelegate disconnectEvent;
        public event msgDelegate msgEvent;

        /// <summary>
        /// Winsock error numbers, compared against the integer value of
        /// SocketException.SocketErrorCode.
        /// </summary>
        private const int WSAEWOULDBLOCK = 10035;
        private const int WSAEINPROGRESS = 10036;

        // 如果120秒內無動作則發送空包 防止被cull
        public static int s_hbTimeout = 120 * 1000;
        
        // 嘗試10秒內連線
        public static int s_connectTimeout = 10 * 1000;

        // socket内核发送缓冲区大小(512KB)
        public static int s_sendbufSize = 512 * 1024;
        
        // 单条消息最大长度(256KB), 接收缓冲区为其两倍
        public static int s_maxMsgSize = 256 * 1024;
        /// <summary>
        /// Computed once when the type is initialised, so changing s_maxMsgSize later does not
        /// change this value.
        /// </summary>
        public static int s_recvbufSize = s_maxMsgSize * 2;

        protected Socket m_socket;

        // recv buffer
        private byte[] m_buffer;
        /// <summary>
        /// m_bufferlen is the count of valid bytes in m_buffer, and m_bufferoffset is the position
        /// up to which handle has consumed them.
        /// </summary>
        private int m_bufferlen;
        private int m_bufferoffset;

        private string m_host;            // 服务器域名
        private int m_port;                // 服务器端口
        private IPEndPoint m_serverinfo;   // 服务器地址

        private bool m_connected;        // 是否已连线

        /// <summary>
        /// Set at connect start, on connect success, after each successful send and after each
        /// heartbeat, so both timeouts measure from the latest of these.
        /// </summary>
        private System.DateTime m_time;

        public NetTCPClient()
        {
            m_host = string.Empty;
            m_port = 0;
            m_serverinfo = null;

            m_connected = false;

            m_socket = null;

            // The size is read when the client is constructed, so s_recvbufSize must be set before
            // creating clients.
            m_buffer = new byte[s_recvbufSize];
            m_bufferlen = 0;
            m_bufferoffset = 0;
        }

        // 连接状态
        public bool connected
        {
            get { return m_connected; }
        }

        public string host
        {
            get { return m_host; }
        }

        public int port
        {
            get { return m_port; }
        }

        // host: 服务器端域名
        // port: 服务器端口
        public void init(string host, int port)
        {
            m_host = host;
            m_port = port;
        }

        public void tick()
        {
            if (m_socket == null)
            {
                return;
            }

            if (m_connected)
            {
                // A zero timeout makes Poll non-blocking, and readability also becomes true when
                // the peer closes, which Receive then reports as 0.
                if (m_socket.Poll(0, SelectMode.SelectRead))
                {
                    int ret = -1;
                    try
                    {
                        // Appends after the bytes already held, into whatever space is left in the
                        // buffer.
                        ret = m_socket.Receive(m_buffer, m_bufferlen, s_recvbufSize - m_bufferlen, SocketFlags.None);
                    }
                    catch (SocketException e)
                    {
                        // WouldBlock leaves ret at -1, so neither branch below runs and the tick
                        // simply skips this read.
                        if (((int)e.SocketErrorCode).Equals(WSAEWOULDBLOCK))
                        {
                            // 接收数据时 设备缓冲区正被另一个WinSock操作占用, 禁止阻碍也出现此问题 直接忽略不处理即可
                        }
                        else
                        {
                            // 有异常则断线
                            do_disonnect(e.Message);
                        }
                    }
                    catch (Exception e)
                    {
                        // 有异常则断线
                        do_disonnect(e.Message);
                    }

                    // A return of 0 from a readable socket means the peer shut the connection down
                    // gracefully.
                    if (ret == 0)
                    {
                        // 关闭
                        do_disonnect("connection is closed by server");
                    }
                    else if (ret > 0)
                    {
                        m_bufferlen += ret;
                        // handle sees only the unconsumed bytes, starting at the current offset.
                        int parsedpackagelen = handle(m_buffer, m_bufferoffset, m_bufferlen - m_bufferoffset);
                        // The value handle returns becomes the new read offset, and a negative
                        // value leaves the offset and length unchanged.
                        if (parsedpackagelen >= 0)
                        {
                            m_bufferoffset = parsedpackagelen;
                            int remain = m_bufferlen - m_bufferoffset;
                            // If the remaining unconsumed bytes fill the whole buffer, no further
                            // data can be received, so the connection is dropped.
                            if (remain == s_recvbufSize)
                            {
                                do_disonnect("recvBuffer is full");
                            }
                            else if (m_bufferlen > s_maxMsgSize)
                            {
                                // Compaction runs only after more than s_maxMsgSize bytes have
                                // been taken in. For example, with length 300KB and offset 290KB,
                                // the 10KB tail moves to the front, and length becomes 10KB and
                                // offset 0.
                                if (remain > 0)
                                {
                                    Buffer.BlockCopy(m_buffer, m_bufferoffset, m_buffer, 0, remain);
                                    m_bufferlen = remain;
                                    m_bufferoffset = 0;
                                }
                                else
                                {
                                    m_bufferlen = 0;
                                    m_bufferoffset = 0;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // 检测是否已连线
                // SelectMode.SelectWrite 和 SelectMode.SelectError是连线状态描述方面相反的概念, 理解为: 可以写入时认为已经连线; 如果出错则连线失败
                // SelectMode.SelectRead 是网络服务器的概念, 服务器Listen后等监听到客户端连接时为真
                if (m_socket.Poll(0, SelectMode.SelectError))
                {
                    // An error condition on a socket that is still connecting means the connection
                    // attempt was refused or failed.
                    do_disonnect("connect failed");
                }
                else if (m_socket.Poll(0, SelectMode.SelectWrite))
                {
                    // Writability of a socket that is still connecting signals that the TCP
                    // handshake has finished.
                    do_connected();
                }
                else
                {
                    // timeout check
                    TimeSpan ts = System.DateTime.Now - m_time;
                    // m_time was set when connect started, so this measures how long the
                    // connection has been pending.
                    if (ts.TotalMilliseconds > s_connectTimeout)
                    {
                        do_disonnect("connect timeout");
                    }
                }
            }

            // 发送心跳
            if (m_connected)
            {
                System.DateTime now = System.DateTime.Now;

                TimeSpan ts = now - this.m_time;
                // A heartbeat fires only after s_hbTimeout ms with no successful send, so regular
                // traffic postpones it.
                if (ts.TotalMilliseconds > s_hbTimeout)
                {
                    heartbeat();
                    // Resets the timer even if the subclass heartbeat sends nothing, which limits
                    // heartbeats to one per interval.
                    this.m_time = now;
                }

            }
        }

        /// <summary>
        /// Returns false without sending while the client is not yet connected or has been
        /// disconnected.
        /// </summary>
        public virtual bool send(byte[] buffer, int size = -1)
        {
            if (!m_connected)
            {
                return false;
            }
            // The default of -1 means the whole array is sent, and any other value sends that many
            // bytes from index 0.
            if (size == -1)
            {
                size = buffer.Length;
            }

            int ret = -1;
            try
            {
                ret = m_socket.Send(buffer, size, SocketFlags.None);
            }
            catch (SocketException e)
            {
                int nativeErrorCode = (int)e.SocketErrorCode;
                // A non-blocking send that would block means the kernel buffer is full; this is
                // treated as fatal rather than retried.
                if (nativeErrorCode.Equals(WSAEWOULDBLOCK))
                {
                    // 内核发送缓冲区无空余空间
                    do_disonnect("socket send buffer is full");
                    return false;
                }
                else
                {

                    do_disonnect(e.Message);
                    return false;
                }
            }
            catch (Exception e)
            {
                // 有异常则断线
                do_disonnect(e.Message);
                return false;
            }

            // A partial send is also treated as fatal, because no unsent remainder is kept to
            // retry later.
            if (ret < size)
            {
                // 内核发送缓冲区无足够空余空间(这种情况基本不会发生 一定会发全)
                do_disonnect("socket send buffer have not enough space");
                return false;
            }

            // A successful send counts as activity and pushes back the next heartbeat.
            this.m_time = System.DateTime.Now;

            return true;
        }

        // 尝试连接服务器
        public virtual bool connect()
        {
            // A non-null socket means a connection is already pending or open, so a second call
            // does nothing and reports success.
            if (m_socket != null)
            {
                return true;
            }

            // do_disonnect does nothing here because no socket exists yet, so a resolve failure
            // raises no disconnectEvent and only returns false.
            if (!resolvehost())
            {
                do_disonnect("resolve host meet error");
                return false;
            }

            // The address family follows the resolved address, so both IPv4 and IPv6 endpoints
            // work.
            m_socket = new Socket(m_serverinfo.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            // 设置发送缓冲区
            m_socket.SendBufferSize = s_sendbufSize;

            // 设置接收缓冲区
            m_socket.ReceiveBufferSize = s_recvbufSize;
            
            // 设置非阻塞模式
            m_socket.Blocking = false;

            // 异步连接到Server
            try
            {
                m_socket.Connect(m_serverinfo);
            }
            catch (SocketException e)
            {
                // On a non-blocking socket, Connect normally throws one of these codes; the
                // attempt continues and tick finishes or times it out.
                if (((int)e.SocketErrorCode).Equals(WSAEWOULDBLOCK) ||
                    ((int)e.SocketErrorCode).Equals(WSAEINPROGRESS))
                {
                    // 连接进行中 之后检查Select状态
                    m_time = System.DateTime.Now;
                    return true;
                }

                do_disonnect(e.Message);
                return false;
            }
            catch (Exception e)
            {
                do_disonnect(e.Message);
                return false;
            }

            // 连接服务器成功
            do_connected();

            // Reached only if the non-blocking Connect completed at once; connectEvent has already
            // fired by this point.
            return true;
        }

        // 断开 外部调用的断开
        public void disconnect()
        {
            // A manual disconnect closes the socket but suppresses disconnectEvent.
            do_disonnect("user disconnect manual", false);
        }

        ///----------------------------------pure function----------------------------------
        // 发送心跳
        protected virtual void heartbeat()
        {
        }

        // 处理收到的数据
        protected virtual int handle(byte[] buf, int offset, int count)
        {
            // Subclasses return the new absolute read offset into buf after parsing complete
            // messages; a return of 0 here keeps every byte unconsumed.
            return 0;
        }

        public virtual bool sendmsg(object msg)
        {
            return true;
        }

        /// <summary>
        /// Public so that a subclass's handle can pass each parsed message to listeners of
        /// msgEvent.
        /// </summary>
        public void triggerMsg(object msg)
        {
            if (msgEvent != null)
            {
                msgEvent(this, msg);
            }
        }


       ///----------------------------------private function----------------------------------
        // 解析域名
        private bool resolvehost()
        {
            // The endpoint is resolved once and reused by every later connect.
            if (m_serverinfo != null)
            {
                return true;
            }

            try
            {
                IPAddress[] ipaddrs = Dns.GetHostAddresses(m_host);
                // Only the first address DNS returns is used; an empty result throws and is
                // reported as a resolve failure.
                m_serverinfo = new IPEndPoint(ipaddrs[0], m_port);
                return true;
            }
            catch (Exception)
            {
                return false;
            }


        }

        protected virtual void do_disonnect(string err, bool triggerevent = true)
        {
            // Both the reset and the event depend on a socket existing before the call, so
            // repeated calls fire disconnectEvent at most once.
            bool activeclose = (m_socket != null);

            if (m_socket != null)
            {
                m_socket.Close();
                m_socket = null;
            }

            if (activeclose)
            {
                m_connected = false;
                m_bufferlen = 0;
                m_bufferoffset = 0;

                if (triggerevent
                    && disconnectEvent != null)
                {
                    disconnectEvent(this, err);
                }
            }
        }

        /// <summary>
        /// Starts the heartbeat interval from the moment the connection is made, before listeners
        /// run.
        /// </summary>
        private void do_connected()
        {
            m_connected = true;

            this.m_time = System.DateTime.Now;

            if (connectEvent != null)
            {
                connectEvent(this);
            }
        }
    }
}
