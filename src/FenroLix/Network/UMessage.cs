/*
 * Wraps one network message in a pooled 64 KB buffer with an 8-byte little-endian header: a 4-byte
 * total length at 0, a 2-byte message id at 4, a 2-byte check value at 6, then the body from 8.
 * Outgoing messages are built by writing the body length, id, check and body bytes; incoming bytes
 * are copied in through Parse and decoded by ReadHead or ReadMsgBytes. The buffer comes from
 * UMessagBufferPool in Reset and goes back there from the finalizer, while the message object
 * itself is recycled by UMessagePool.
 */
using System;

namespace FenroLix.Network
{
    public class UMessage
    {
        public byte[] Buffer;

        private int lengthStart = 0;//消息长度的开始位置

        private int msgIdStart = 4;// 消息类型编号的开始位置

        private int checkStart = 6; //检验位开始位置

        private int bodyStart = 8; //消息体开始位置

        public int Length;  //消息总长度,包括消息头

        public int BodyLength;
        public ushort MsgId;  //消息类型
        public ushort check;
        /// <summary>
        /// Set by UMessagePool to tell whether this object is currently held in its cache.
        /// </summary>
        public bool IsInPool;
        public UMessage()
        {
            Reset();
        }

        /// <summary>
        /// The array goes back to the buffer pool only once the message object itself is collected.
        /// </summary>
        ~UMessage()
        {
            if (Buffer != null)
            {
                UMessagBufferPool.Instance.PutBuffer(Buffer);
            }
        }

        /// <summary>
        /// 初始化buffer并赋值
        /// 注意：buffer中的消息是小端存储(右边为高位）
        /// </summary>
        public void Reset()
        {
            Length = 0;
            BodyLength = 0;
            Buffer = UMessagBufferPool.Instance.GetBuffer();
        }



        /// <summary>
        /// Unlike Reset, Clear keeps the same array and zeroes it in place.
        /// </summary>
        public void Clear()
        {
            Length = 0;
            BodyLength = 0;
            if (Buffer != null)
            {
                Array.Clear(Buffer, 0, Buffer.Length);
            }
        }

        /// <summary>
        /// 从 Buffer 中offset起始的位置读取一个uint16（小端）
        /// </summary>
        public ushort ReadUInt16(int offset)
        {
            // Example: bytes 0x34, 0x12 at offset give 0x1234.
            return (ushort)(Buffer[offset] + (Buffer[offset + 1] << 8));
        }

        /// <summary>
        /// 从 Buffer 中offset起始的位置读取一个uint32（小端）
        /// </summary>
        public uint ReadUInt32(int offset)
        {
            return (uint)(Buffer[offset] + (Buffer[offset + 1] << 8) + (Buffer[offset + 2] << 16) + (Buffer[offset + 3] << 24));// 24 + 16 + 8 + 0
        }

        public void ReadHead()
        {
            ReadLength();
            MsgId = ReadUInt16(msgIdStart);
            check = ReadUInt16(checkStart);
        }

        public void ReadLength()
        {
            Length = (int)ReadUInt32(lengthStart);
            // A header length of 18 gives BodyLength 10; a length below 8 gives a negative
            // BodyLength, which ReadMsgBytes rejects.
            BodyLength = Length - bodyStart;
        }

        public byte[] ReadMsgBytes()
        {
            ReadHead();
            // With the 64 KB buffer the body may be at most 65528 bytes, so a bad length throws
            // instead of copying past the buffer.
            if (BodyLength < 0 || BodyLength > Buffer.Length - bodyStart)
            {
                throw new ArgumentOutOfRangeException("BodyLength", BodyLength, "Message length does not fit the message buffer.");
            }
            byte[] readBuf = new byte[BodyLength];
            System.Buffer.BlockCopy(Buffer, bodyStart, readBuf, 0, BodyLength);
            return readBuf;
        }
        /// <summary>
        /// 指定offset为起始点，向Buffer中写入uint16(小端）
        /// </summary>
        /// <param name="number"></param>
        /// <param name="offset"></param>
        public void WriteUInt16(ushort number, int offset)
        {
            // Shifting left then right keeps one byte: for 0x1234 the low byte 0x34 lands at
            // offset and 0x12 at offset+1.
            Buffer[offset] = (byte)(number << 24 >> 24);
            Buffer[offset + 1] = (byte)(number << 16 >> 24);
        }
        /// <summary>
        /// 指定offset为起始点，向Buffer中写入uint32(小端）
        /// </summary>
        /// <param name="number"></param>
        /// <param name="offset"></param>
        public void WriteUInt32(uint number, int offset)
        {
            Buffer[offset] = (byte)(number << 24 >> 24);
            Buffer[offset + 1] = (byte)(number << 16 >> 24);
            Buffer[offset + 2] = (byte)(number << 8 >> 24);
            Buffer[offset + 3] = (byte)(number >> 24);
        }

        /// <summary>
        /// BitConvert是小端存储
        /// </summary>
        public void WriteFloat(float f, int offset)
        {
            var fBytes = BitConverter.GetBytes(f);
            Buffer[offset] = fBytes[0];
            Buffer[offset + 1] = fBytes[1];
            Buffer[offset + 2] = fBytes[2];
            Buffer[offset + 3] = fBytes[3];

        }

        /// <summary>
        /// A 10-byte body writes 18 into the length field, since the header counts toward Length.
        /// </summary>
        public void WriteBodyLength(uint size)
        {
            BodyLength = (int)size;
            Length = BodyLength + bodyStart;
            WriteUInt32((uint)Length, lengthStart);
        }
        public void WriteMsgId(ushort id)
        {
            WriteUInt16(id, msgIdStart);
        }
        public void WriteCheck(ushort check)
        {
            WriteUInt16(check, checkStart);
        }
        public void WriteMsgBytes(byte[] bytes)
        {
            // Copies from byte 8 onward; the stored length is set only by WriteBodyLength, not
            // here.
            System.Buffer.BlockCopy(bytes, 0, Buffer, bodyStart, bytes.Length);
        }

        /// <summary>
        /// 将收到的数据解析为信封形式
        /// </summary>
        public static UMessage Parse(byte[] buffer, int count)
        {
            // The message's buffer was zeroed when taken, so bytes beyond count read as zero; the
            // header is not decoded until ReadHead or ReadMsgBytes runs.
            UMessage message = UMessagePool.Instance.GetMsg();
            System.Buffer.BlockCopy(buffer, 0, message.Buffer, 0, count);
            return message;
        }
    }
}
