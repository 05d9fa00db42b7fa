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
    public class AndroidJavaObject : IDisposable
    {
        private static Dictionary<string, Type> _classes;
        private readonly Type _type;
        private readonly object _instance;

        /// <summary>Creates an instance of the Java class with the given constructor arguments.</summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            _type = FindClass(className);
            _instance = Activator.CreateInstance(_type, Unwrap(args ?? new object[0]));
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            _type = type;
            _instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(_instance, methodName, args, BindingFlags.Instance);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(Invoke(_instance, methodName, args, BindingFlags.Instance));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(null, methodName, args, BindingFlags.Static);
        }

        /// <summary>Reads a static field (or property) of the Java class.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo field = _type.GetField(fieldName, flags);
            if (field != null)
            {
                return Convert<FieldType>(field.GetValue(null));
            }
            PropertyInfo property = _type.GetProperty(fieldName, flags);
            if (property != null)
            {
                return Convert<FieldType>(property.GetValue(null));
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
        }

        public void Dispose()
        {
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

        private object Invoke(object target, string methodName, object[] args, BindingFlags kind)
        {
            args = args ?? new object[0];
            foreach (MethodInfo method in _type.GetMethods(BindingFlags.Public | kind))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name == methodName && parameters.Length == args.Length)
                {
                    object[] values = Unwrap(args);
                    for (int i = 0; i < values.Length; i++)
                    {
                        Type wanted = parameters[i].ParameterType;
                        if (values[i] != null && !wanted.IsInstanceOfType(values[i]))
                        {
                            values[i] = System.Convert.ChangeType(values[i], wanted);
                        }
                    }
                    return Run(method, target, values);
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + _type.Name + "." + methodName);
        }

        /// <summary>Invokes the method; an exception it throws comes out as itself.</summary>
        internal static object Run(MethodInfo method, object target, object[] args)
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

        /// <summary>Java objects passed as arguments reach the Java side as themselves.</summary>
        private static object[] Unwrap(object[] args)
        {
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject javaObject = args[i] as AndroidJavaObject;
                values[i] = javaObject != null ? javaObject._instance : args[i];
            }
            return values;
        }

        private static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            if (value is T)
            {
                return (T)value;
            }
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    /// <summary>A Java class, for its static fields and methods.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }

    /// <summary>C# implementation of a Java interface; the Java side calls it by method name.</summary>
    public class AndroidJavaProxy
    {
        private readonly string _javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            _javaInterface = javaInterface;
        }

        /// <summary>Runs this object's method (public or not) of that name and argument count.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length == args.Length)
                    {
                        object result = AndroidJavaObject.Run(method, this, args);
                        return result == null ? null : result as AndroidJavaObject ?? new AndroidJavaObject(result.GetType(), result);
                    }
                }
            }
            throw new AndroidJavaException("No such proxy method: " + _javaInterface + "." + methodName);
        }
    }
}
