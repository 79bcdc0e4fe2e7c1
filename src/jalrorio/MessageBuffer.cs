/*
 * Turns received byte arrays into Message objects and holds them in a queue. The network side
 * produces messages through DecodeMsg, and a consumer drains them with HasBufferedMessage and
 * GetBufferedMessage. Enqueue and dequeue both lock the queue's SyncRoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace jalrorio
{
    /// <summary>
    /// 封包处理：将消息缓存到消息队列。
    /// </summary>
    public class MessageBuffer
    {
        private Queue messageQueue = new Queue();

        public MessageBuffer() {
            
        }
        
        public bool HasBufferedMessage() {
            return messageQueue.Count > 0;
        }

        /// <summary>
        /// Dequeue throws on an empty queue, so callers check HasBufferedMessage first, and only
        /// one consumer should drain the queue.
        /// </summary>
        public Message GetBufferedMessage()
        {
            Message message;
            lock (messageQueue.SyncRoot)
            {
                message = messageQueue.Dequeue() as Message;
            }
            return message;
        }

        /// <summary>
        /// A null array is dropped with no message and no error; otherwise the whole array length
        /// is used as the size.
        /// </summary>
        public void DecodeMsg(byte[] receiveBytes, string type = "")
        {
            if (receiveBytes != null)
            {
                DecodeMsg(receiveBytes, type, receiveBytes.Length, messageQueue);
            }
        }

        public void DecodeMsg(byte[] receiveBytes, string type, int size, Queue msgQueue)
        {
            // An empty array, or a size of zero or less, never reaches the queue.
            if (size <= 0) {
                return;
            }
            
            try
            {
                // The full array becomes the payload regardless of size: no bytes are split off or
                // parsed, and the type string is used as given.
                Message message = new Message(type, receiveBytes);

                if (msgQueue != null)
                {
                    lock (msgQueue.SyncRoot)
                    {
                        //将字节流组装成Message对象，插入消息队列MessageQueue
                        msgQueue.Enqueue(message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller never learns that a message was lost.
                Debug.Log(ex.ToString());
            }
        }

    }
}
