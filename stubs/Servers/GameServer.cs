// Stand-in for the game's socket server: speaks SocketClient's framing on 127.0.0.1 and echoes
// each message body back under the same protocol id.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;

namespace StubServers
{
    /// <summary>
    /// Client to server (SocketClient.PackCmdNew): int32 LE length of what follows, ushort LE
    /// protocol id, ushort LE original body length, then the body encrypted with AES-128/192/256
    /// ECB, PKCS7 padding (no body: length 4, id, 0). Server to client (OnReceiveNew): int32 LE
    /// length of what follows, ushort LE protocol id, then the plain body.
    /// </summary>
    public class GameServer
    {
        /// <summary>A message with this protocol id makes the server close that connection.</summary>
        public const ushort CloseProtocol = 0xFFFF;

        /// <summary>The AES key the client set with SetAESKey; by default its 16 zero bytes.</summary>
        public byte[] Key = new byte[16];
        public int Port { get; private set; }

        TcpListener listener;
        readonly List<TcpClient> clients = new List<TcpClient>();

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener?.Stop();
            CloseAll();
        }

        /// <summary>Closes every open client connection; the listener goes on accepting.</summary>
        public void CloseAll()
        {
            lock (clients)
            {
                foreach (TcpClient c in clients)
                {
                    c.Close();
                }
                clients.Clear();
            }
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient c = listener.AcceptTcpClient();
                    c.NoDelay = true;
                    lock (clients)
                    {
                        clients.Add(c);
                    }
                    new Thread(() => Serve(c)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Stop() closed the listener.
            }
        }

        void Serve(TcpClient c)
        {
            try
            {
                NetworkStream stream = c.GetStream();
                byte[] head = new byte[4];
                while (true)
                {
                    stream.ReadExactly(head);
                    byte[] frame = new byte[BinaryPrimitives.ReadInt32LittleEndian(head)];
                    stream.ReadExactly(frame);
                    ushort protocol = BinaryPrimitives.ReadUInt16LittleEndian(frame);
                    if (protocol == CloseProtocol)
                    {
                        break;
                    }
                    byte[] body = Decrypt(frame);
                    byte[] reply = new byte[6 + body.Length];
                    BinaryPrimitives.WriteInt32LittleEndian(reply, 2 + body.Length);
                    BinaryPrimitives.WriteUInt16LittleEndian(reply.AsSpan(4), protocol);
                    body.CopyTo(reply, 6);
                    stream.Write(reply);
                }
            }
            catch (Exception e)
            {
                // The client left, CloseAll() ran, or a message did not decrypt with Key.
                if (!(e is IOException || e is ObjectDisposedException))
                {
                    Console.WriteLine("game: closing a connection: " + e.Message);
                }
            }
            lock (clients)
            {
                clients.Remove(c);
            }
            c.Close();
        }

        /// <summary>Frame after the length: id, original length, cipher text.</summary>
        byte[] Decrypt(byte[] frame)
        {
            if (frame.Length <= 4)
            {
                return new byte[0];
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] body = aes.DecryptEcb(frame.AsSpan(4), PaddingMode.PKCS7);
                ushort length = BinaryPrimitives.ReadUInt16LittleEndian(frame.AsSpan(2));
                if (length != (ushort)body.Length)
                {
                    throw new CryptographicException("body length " + body.Length + " is not the sent " + length);
                }
                return body;
            }
        }
    }
}
