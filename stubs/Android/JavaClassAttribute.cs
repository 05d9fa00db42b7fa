// Stand-in for the Java class path of the Android runtime: marks a C# type as the Java class of that name.
using System;

namespace AndroidSdk
{
    /// <summary>new AndroidJavaObject(Name) / AndroidJavaClass(Name) reach the type carrying this.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
