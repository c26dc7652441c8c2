// Stand-in for the XG push SDK's Java class com.xgsdk.client.message.unity3d.MessageUnity3DWrapper,
// reached through the Android bridge: registration, tags, aliases and local notifications of this
// device. Deliver plays the push service: a custom message for everyone, or for a tag or alias the
// device holds, reaches the game by UnitySendMessage to the GameObject "MessageCallback", once the
// game has set the callback and started push.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Android
{
    [JavaClass("com.xgsdk.client.message.unity3d.MessageUnity3DWrapper")]
    public class MessageUnity3DWrapper
    {
        static readonly MessageUnity3DWrapper instance = new MessageUnity3DWrapper();

        bool callback;
        string account;
        readonly HashSet<string> tags = new HashSet<string>();
        readonly Dictionary<string, string> aliases = new Dictionary<string, string>();

        public static MessageUnity3DWrapper getInstance()
        {
            return instance;
        }

        /// <summary>Sends a custom message (JSON) to the game; false when this device does not take it.</summary>
        public static bool Deliver(string target, string json)
        {
            if (!instance.callback || instance.account == null
                || target != null && !instance.tags.Contains(target) && !instance.aliases.ContainsKey(target))
            {
                return false;
            }
            UnityPlayer.UnitySendMessage("MessageCallback", "onReceiveCustomMessage", json);
            return true;
        }

        static IEnumerable<string> Split(string tags)
        {
            return tags.Split(',').Select(t => t.Trim()).Where(t => t.Length > 0);
        }

        public void setCallback()
        {
            callback = true;
        }

        public void startXGMsgPush(string uid)
        {
            account = uid;
            Debug.Log("XG push started for " + uid);
        }

        public void addTag(string tags)
        {
            this.tags.UnionWith(Split(tags));
        }

        public void deleteTag(string tags)
        {
            this.tags.ExceptWith(Split(tags));
        }

        public void updateTag(string tags)
        {
            this.tags.Clear();
            addTag(tags);
        }

        public void listTag()
        {
            Debug.Log("XG tags: " + string.Join(",", tags));
        }

        public string addExclusiveAlias(string alias, string aliasType)
        {
            foreach (string old in aliases.Where(a => a.Value == aliasType).Select(a => a.Key).ToList())
            {
                aliases.Remove(old);
            }
            return addAlias(alias, aliasType);
        }

        public string addAlias(string alias, string aliasType)
        {
            if (string.IsNullOrEmpty(alias))
            {
                return "false";
            }
            aliases[alias] = aliasType;
            return "true";
        }

        public string removeAlias(string alias, string aliasType)
        {
            string type;
            return (aliases.TryGetValue(alias, out type) && type == aliasType && aliases.Remove(alias)) ? "true" : "false";
        }

        /// <summary>"true" when the date is a real one still to come; the notification is logged, as nothing shows it.</summary>
        public string addLocalNotification(int year, int month, int date, int hourOfDay, int minute, int second, int repeatNum, int repeatInterval, int repeatUnit)
        {
            DateTime at;
            try
            {
                at = new DateTime(year, month, date, hourOfDay, minute, second);
            }
            catch (ArgumentOutOfRangeException)
            {
                return "false";
            }
            if (at <= DateTime.Now)
            {
                return "false";
            }
            Debug.Log("XG local notification at " + at.ToString("s") + ", repeated " + repeatNum + " times every " + repeatInterval + " (unit " + repeatUnit + ")");
            return "true";
        }
    }
}
