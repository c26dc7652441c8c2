using System.Collections.Generic;
using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// Owns the game socket and hands its events to Lua on the main thread.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        private static readonly Queue<KeyValuePair<int, ByteBuffer>> mEvents = new Queue<KeyValuePair<int, ByteBuffer>>();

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
    }
}
