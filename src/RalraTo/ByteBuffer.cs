/*
 * Wraps a MemoryStream for building an outgoing message or reading one incoming frame. It has a
 * writer when built empty or from null, and a reader when built from data. SocketClient sets
 * iServerDataLength to the frame's byte count after the protocol id. ReadInt and ReadBytes then
 * return that count and that many bytes instead of reading a length from the stream. Floats and
 * doubles are byte-reversed on both write and read. Close releases everything, after which reads
 * and writes throw.
 */
namespace RalraTo {
	using UnityEngine;
	using System.IO;
	using System.Text;
	using LuaInterface;
	
    public class ByteBuffer
    {
        MemoryStream stream = null;
        BinaryWriter writer = null;
        BinaryReader reader = null;
        //regionServer返回的数据长度(因为返回结构里面没有长度信息)
        public int iServerDataLength = 0;
        /// <summary>
        /// Keeps the bytes ReadBuffer first returns while AppConst.CanTestProtocol is on, so later
        /// calls on the same buffer return them again.
        /// </summary>
        byte[] catchBytes;

        public ByteBuffer()
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream);
        }
        /// <summary>
        /// Read methods need a buffer built from data and write methods need the other
        /// constructors; using the wrong side throws NullReferenceException.
        /// </summary>
        public ByteBuffer(byte[] data)
        {
            if (data != null) {
                stream = new MemoryStream(data);
                reader = new BinaryReader(stream);
            } else {
                stream = new MemoryStream();
                writer = new BinaryWriter(stream);
            }
        }
        /// <summary>
        /// Replaces stream and writer without closing the old ones and leaves reader as it was.
        /// </summary>
        public void ReInit()
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream);
        }

        public void Close() {
            if (writer != null) writer.Close();
            if (reader != null) reader.Close();
            if (stream != null) stream.Close();
            writer = null;
            reader = null;
            stream = null;
        }

        public void WriteByte(byte v) {
            writer.Write(v);
        }

        public void WriteInt(int v) {
            writer.Write(v);
        }

        public void WriteShort(ushort v) {
            writer.Write(v);
        }
        public void WriteLong(long v) {
            writer.Write(v);
        }

        public void WriteFloat(float v) {
            // BinaryWriter stores the reversed value in little-endian order, so on a little-endian
            // host the float's bytes go out most significant first.
            byte[] temp = System.BitConverter.GetBytes(v);
            System.Array.Reverse(temp);

            writer.Write(System.BitConverter.ToSingle(temp, 0));


        }

        public void WriteDouble(double v) {
            byte[] temp = System.BitConverter.GetBytes(v);
            System.Array.Reverse(temp);

            writer.Write(System.BitConverter.ToDouble(temp, 0));
        }

        public void WriteString(string v) {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(v);
            // The cast keeps only the low 16 bits: a 70000-byte string gets the prefix 4464.
            writer.Write((ushort)bytes.Length);
            writer.Write(bytes);
        }

        public void WriteBytes(byte[] v) {
            
			writer.Write(v);
        }
        public void WriteBuffer(LuaByteBuffer strBuffer) {
            WriteBytes(strBuffer.buffer);
        }
        
        public byte ReadByte() {
            byte v = reader.ReadByte();
            return v;
        }
        public int ReadInt() {
            // Once SocketClient has set a length, this returns it and reads nothing; otherwise it
            // reads an Int32, and if the stream runs out it logs and returns 0.
            if (iServerDataLength == 0)
            {
                try
                {
                    return reader.ReadInt32();
                }
                catch (System.Exception ex)
                {
                    Util.LogError("警告：空的消息，请对应的服务器不要发过来啊！连消息长度都没有！没办法解析，而且没有必要发过来。\n" + ex.ToString());
                }
                return 0;
            }
            return iServerDataLength;
        }

        public ushort ReadShort() {
            return (ushort)reader.ReadInt16();

        }
        
        public long ReadLong() {
            return reader.ReadInt64();
        }
        
        public float ReadFloat() {

            // Undoes the reversal in WriteFloat, so a value written and then read on the same host
            // comes back the same.
            byte[] temp = System.BitConverter.GetBytes(reader.ReadSingle());
            System.Array.Reverse(temp);
            
            return System.BitConverter.ToSingle(temp, 0);
        }

        public double ReadDouble() {
            byte[] temp = System.BitConverter.GetBytes(reader.ReadDouble());
            System.Array.Reverse(temp);

            return System.BitConverter.ToDouble(temp, 0);
        }

        public string ReadString() {
            ushort len = ReadShort();
            byte[] buffer = new byte[len];
            // ReadBytes may return fewer than len bytes at the end of the stream.
            buffer = reader.ReadBytes(len);
            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        public byte[] ReadBytes() {

           // Reads exactly the payload after the protocol id: a 20-byte frame gives 18 bytes. An
           // unset length gives an empty array.
           int len = iServerDataLength;
            if (len == 0) return new byte[0];
            return reader.ReadBytes(len);
        }

        /// <summary>
        /// 从这个数据得到一个StrBuff
        /// </summary>
        /// <returns></returns>
        public LuaByteBuffer ReadBuffer() {
            // In test mode the first payload read is returned again on every later call.
            if (AppConst.CanTestProtocol)
            {
                if (catchBytes != null)
                {
                    return new LuaByteBuffer(catchBytes);
                }
            }

            byte[] tempData;
            try
            {
                tempData = ReadBytes();
                if (AppConst.CanTestProtocol)
                {
                    catchBytes = tempData;
                }
            }
            catch (System.Exception e)
            {
                // A read failure is logged and gives an empty buffer instead of throwing.
                Util.Log(e.ToString());
                tempData = new byte[0];
            }
            return new LuaByteBuffer(tempData);
        }

        public byte[] ToBytes() {
            // ToArray returns the whole stream, whatever the current position.
            writer.Flush();
            return stream.ToArray();
        }

        public void Flush() {
            writer.Flush();
        }
    }
}
