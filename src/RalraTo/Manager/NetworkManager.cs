/*
 * Bridges a socket that runs off the main thread to Lua: AddEvent can be called from any thread
 * and only touches the static queue under its lock, while Update drains that queue on the main
 * thread. The remaining methods pass straight through to the SocketClient made in Awake, so none
 * of them can be used before Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// Owns the game socket and hands its events to Lua on the main thread: each frame, every
    /// queued event goes to Lua's Network.OnSocket(protocolId, byteBuffer).
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        /// <summary>
        /// Static so that the static AddEvent can reach it without an instance; the queue object is
        /// also the lock for both the producer and the consumer.
        /// </summary>
        private static readonly Queue<KeyValuePair<int, ByteBuffer>> mEvents = new Queue<KeyValuePair<int, ByteBuffer>>();
        private SocketClient socket;

        void Awake()
        {
            socket = new SocketClient();
            socket.OnRegister();
        }

        /// <summary>
        /// Queues an event from the socket thread.
        /// </summary>
        public static void AddEvent(int _event, ByteBuffer data)
        {
            lock (mEvents)
            {
                mEvents.Enqueue(new KeyValuePair<int, ByteBuffer>(_event, data));
            }
        }

        void Update()
        {
            while (true)
            {
                KeyValuePair<int, ByteBuffer> e;
                // The lock covers only the emptiness check and the dequeue. Lua runs outside it,
                // so the socket thread can keep queuing during the call, and events added
                // meanwhile are drained in this same frame.
                lock (mEvents)
                {
                    if (mEvents.Count == 0)
                    {
                        return;
                    }
                    e = mEvents.Dequeue();
                }
                Util.CallMethod("Network", "OnSocket", e.Key, e.Value);
            }
        }

        public void SendConnect()
        {
            socket.SendConnect();
        }

        public void SendConnectPlayerServer()
        {
            socket.SendConnectPlayerServer();
        }

        public bool SendMessage(ByteBuffer buffer)
        {
            return socket.SendMessage(buffer);
        }

        public void SetAESKey(byte[] keys)
        {
            socket.SetAESKey(keys);
        }

        public bool Close()
        {
            return socket.Close();
        }

        void OnDestroy()
        {
            // Pairs with the OnRegister call made in Awake.
            socket.OnRemove();
        }
    }
}
