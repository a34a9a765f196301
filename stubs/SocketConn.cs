// Stand-in for the host framework's connection library (Aurora.Api.Devices): connection configs
// and SocketConn, a plain TCP client that the sensor driver derives from.
using System;
using System.Net.Sockets;
using System.Text;
using Aurora.Api;

namespace Aurora.Api.Devices
{
    public enum SocketProtocol
    {
        TCP
    }

    public class SocketConnConfig : IConnConfig
    {
        public SocketProtocol Protocol { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
    }

    public class SerialConnConfig : IConnConfig { }

    public class SocketConn
    {
        private const int ReplyTimeoutMs = 3000;
        private TcpClient _client;
        private NetworkStream _stream;

        public SocketConn(string deviceId, bool isSimul)
        {
        }

        /// <summary>Connects to the configured address and port: 0 on success, -1 on failure.</summary>
        public int Connect(SocketConnConfig config)
        {
            Close();
            try
            {
                _client = new TcpClient();
                _client.Connect(config.IpAddress, config.Port);
                _stream = _client.GetStream();
                return 0;
            }
            catch (Exception)
            {
                Close();
                return -1;
            }
        }

        public void Close()
        {
            _client?.Close();
            _client = null;
            _stream = null;
        }

        public bool IsConnected() => _client != null && _client.Connected;

        /// <summary>Sends the text and reads one reply: 0 on success, -1 when not connected or on failure.</summary>
        public int SendAndRecieve(string text, out byte[] reply)
        {
            reply = new byte[0];
            if (!IsConnected()) return -1;
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                _stream.Write(data, 0, data.Length);
                return Recieve(ref reply, ReplyTimeoutMs);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>Reads what arrives within waitMs: 0 when something was read, -1 otherwise.</summary>
        public int Recieve(ref byte[] reply, int waitMs)
        {
            if (!IsConnected()) return -1;
            try
            {
                _client.ReceiveTimeout = waitMs;
                byte[] buffer = new byte[8192];
                int count = _stream.Read(buffer, 0, buffer.Length);
                if (count <= 0) return -1;
                reply = new byte[count];
                Array.Copy(buffer, reply, count);
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
