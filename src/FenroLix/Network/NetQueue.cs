/*
 * Holds two queues, one of incoming UMessage objects and one of NetManager.NetEvent values, so
 * code on other threads can hand them over for later processing. Each queue has its own lock
 * object, so adding messages and adding events never block each other, and both enqueue and clear
 * take the matching lock.
 */
using System.Collections;
using System.Collections.Generic;
using FenroLix.Common.Singleton;

namespace FenroLix.Network
{
    public class NetQueue : TSingletonMono<NetQueue>
    {
        /// <summary>
        /// Pairs a message with a separate integer id given at construction; the id is stored as
        /// passed, not read from the message header.
        /// </summary>
        public class MessageItem
        {
            public int messageID;
            public UMessage message;

            public MessageItem(int msgID, UMessage msg)
            {
                messageID = msgID;
                message = msg;

            }
        }
        /// <summary>
        /// Any code that reads or changes InputMsgQueue outside these methods must lock this same
        /// object, since Queue&lt;T&gt; is not synchronized on its own.
        /// </summary>
        public object InputMsgQueueLock = new object();
        public object EventQueueLock = new object();
        public Queue<UMessage> InputMsgQueue = new Queue<UMessage>();
        public Queue<NetManager.NetEvent> EventQueue = new Queue<NetManager.NetEvent>();

        public NetQueue()
        {

        }
        public void EnqueueInputMessage(UMessage msg)
        {
            lock (InputMsgQueueLock)
            {
                InputMsgQueue.Enqueue(msg);
            }
        }
        public void EnqueueNetEvent(NetManager.NetEvent netEvent)
        {
            lock (EventQueueLock)
            {
                EventQueue.Enqueue(netEvent);
            }
        }


        /// <summary>
        /// 清空消息队列(退出游戏）
        /// </summary>
        public void ClearMessageQueue()
        {
            lock (InputMsgQueueLock)
            {
                InputMsgQueue.Clear();
            }
        }

        /// <summary>
        /// 清空网络状态队列（退出游戏）
        /// </summary>
        public void ClearNetEventQueue()
        {
            lock (EventQueueLock)
            {
                EventQueue.Clear();
            }
        }
    }
}
