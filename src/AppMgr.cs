using UnityEngine;
using SeldeNex;

public class AppMgr : EventNode
{
    public static AppMgr Instance { get; private set; }

    string _innerResPath = string.Empty;
    string _externalResPath = string.Empty;

    public string InnerResPathUrl {
        get { return "jar://" + _innerResPath; }
    }

    public string ExternalResPathUrl {
        // The persistent data folder is a plain folder, not inside the app's archive.
        get { return "file://" + _externalResPath; }
    }

    void Awake()
    {
        Instance = this;

        _innerResPath = Application.streamingAssetsPath;
        _externalResPath = Application.persistentDataPath;
    }
}
