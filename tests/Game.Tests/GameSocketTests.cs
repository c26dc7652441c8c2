/*
 * Tests the socket client end to end, plus ByteBuffer and Converter byte order. Each
 * GameSocketTests case starts a GameServer on a free port, points the socket settings at it and
 * installs a Lua Network.OnSocket that records every protocol id and buffer in arrival order.
 * NetWait then steps frames until the expected number of events has reached Lua. Dispose closes
 * the client, stops the server and puts the key, address, port and Lua table back. ByteOrderTests
 * check the exact byte layout ByteBuffer writes and reads back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using StubServers;
using Xunit;

/// <summary>Runs frames, giving the socket and HTTP threads time, until done or 10 s have passed.</summary>
static class NetWait
{
    /// <summary>
    /// Returns false on timeout instead of throwing, so the caller's Assert.True reports it; the
    /// sleep gives the background threads time, and each frame runs queued events on the main
    /// thread.
    /// </summary>
    public static bool Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.ElapsedMilliseconds > 10000) return false;
            Thread.Sleep(5);
            GameFixture.Frames(1);
        }
        return true;
    }
}

[Collection("Game")]
public class GameSocketTests : IDisposable
{
    readonly LuaState lua = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;
    readonly NetworkManager net = AppFacade.Instance.GetManager<NetworkManager>(ManagerName.Network);
    readonly GameServer server = new GameServer();
    readonly string address = AppConst.SocketAddress;
    readonly int port = AppConst.SocketPort;

    public GameSocketTests(GameFixture game)
    {
        // ids and bufs are parallel: the buffer for the nth id is stored at index n, counting from
        // 1 as Lua does.
        lua.DoString("Network = { ids = {}, bufs = {} } function Network.OnSocket(id, buf) table.insert(Network.ids, id) Network.bufs[#Network.ids] = buf end");
        // Port 0 lets the system pick a free port, which is then read back from server.Port.
        server.Start(0);
        AppConst.SocketAddress = "127.0.0.1";
        AppConst.SocketPort = server.Port;
    }

    public void Dispose()
    {
        // The client closes before the server stops; the pause and two frames let the socket
        // thread wind down and pending events run before the settings and the Lua table are reset.
        net.Close();
        server.Stop();
        Thread.Sleep(50);
        GameFixture.Frames(2);
        net.SetAESKey(new byte[16]);
        AppConst.SocketAddress = address;
        AppConst.SocketPort = port;
        lua.DoString("Network = nil");
    }

    // The protocol ids and ByteBuffers that Lua's Network.OnSocket got, from 1.
    List<int> Ids() => lua.GetTable("Network.ids").ToArray().Select(Convert.ToInt32).ToList();
    ByteBuffer Buf(int i) => (ByteBuffer)lua.GetTable("Network.bufs")[i];

    /// <summary>
    /// Writes the id as a short, then the body through WriteBuffer.
    /// </summary>
    static ByteBuffer Message(ushort id, byte[] body)
    {
        ByteBuffer b = new ByteBuffer();
        b.WriteShort(id);
        b.WriteBuffer(new LuaByteBuffer(body));
        return b;
    }

    [Fact]
    public void LuaConnectsSendsTwoMessagesReadsTheAnswersAndSeesTheServerClose()
    {
        // Wraps OnSocket so it still records every event and also reads the body of 1001 and the
        // string of 1002; SendConnect reports Protocal.Connect.
        lua.DoString(@"
            net = RalraTo.LuaHelper.GetNetManager()
            local on = Network.OnSocket
            function Network.OnSocket(id, buf)
                on(id, buf)
                if id == 1001 then Network.body = buf:ReadBuffer() elseif id == 1002 then Network.text = buf:ReadString() end
            end
            net:SendConnect()");
        Assert.True(NetWait.Until(() => Ids().Count == 1));
        Assert.Equal(Protocal.Connect, Ids()[0]);

        // 300 bytes cover every byte value from 0 to 255 and then repeat, so any change to binary
        // data shows; the second message carries a non-ASCII string.
        lua.DoString(@"
            local t = {} for i = 0, 299 do t[#t + 1] = string.char(i % 256) end
            sent = table.concat(t)
            local m = RalraTo.ByteBuffer.New()
            m:WriteShort(1001) m:WriteBuffer(sent)
            local second = RalraTo.ByteBuffer.New()
            second:WriteShort(1002) second:WriteString('你好 socket')
            ok = net:SendMessage(m) and net:SendMessage(second)");
        // Both sends returned true, and the `and` would have skipped the second send had the first
        // failed.
        Assert.Equal(true, lua["ok"]);
        Assert.True(NetWait.Until(() => Ids().Count == 3));
        // The server answers each message with the same id and body, after the connect event.
        Assert.Equal(new[] { Protocal.Connect, 1001, 1002 }, Ids());
        lua.DoString("same = Network.body == sent");
        Assert.Equal(true, lua["same"]);
        Assert.Equal("你好 socket", lua["Network.text"]);

        server.CloseAll();
        // When the server closes the connection, a Disconnect event arrives as the fourth id.
        Assert.True(NetWait.Until(() => Ids().Count == 4));
        Assert.Equal(Protocal.Disconnect, Ids()[3]);
        // Wrong argument types surface as Lua errors.
        Assert.Throws<LuaException>(() => lua.DoString("net:SendMessage('not a ByteBuffer')"));
        Assert.Throws<LuaException>(() => lua.DoString("RalraTo.ByteBuffer.New():WriteShort({})"));
        lua.DoString("net, sent, ok, same = nil");
    }

    [Fact]
    public void TheBodyIsEncryptedWithTheSetKeyDecryptsWholeAndAnIdOnlyMessageGoesPlain()
    {
        // A 32-byte key, given to SetAESKey from Lua as a string of those byte values.
        byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
        server.Key = key;
        lua.DoString("RalraTo.LuaHelper.GetNetManager():SetAESKey(string.char(" + string.Join(",", key) + "))");
        net.SendConnectPlayerServer();
        Assert.True(NetWait.Until(() => Ids().Count == 1));
        Assert.Equal(Protocal.ConnectPlayerServer, Ids()[0]);

        // "sixteen byte msg" is exactly one 16-byte AES block, so PKCS7 padding adds a whole
        // second block.
        byte[] block = Encoding.ASCII.GetBytes("sixteen byte msg");
        net.SendMessage(Message(7, block));
        // A message with an empty body carries only its id and comes back with an empty body.
        net.SendMessage(Message(8, new byte[0]));
        Assert.True(NetWait.Until(() => Ids().Count == 3));
        Assert.Equal(block, Buf(2).ReadBuffer().buffer);
        Assert.Equal(8, Ids()[2]);
        Assert.Empty(Buf(3).ReadBuffer().buffer);

        // A body so encrypted decrypts whole, once and again,
        SocketClient socket = new SocketClient();
        socket.SetAESKey(key);
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] longer = Encoding.ASCII.GetBytes("a body longer than one block");
            // The longer text is 28 bytes, which pads to two blocks.
            Assert.Equal(longer, socket.AesDecrypt(aes.EncryptEcb(longer, PaddingMode.PKCS7)));
            Assert.Equal(block, socket.AesDecrypt(aes.EncryptEcb(block, PaddingMode.PKCS7)));
            // and with a key set after that, by the new key.
            aes.Key = new byte[16];
            // A 16-byte key replaces the 32-byte one.
            socket.SetAESKey(aes.Key);
            Assert.Equal(block, socket.AesDecrypt(aes.EncryptEcb(block, PaddingMode.PKCS7)));
        }

        // A body the server cannot decrypt makes it close the connection.
        net.SetAESKey(new byte[16]);
        net.SendMessage(Message(9, block));
        Assert.True(NetWait.Until(() => Ids().Count == 4));
        Assert.Equal(Protocal.Disconnect, Ids()[3]);
    }

    [Fact]
    public void FramesSplitOrJoinedAcrossReadsArriveWhole()
    {
        // A raw listener lets the test choose exactly how the bytes are split across writes.
        TcpListener raw = new TcpListener(IPAddress.Loopback, 0);
        raw.Start();
        AppConst.SocketPort = ((IPEndPoint)raw.LocalEndpoint).Port;
        net.SendConnect();
        byte[] big = Enumerable.Range(0, 20000).Select(i => (byte)(i * 7)).ToArray();
        // A frame is a 4-byte length counting the 2 id bytes plus the body, then the id and the
        // body, in BitConverter's host order; frame 21 is 4 + 2 + 3 = 9 bytes.
        Func<ushort, byte[], IEnumerable<byte>> frame = (id, b) => BitConverter.GetBytes(2 + b.Length).Concat(BitConverter.GetBytes(id)).Concat(b);
        byte[] all = frame(21, new byte[] { 1, 2, 3 }).Concat(frame(22, big)).Concat(frame(23, new byte[0])).ToArray();
        using (TcpClient peer = raw.AcceptTcpClient())
        {
            // Only one connection is needed, so the listener stops once it is accepted.
            raw.Stop();
            Assert.True(NetWait.Until(() => Ids().Count == 1));
            NetworkStream ns = peer.GetStream();
            // 11 bytes hold the whole first frame plus 2 bytes of the second frame's length, so
            // two frames are joined in one read and the second one starts split.
            ns.Write(all, 0, 11);
            Thread.Sleep(50);
            ns.Write(all, 11, all.Length - 11 - 3);
            Thread.Sleep(50);
            // The last frame is 6 bytes, so the final 3 bytes finish a frame whose start arrived
            // in the previous write.
            ns.Write(all, all.Length - 3, 3);
            Assert.True(NetWait.Until(() => Ids().Count == 4));
        }
        Assert.Equal(new[] { Protocal.Connect, 21, 22, 23 }, Ids());
        Assert.Equal(new byte[] { 1, 2, 3 }, Buf(2).ReadBuffer().buffer);
        Assert.Equal(big, Buf(3).ReadBuffer().buffer);
        Assert.Empty(Buf(4).ReadBuffer().buffer);
        // Disposing the peer closes the connection, which brings a Disconnect as the fifth event.
        Assert.True(NetWait.Until(() => Ids().Count == 5));
        Assert.Equal(Protocal.Disconnect, Ids()[4]);
    }

    [Fact]
    public void AMissingAddressIsLoggedAndARefusedConnectComesAsAnException()
    {
        List<string> logs = new List<string>();
        // Captures log text so the error about the empty address can be checked.
        Action<string, string, UnityEngine.LogType> log = (text, stack, type) => logs.Add(text);
        UnityEngine.Debug.LogWritten += log;
        AppConst.SocketAddress = string.Empty;
        net.SendConnect();
        UnityEngine.Debug.LogWritten -= log;
        Assert.Contains(logs, w => w.Contains("'host'"));
        GameFixture.Frames(3);
        Assert.Empty(Ids());
        // No event arrives and sending fails, since no connection was made.
        Assert.False(net.SendMessage(Message(1, new byte[] { 1 })));

        AppConst.SocketAddress = "127.0.0.1";
        server.Stop();
        // With the server stopped the connect is refused, and that comes to Lua as
        // Protocal.Exception.
        net.SendConnect();
        Assert.True(NetWait.Until(() => Ids().Count == 1));
        Assert.Equal(Protocal.Exception, Ids()[0]);
    }
}

[Collection("Game")]
public class ByteOrderTests
{
    [Fact]
    public void ByteBufferWritesLittleEndianIntsBigEndianFloatsAndPrefixedStringsAndReadsThemBack()
    {
        ByteBuffer w = new ByteBuffer();
        w.WriteByte(0xAB);
        w.WriteShort(0x1234);
        w.WriteInt(0x01020304);
        w.WriteLong(0x0102030405060708L);
        w.WriteFloat(1.5f);
        w.WriteDouble(-2.25);
        w.WriteString("añ");
        w.WriteBytes(new byte[] { 9, 8 });
        w.WriteBuffer(new LuaByteBuffer(new byte[] { 7 }));
        byte[] bytes = w.ToBytes();
        // Integers are little-endian (0x1234 as 34 12) and floats are big-endian (1.5 as 3F C0 00
        // 00). The string has a 2-byte length of 3, the UTF-8 byte count of "añ", then its bytes.
        // WriteBytes and WriteBuffer add their bytes with no prefix.
        Assert.Equal(new byte[] { 0xAB, 0x34, 0x12, 4, 3, 2, 1, 8, 7, 6, 5, 4, 3, 2, 1, 0x3F, 0xC0, 0, 0,
            0xC0, 0x02, 0, 0, 0, 0, 0, 0, 3, 0, (byte)'a', 0xC3, 0xB1, 9, 8, 7 }, bytes);

        ByteBuffer r = new ByteBuffer(bytes);
        Assert.Equal(0xAB, r.ReadByte());
        Assert.Equal(0x1234, r.ReadShort());
        Assert.Equal(0x01020304, r.ReadInt());
        Assert.Equal(0x0102030405060708L, r.ReadLong());
        Assert.Equal(1.5f, r.ReadFloat());
        Assert.Equal(-2.25, r.ReadDouble());
        Assert.Equal("añ", r.ReadString());
        // A received message knows its body length: ReadInt gives it, ReadBuffer reads that many bytes.
        r.iServerDataLength = 3;
        Assert.Equal(3, r.ReadInt());
        Assert.Equal(new byte[] { 9, 8, 7 }, r.ReadBuffer().buffer);
        // A length of zero gives an empty body.
        r.iServerDataLength = 0;
        Assert.Equal(0, r.ReadInt());
        Assert.Empty(r.ReadBuffer().buffer);

        // Protocol testing keeps the first body and gives it again.
        AppConst.CanTestProtocol = true;
        ByteBuffer t = new ByteBuffer(new byte[] { 1, 2 }) { iServerDataLength = 2 };
        Assert.Equal(new byte[] { 1, 2 }, t.ReadBuffer().buffer);
        Assert.Equal(new byte[] { 1, 2 }, t.ReadBuffer().buffer);
        AppConst.CanTestProtocol = false;
    }

    [Fact]
    public void ConverterSwapsEveryTypeToBigEndianAndKeepsLittleEndian()
    {
        // GetBigEndian reverses the byte order of every type, and GetLittleEndian returns the
        // value unchanged.
        Assert.Equal(0x04030201, Converter.GetBigEndian(0x01020304));
        Assert.Equal((ushort)0x3412, Converter.GetBigEndian((ushort)0x1234));
        Assert.Equal(0x04030201u, Converter.GetBigEndian(0x01020304u));
        Assert.Equal(0x0807060504030201L, Converter.GetBigEndian(0x0102030405060708L));
        Assert.Equal(BitConverter.GetBytes(-2.25).Reverse(), BitConverter.GetBytes(Converter.GetBigEndian(-2.25)));
        Assert.Equal(BitConverter.GetBytes(1.5f).Reverse(), BitConverter.GetBytes(Converter.GetBigEndian(1.5f)));
        Assert.Equal(-2.25, Converter.GetLittleEndian(-2.25));
    }
}
