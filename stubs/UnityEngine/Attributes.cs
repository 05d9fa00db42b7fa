// Stand-in for Unity's engine: inspector attributes used by the game's scripts.
using System;

namespace UnityEngine
{
    /// <summary>Marks a private field as set by the scene (see EngineHost.SetField).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Runs the script in the editor too; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
