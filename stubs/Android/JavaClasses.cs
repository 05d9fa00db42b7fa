// Stand-in for Java classes the game reaches: com.unity3d.player.UnityPlayer and java.util.HashMap.
using System.Collections.Generic;

namespace AndroidSdk
{
    /// <summary>com.unity3d.player.UnityPlayer: its static currentActivity is the channel's activity.</summary>
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public sealed class UnityPlayer
    {
        public static ChannelActivity currentActivity
        {
            get { return ChannelActivity.Instance; }
        }
    }

    /// <summary>java.util.HashMap over a Dictionary.</summary>
    [JavaClass("java.util.HashMap")]
    public sealed class JavaHashMap
    {
        private readonly Dictionary<object, object> _map = new Dictionary<object, object>();

        /// <summary>Stores the value; returns the one it replaced, or null.</summary>
        public object put(object key, object value)
        {
            object old;
            _map.TryGetValue(key, out old);
            _map[key] = value;
            return old;
        }

        public void clear()
        {
            _map.Clear();
        }

        internal IEnumerable<KeyValuePair<object, object>> Entries
        {
            get { return _map; }
        }
    }
}
