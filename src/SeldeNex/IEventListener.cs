namespace SeldeNex
{
    /// <summary>
    /// EventNode 的监听者
    /// </summary>
    public interface IEventListener
    {
        /// <summary>
        /// Handles one event. Returning false stops the event from reaching the listeners after
        /// this one.
        /// </summary>
        bool HandlerEvent(EventDefine id, object param1 = null, object param2 = null);

        /// <summary>
        /// Larger values hear an event first.
        /// </summary>
        int EventPriority { get; }
    }
}
