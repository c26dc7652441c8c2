/*
 * Runs one TCP connection to the AppConst address and port. It frames and encrypts outgoing
 * messages and splits incoming bytes into frames, which it queues for NetworkManager by protocol
 * id. OnRegister must run first, since it creates the memStream and reader that the receive path
 * appends to and parses. After a connect completes, the callback stores the stream, starts a read
 * loop through OnRead and OnReceiveNew, and queues a connect event. Sends go from SendMessage
 * through WriteMessage and PackCmdNew to BeginWrite. Connect and read failures end in
 * OnDisconnected, which closes the client and queues Exception or Disconnect.
 */
using UnityEngine;
using System.Net.Sockets;
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using RalraTo;
using RalraTo.Manager;
using BinaryReader = System.IO.BinaryReader;
using BinaryWriter = System.IO.BinaryWriter;
using SeekOrigin = System.IO.SeekOrigin;

/// <summary>
/// 游戏网络Socket
/// </summary>
public class SocketClient
{
    public SocketClient()
    {
    }

    /// <summary>
    /// One receive buffer serves every BeginRead; OnRead clears it once OnReceiveNew has copied the
    /// chunk into memStream.
    /// </summary>
    private byte[] byteBuffer = new byte[MAX_READ];
    /// <summary>
    /// Static, so every instance shares it; Close resets it only when the client is not connected.
    /// </summary>
    public static bool loggedIn = false;
    private TcpClient client;
    private NetworkStream outStream;
    /// <summary>
    /// Holds received bytes that do not yet make up a whole frame, from one read to the next.
    /// </summary>
    private MemoryStream memStream;
    private BinaryReader reader;

    const int MAX_READ = 8192;
    const int LEN_OF_16BIT = 2; //2字节长
    const int LEN_OF_32BIT = 4; //4字节长

    /// <summary>
    /// 用来缓存异步回调接收函数
    /// </summary>
    private AsyncCallback asyncCallbackOnReadCache;

    /// <summary>
    /// AES解密缓存
    /// </summary>
    private static byte[] m_AesDecrpyBuff = new byte[32768];

    /// <summary>
    /// 解密器
    /// </summary>
    /// 
    private ICryptoTransform m_decryptTrans = null;
    /// <summary>
    /// 加密器
    /// </summary>
    private ICryptoTransform m_encryptTrans = null;

    /// <summary>
    /// 加解密key
    /// </summary>
    private byte[] m_aesKeys = new byte[] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};


    /// <summary>
    /// 管理器初始化
    /// </summary>
    public void OnRegister()
    {
        // Must run before the first read completes, because OnReceiveNew writes to memStream and
        // parses through reader.
        memStream = new MemoryStream();
        reader = new BinaryReader(memStream);
    }

    /// <summary>
    /// 当销毁时
    /// </summary>
    public void OnRemove()
    {
        // If OnRegister never ran, the reader and memStream calls throw NullReferenceException.
        this.Close(); 
        reader.Close();
        memStream.Close();
    }

    /// <summary>
    /// 连接服务器
    /// </summary>
    private void ConnectServer(string host, int port)
    {
        Util.Log("ConnectServer  host: " + host + "  port:" + port);
        client = null;
        client = new TcpClient();
        client.SendTimeout = 10000;
        client.ReceiveTimeout = 10000;
        // NoDelay turns off Nagle batching so small messages go out at once; the 10-second
        // timeouts apply to blocking sends and receives, not to BeginConnect.
        client.NoDelay = true;

        try
        {
            // Only errors raised while starting the connect land here; a refused or timed-out
            // connect shows up in EndConnect inside the callback.
            client.BeginConnect(host, port, new AsyncCallback(OnConnect), null);
        }
        catch (Exception ex)
        {
            Close();
            Util.LogWarning(ex.Message);
        }
    }

    /// <summary>
    /// 连接服务器
    /// </summary>
    private void ConnectServerPlayerServer(string host, int port)
    {
        Util.Log("ConnectServerPlayerServer  host: " + host + "  port:" + port);
        client = null;
        client = new TcpClient();
        client.SendTimeout = 10000;
        client.ReceiveTimeout = 10000;
        client.NoDelay = true;

        try
        {
            // Same steps as ConnectServer, but completion runs OnConnectPlayerServer, which queues
            // ConnectPlayerServer instead of Connect.
            client.BeginConnect(host, port, new AsyncCallback(OnConnectPlayerServer), null);
        }
        catch (Exception ex)
        {
            Util.LogWarning("ConnectServerPlayerServer Close By Error:" + ex.Message);
            Close();
        }
    }

    //连接上服务器
    void OnConnect(IAsyncResult asr)
    {
        if (!EndConnect(asr)) return;
        // outStream must be set before the Connect event lets callers send, because WriteMessage
        // writes through it.
        outStream = client.GetStream();
        client.GetStream().BeginRead(byteBuffer, 0, MAX_READ, new AsyncCallback(OnRead), null);
        NetworkManager.AddEvent(Protocal.Connect, new ByteBuffer());
    }

    //连接上服务器
    void OnConnectPlayerServer(IAsyncResult asr)
    {
        Util.Log("OnConnectPlayerServer");
        if (!EndConnect(asr)) return;
        outStream = client.GetStream();
        client.GetStream().BeginRead(byteBuffer, 0, MAX_READ, new AsyncCallback(OnRead), null);
        NetworkManager.AddEvent(Protocal.ConnectPlayerServer, new ByteBuffer());
    }

    //A failed connect is reported to Lua as Protocal.Exception
    bool EndConnect(IAsyncResult asr)
    {
        try
        {
            // EndConnect throws for refused, unreachable or timed-out connects; OnDisconnected
            // then closes the client before queuing the event.
            client.EndConnect(asr);
            return true;
        }
        catch (Exception ex)
        {
            OnDisconnected(DisType.Exception, ex.Message);
            return false;
        }
    }

    /// <summary>
    /// 写数据
    /// </summary>
    bool WriteMessage(byte[] message)
    {
        // Returns true once the write has started, not once it is delivered; errors in the write
        // itself are only logged by OnWrite.
        if (client != null && client.Connected)
        {
            byte[] buff = PackCmdNew(message);
            outStream.BeginWrite(buff, 0, buff.Length, new AsyncCallback(OnWrite), null);
        }
        else
        {
            Util.LogWarning("client.connected----->>false");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 打包指令
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private byte[] PackCmd(byte[] message)
    {
        byte[] newBuff = null;
        byte[] lenBytes = null;

        // Puts the low two bytes of message.Length - 2, in host byte order, in front of the
        // message: a 10-byte message gives a 12-byte buffer that starts with 8.
        newBuff = new byte[message.Length + LEN_OF_16BIT];
        lenBytes = System.BitConverter.GetBytes(message.Length - LEN_OF_16BIT);
        Array.Copy(lenBytes, 0, newBuff, 0, LEN_OF_16BIT);
        Array.Copy(message, 0, newBuff, 2, message.Length);
        return newBuff;
    }
    
    /// <summary>
    /// 封装成新数据包
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    private byte[] PackCmdNew(byte[] message)
    {
        //增加消息头结构
        if (message.Length > LEN_OF_16BIT)
        {
            // A new encryptor is built from m_aesKeys on every call, so SetAESKey takes effect on
            // the next send.
            CreateEncryptTrans();

            ICryptoTransform ict = m_encryptTrans;
            // Everything after the 2-byte id is encrypted; PKCS7 pads to the next multiple of 16,
            // so 8 bytes become 16 and 16 bytes become 32.
            byte[] res = ict.TransformFinalBlock(message, LEN_OF_16BIT, message.Length- LEN_OF_16BIT);

            //总长度 = 4(总长度) + 2 （协议id） + 2（原始包长）+ n（加密后的数据）
            byte[] newBuff = new byte[res.Length + LEN_OF_32BIT + LEN_OF_32BIT];

            byte[] lenBytes = System.BitConverter.GetBytes(message.Length - LEN_OF_16BIT);
            // For a 10-byte message the payload is 8 bytes, the ciphertext 16 and the buffer 24.
            // The total-length field is 20, counting the id, the original-length field and the
            // ciphertext but not itself. The original-length field is 8, and only its low two
            // bytes are sent, in host order.
            byte[] allLenBytes = System.BitConverter.GetBytes(res.Length + 4);

            Array.Copy(allLenBytes, 0, newBuff, 0, LEN_OF_32BIT);
            Array.Copy(message, 0, newBuff, 4, LEN_OF_16BIT);
            Array.Copy(lenBytes, 0, newBuff, 6, LEN_OF_16BIT);
            Array.Copy(res, 0, newBuff, LEN_OF_32BIT*2, res.Length);

            return newBuff;
        }

        // A message of at most 2 bytes goes out unencrypted: 2 bytes give a length field of 4, the
        // id and a zero length, 8 bytes in all. A shorter message makes Array.Copy throw.
        byte[] newBuff2 = new byte[message.Length+LEN_OF_32BIT + LEN_OF_16BIT];
        byte[] zeroBytes = System.BitConverter.GetBytes(0);
        byte[] allLenBytes2 = System.BitConverter.GetBytes(message.Length+ LEN_OF_16BIT);
        Array.Copy(allLenBytes2, 0, newBuff2, 0, LEN_OF_32BIT);
        Array.Copy(message, 0, newBuff2, 4, LEN_OF_16BIT);
        Array.Copy(zeroBytes, 0, newBuff2, 6, LEN_OF_16BIT);
        return newBuff2;
    }
    //接收到消息
    void OnRead(IAsyncResult asr)
    {
        int bytesRead = 0;

        try
        {
            // Locking on the stream brackets EndRead and, further down, the next BeginRead;
            // OnReceiveNew runs outside the lock.
            lock (client.GetStream())
            {         
                bytesRead = client.GetStream().EndRead(asr);
            }

            // Zero bytes read means the remote side closed, which is reported as a normal
            // Disconnect.
            if (bytesRead < 1)
            {
                //包尺寸有问题，断线处理
                OnDisconnected(DisType.Disconnect, "  包尺寸有问题，一般是因为连接断开的信息，无法解析的，断线处理 bytesRead < 1  by dev");
                return;
            }
            
            OnReceiveNew(byteBuffer, bytesRead);
            
            
            lock (client.GetStream())
            {
                //清空数组
                Array.Clear(byteBuffer, 0, byteBuffer.Length);
                // The delegate is built once and reused for every later read.
                if (asyncCallbackOnReadCache == null) asyncCallbackOnReadCache = new AsyncCallback(OnRead);
                client.GetStream().BeginRead(byteBuffer, 0, MAX_READ, asyncCallbackOnReadCache, null);
            }
            
           
            
        }
        catch (Exception ex)
        {
            Util.LogError(ex.StackTrace);
            // Any failure here, including one thrown while parsing frames or queuing events, ends
            // the connection as Exception.
            OnDisconnected(DisType.Exception, ex.Message);
        }
    }

    /// <summary>
    /// 丢失链接
    /// </summary>
    void OnDisconnected(DisType dis, string msg)
    {
        Close();   //关掉客户端链接
        int protocal = dis == DisType.Exception ? Protocal.Exception : Protocal.Disconnect;
        ByteBuffer buffer = new ByteBuffer();
        // The cast keeps the low 16 bits, so 100002 is written as 34466, while AddEvent receives
        // the full id.
        buffer.WriteShort((ushort)protocal);
        NetworkManager.AddEvent(protocal, buffer);
        Util.LogError("Connection was closed by the server:>" + msg + " Distype:>" + dis);
    }

    private  void PrintBytes()
    {
        string returnStr = string.Empty;
        // Dumps all 8192 bytes as two hex digits each, 16384 characters, zeros included.
        for (int i = 0; i < byteBuffer.Length; i++)
        {
            returnStr += byteBuffer[i].ToString("X2");
        }
        Util.LogWarning(returnStr);
    }

    void OnWrite(IAsyncResult r)
    {
        try
        {
            // Errors are only logged; the connection stays open and no event is queued.
            outStream.EndWrite(r);
        }
        catch (Exception ex)
        {
            Util.LogWarning("OnWrite--->>>" + ex.Message);
        }
    }

    /// <summary>
    /// 接收消息
    /// </summary>
    void OnReceive(byte[] bytes, int length)
    {
        // Frames here are a 2-byte length, a 2-byte id and then that many bytes; a frame is taken
        // only when length + 2 bytes are present, id included.
        memStream.Seek(0, SeekOrigin.End);
        memStream.Write(bytes, 0, length);
        //Reset to beginning
        memStream.Seek(0, SeekOrigin.Begin);
        while (RemainingBytes() > 2)
        {
            ushort messageLen = reader.ReadUInt16();
            
            if (RemainingBytes() >= messageLen + 2)
            {
                OnReceivedBytesMessage(reader.ReadBytes(messageLen+2), messageLen);
            }
            else
            {
                //Back up the position two bytes
                memStream.Position = memStream.Position - 2;
                break;
            }
        }
        //Reset to beginning
        byte[] leftover = reader.ReadBytes((int)RemainingBytes());
        memStream.SetLength(0);
        memStream.Write(leftover, 0, leftover.Length);
    }

    void OnReceiveNew(byte[] bytes, int length)
    {
        memStream.Seek(0, SeekOrigin.End);
        memStream.Write(bytes, 0, length);
        //Reset to beginning
        memStream.Seek(0, SeekOrigin.Begin);
        // Needs more than 4 bytes, so exactly 4 bytes wait for more data; a length field of 20
        // then needs 20 more bytes, a 2-byte id and 18 payload bytes.
        while (RemainingBytes() > 4)
        {
            // ReadInt32 reads little-endian, matching the length PackCmdNew writes on a
            // little-endian host.
            var messageLen = reader.ReadInt32();

            if (RemainingBytes() >= messageLen)
            {
                OnReceivedBytesMessageNew(reader.ReadBytes(messageLen), messageLen);
            }
            else
            {
                //Back up the position four bytes
                memStream.Position = memStream.Position - 4;
                break;
            }
        }
        //Reset to beginning
        byte[] leftover = reader.ReadBytes((int)RemainingBytes());
        memStream.SetLength(0);
        memStream.Write(leftover, 0, leftover.Length);
    }
    /// <summary>
    /// 设置AES加密密钥
    /// </summary>
    /// <param name="Keys"></param>
    public void SetAESKey(byte[] Keys)
    {
        // Only the decryptor is cleared, since the encryptor is rebuilt on every send; the array
        // must be 16, 24 or 32 bytes, or building a transform throws.
        m_aesKeys = Keys;
        m_decryptTrans = null;
    }

    /// <summary>
    /// 剩余的字节
    /// </summary>
    private long RemainingBytes()
    {
        return memStream.Length - memStream.Position;
    }

    /// <summary>
    /// 处理接收数据
    /// </summary>
    /// <param name="message"></param>
    void OnReceivedBytesMessage(byte[] message, int data_length)
    {
        ByteBuffer buff = new ByteBuffer(message);
        // After ReadShort takes the id, ReadBytes returns exactly the messageLen bytes that follow
        // it.
        buff.iServerDataLength = data_length;
        int protocal = buff.ReadShort();
        NetworkManager.AddEvent(protocal, buff);

    }

    /// <summary>
    /// 处理新接收数据包
    /// </summary>
    /// <param name="message"></param>
    void OnReceivedBytesMessageNew(byte[] message, int data_length)
    {
        ByteBuffer buff = new ByteBuffer(message);
        // Minus 2 for the id that ReadShort takes, so ReadBytes gets exactly the rest of the
        // frame; the bytes are passed on as received, without decryption.
        buff.iServerDataLength = data_length-2;
        int protocal = buff.ReadShort();
        NetworkManager.AddEvent(protocal, buff);
    }

    /// <summary>
    /// AES解密
    /// </summary>
    /// <param name="toEncryptArray"></param>
    /// <returns>the whole plaintext, padding removed, in a new array</returns>
    public byte[] AesDecrypt(byte[] toEncryptArray)
    {
        if (m_decryptTrans == null)
        {
            // Built on first use and kept until SetAESKey clears it.
            CreateDecryptTrans();
        }

        ICryptoTransform ict = m_decryptTrans;

        // Throws CryptographicException if the input is not a whole number of 16-byte blocks or
        // its padding does not check out.
        return ict.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
    }

    /// <summary>
    /// 创建加密解密器
    /// </summary>
    private void CreateEncryptTrans()
    {
        // Uses the same mode, padding and block size as CreateDecryptTrans, so AesDecrypt reverses
        // PackCmdNew's ciphertext under the same key.
        RijndaelManaged algorithm = new RijndaelManaged();
        algorithm.Key = m_aesKeys;
        algorithm.Mode = CipherMode.ECB;
        algorithm.Padding = PaddingMode.PKCS7;
        algorithm.BlockSize = 128;
        algorithm.IV = Encoding.ASCII.GetBytes("player@x.example");

        m_encryptTrans = algorithm.CreateEncryptor();
    }

    /// <summary>
    /// 创建加密解密器容错解密
    /// </summary>
    private void CreateDecryptTrans()
    {
        RijndaelManaged algorithm = new RijndaelManaged();
        algorithm.Key = m_aesKeys;
        algorithm.Mode = CipherMode.ECB;
        algorithm.Padding = PaddingMode.PKCS7;
        algorithm.BlockSize = 128;
        algorithm.IV = Encoding.ASCII.GetBytes("player@x.example");

        m_decryptTrans = algorithm.CreateDecryptor();
    }


    /// <summary>
    /// 会话发送
    /// </summary>
    /// <param name="bytes"></param>
    bool SessionSend(byte[] bytes)
    {
        return WriteMessage(bytes);
    }

    public bool Close()
    {
        // A connected client is closed but kept, and true is returned with loggedIn untouched. A
        // disconnected client is set to null, loggedIn is cleared and false is returned. With no
        // client, only loggedIn is cleared.
        if (client != null)
        {
            if (client.Connected)
            {
                client.Close();
                return true;
            }
            else
            {
                client = null;
            }
        }
        loggedIn = false;
        return false;
    }
    public void SendConnect()
    {
        // Both connect methods use the same address and port and differ only in the event queued
        // on success.
        ConnectServer(AppConst.SocketAddress, AppConst.SocketPort);
    }

    public void SendConnectPlayerServer()
    {
        ConnectServerPlayerServer(AppConst.SocketAddress, AppConst.SocketPort);
    } 
    /// <summary>
    /// 发送消息
    /// </summary>
    public bool SendMessage(ByteBuffer buffer)
    {
        // ToBytes flushes the writer first; the buffer is closed even when the send fails, so it
        // cannot be reused.
        bool state = SessionSend(buffer.ToBytes());
        buffer.Close();
        return state;
    }
}
