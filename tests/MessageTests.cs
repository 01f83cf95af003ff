/*
 * Covers UMessage's wire format, the pooling of messages and their buffers, and NetQueue's
 * ordering. Write takes a message from UMessagePool and fills the length, id and check, then the
 * body. The 8-byte header is a 32-bit length that counts header plus body, followed by a 16-bit id
 * and a 16-bit check, all little-endian.
 */
using System;
using System.Linq;
using System.Text;
using FenroLix.Network;
using Xunit;

public class MessageTests : GameTest
{
    static UMessage Write(ushort id, ushort check, byte[] body)
    {
        UMessage msg = UMessagePool.Instance.GetMsg();
        msg.WriteBodyLength((uint)body.Length);
        msg.WriteMsgId(id);
        msg.WriteCheck(check);
        msg.WriteMsgBytes(body);
        return msg;
    }

    /// <summary>A written message parses back to the same header and body, and NetQueue keeps arrival order.</summary>
    [Fact]
    public void MessageRoundTripsThroughNetQueue()
    {
        byte[] body = Encoding.UTF8.GetBytes("hello 世界");
        UMessage sent = Write(0xBEEF, 0x8001, body);
        // The UTF-8 body is 12 bytes, so the length is 20. The id 0xBEEF is stored as EF BE and
        // the check 0x8001 as 01 80, low byte first.
        Assert.Equal(new byte[] { (byte)(body.Length + 8), 0, 0, 0, 0xEF, 0xBE, 0x01, 0x80 }, sent.Buffer.Take(8).ToArray());
        UMessage second = Write(7, 0, new byte[0]);
        // The parsed copies are queued, not the written messages.
        NetQueue.Instance.EnqueueInputMessage(UMessage.Parse(sent.Buffer, sent.Length));
        NetQueue.Instance.EnqueueInputMessage(UMessage.Parse(second.Buffer, second.Length));
        NetQueue.Instance.EnqueueNetEvent(NetManager.NetEvent.Connected);
        NetQueue.Instance.EnqueueNetEvent(NetManager.NetEvent.Disconnected);

        // Messages and events sit in separate first-in, first-out queues.
        UMessage got = NetQueue.Instance.InputMsgQueue.Dequeue();
        Assert.Equal(body, got.ReadMsgBytes());
        Assert.Equal(0xBEEF, got.MsgId);
        Assert.Equal(0x8001, got.check);
        // Length counts the header too: 12 + 8.
        Assert.Equal(body.Length + 8, got.Length);
        got = NetQueue.Instance.InputMsgQueue.Dequeue();
        Assert.Empty(got.ReadMsgBytes());
        Assert.Equal(7, got.MsgId);
        Assert.Equal(NetManager.NetEvent.Connected, NetQueue.Instance.EventQueue.Dequeue());
        Assert.Equal(NetManager.NetEvent.Disconnected, NetQueue.Instance.EventQueue.Dequeue());
    }

    /// <summary>Bodies that do not fit the 65536-byte buffer are rejected on write, parse and read.</summary>
    [Fact]
    public void OversizedBodiesAreRejected()
    {
        UMessage msg = UMessagePool.Instance.GetMsg();
        // 65529 body bytes plus the 8-byte header make 65537, one byte more than the buffer.
        Assert.Throws<ArgumentException>(() => msg.WriteMsgBytes(new byte[65529]));
        Assert.Throws<ArgumentException>(() => UMessage.Parse(new byte[65537], 65537));
        // WriteUInt32 at offset 0 overwrites the length field. 65537 points past the buffer and 7
        // is shorter than the header, so both are rejected on read.
        msg.WriteUInt32(65537, 0);
        Assert.Throws<ArgumentOutOfRangeException>(() => msg.ReadMsgBytes());
        msg.WriteUInt32(7, 0);
        Assert.Throws<ArgumentOutOfRangeException>(() => msg.ReadMsgBytes());
        // 65528 is the largest body. A stored length of 65536 reads it back whole.
        msg.WriteMsgBytes(new byte[65528]);
        msg.WriteUInt32(65536, 0);
        Assert.Equal(65528, msg.ReadMsgBytes().Length);
        UMessagePool.Instance.PutMsg(msg);
    }

    /// <summary>A released message is handed out again, zeroed; releasing it twice keeps one copy.</summary>
    [Fact]
    public void ReleasedMessagesAreReused()
    {
        UMessage msg = Write(5, 5, new byte[] { 1, 2, 3 });
        UMessagePool.Instance.PutMsg(msg);
        // The second PutMsg is ignored, so the pool holds one entry and only one GetMsg returns
        // it.
        UMessagePool.Instance.PutMsg(msg);
        Assert.True(msg.IsInPool);
        UMessage again = UMessagePool.Instance.GetMsg();
        UMessage other = UMessagePool.Instance.GetMsg();
        Assert.Same(msg, again);
        Assert.NotSame(msg, other);
        Assert.False(again.IsInPool);
        // The first 11 bytes, which are the header plus the three old body bytes, are zeroed when
        // the message is reused.
        Assert.True(again.Buffer.Take(11).All(b => b == 0));
        Assert.Equal(0, again.Length);
        UMessagePool.Instance.PutMsg(again);
        UMessagePool.Instance.PutMsg(other);
    }

    /// <summary>Returning more buffers than the limit keeps exactly max of them.</summary>
    [Fact]
    public void BufferPoolKeepsExactlyMax()
    {
        UMessagBufferPool pool = UMessagBufferPool.Instance;
        // Finalized messages return their buffers too: let earlier ones finish first.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        // Takes max × 2 + 2 buffers and returns them all. Only max are kept, so of the max + 1
        // taken back, exactly max are old ones.
        byte[][] given = Enumerable.Range(0, pool.max * 2 + 2).Select(i => pool.GetBuffer()).ToArray();
        Array.ForEach(given, pool.PutBuffer);
        byte[][] back = Enumerable.Range(0, pool.max + 1).Select(i => pool.GetBuffer()).ToArray();
        Assert.Equal(pool.max, back.Count(given.Contains));
        // Returned so later tests find the pool as it was.
        Array.ForEach(back, pool.PutBuffer);
    }
}
