// Stand-in for the Android player's UnitySendMessage, the way native SDK code answers the game: a
// message (a string) to a method of the GameObject of that name, delivered at the start of the
// next frame. A GameObject that is not there gets nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public static class UnityPlayer
    {
        static readonly List<Tuple<string, string, string>> queue = new List<Tuple<string, string, string>>();

        static UnityPlayer()
        {
            Player.OnFrame += Deliver;
        }

        public static void UnitySendMessage(string gameObject, string method, string message)
        {
            queue.Add(Tuple.Create(gameObject, method, message));
        }

        static void Deliver()
        {
            Tuple<string, string, string>[] due = queue.ToArray();
            queue.Clear();
            foreach (Tuple<string, string, string> m in due)
            {
                GameObject.Find(m.Item1)?.SendMessage(m.Item2, m.Item3, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
