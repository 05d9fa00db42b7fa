// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): calls reach the C# stand-ins of stubs/Android by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using AndroidSdk;

namespace UnityEngine
{
    /// <summary>Error from the Java side (class or method not found).</summary>
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A Java object. The Java class is the stand-in type marked [JavaClass(name)]; Call finds its
    /// public method by name and argument count.
    /// </summary>
    public class AndroidJavaObject
    {
        private static Dictionary<string, Type> _classes;
        private readonly Type _type;
        private readonly object _instance;

        /// <summary>Creates an instance of the Java class.</summary>
        public AndroidJavaObject(string className)
        {
            _type = FindClass(className);
            _instance = Activator.CreateInstance(_type);
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            _type = type;
            _instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(_type, _instance, methodName, args, BindingFlags.Instance | BindingFlags.Public);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(Invoke(_type, _instance, methodName, args, BindingFlags.Instance | BindingFlags.Public));
        }

        /// <summary>Reads a static field of the Java class (a static property of the stand-in).</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            PropertyInfo property = _type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (property == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            }
            return Convert<FieldType>(property.GetValue(null));
        }

        internal static Type FindClass(string className)
        {
            if (_classes == null)
            {
                Dictionary<string, Type> classes = new Dictionary<string, Type>();
                foreach (Type type in typeof(AndroidJavaObject).Assembly.GetTypes())
                {
                    JavaClassAttribute attribute = type.GetCustomAttribute<JavaClassAttribute>();
                    if (attribute != null)
                    {
                        classes[attribute.Name] = type;
                    }
                }
                _classes = classes;
            }
            Type found;
            if (!_classes.TryGetValue(className, out found))
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            return found;
        }

        /// <summary>
        /// Runs type's method of that name and argument count, a Java object argument passed as the
        /// object it wraps; an exception it throws comes out as itself; a missing one is Java's
        /// NoSuchMethodError.
        /// </summary>
        internal static object Invoke(Type type, object target, string methodName, object[] args, BindingFlags flags)
        {
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject javaObject = args[i] as AndroidJavaObject;
                if (javaObject != null)
                {
                    args[i] = javaObject._instance;
                }
            }
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                if (method.Name == methodName && method.GetParameters().Length == args.Length)
                {
                    try
                    {
                        return method.Invoke(target, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        throw;
                    }
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.Name + "." + methodName);
        }

        /// <summary>A Java return value as T: an object comes wrapped.</summary>
        private static T Convert<T>(object value)
        {
            if (value != null && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            return (T)value;
        }
    }

    /// <summary>A Java class, for its static fields.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }

    /// <summary>C# implementation of a Java interface; the Java side calls it by method name.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        /// <summary>Runs this object's method (public or not) of that name and argument count.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            object result = AndroidJavaObject.Invoke(GetType(), this, methodName, args, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return result == null ? null : new AndroidJavaObject(result.GetType(), result);
        }
    }
}
