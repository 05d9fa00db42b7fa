/*
 * Implements the Java listener interface named in the constructor. Each native onListenerEvent
 * call is forwarded to the wrapped IListener, and events are dropped when the listener is null.
 */
using UnityEngine;
using BelteLio.Ads;

namespace BelteLio.Ads
{
    public class ListenerProxy: AndroidJavaProxy
    {
        IListener listener;
        internal ListenerProxy(IListener listener) : base("com.beltelio.ads.Base.Listener.IUnityListener")
        {
            this.listener = listener;
        }


        void onListenerEvent(string adtype, string eventName, string paramString)
        {
            if(listener != null){
                listener.onEvent(adtype, eventName, paramString);
            }
        }
    }
}
