// Stands in for Unity's AndroidJavaObject/AndroidJavaClass: a Java class name selects a C# replacement registered through EngineHost.RegisterJavaClass.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }

        internal AndroidJavaException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// Java class names map to C# replacement types registered here, and a name never
        /// registered fails as ClassNotFoundException, whereas Unity looks the class up in the Java
        /// runtime.
        /// </summary>
        private static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();

        private readonly Type type;
        private readonly object instance;

        internal static void RegisterClass(string javaClassName, Type replacement)
        {
            classes[javaClassName] = replacement;
        }

        internal static void ClearClasses()
        {
            classes.Clear();
        }

        // A new instance of the replacement, built by its public constructor taking as many arguments.
        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            args = Unwrap(args);
            // The first constructor whose parameter count and argument types fit is taken, rather
            // than one picked by a JNI signature built from the argument types as in Unity.
            var ctor = type.GetConstructors().FirstOrDefault(c => Fits(c.GetParameters(), args));
            if (ctor == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + " constructor taking " + args.Length + " arguments");
            instance = Invoke(ctor, null, args);
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, instance, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(methodName, instance, args));
        }

        // A public static field or property of the replacement.
        public T GetStatic<T>(string fieldName)
        {
            var field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field != null)
                return Convert<T>(field.GetValue(null));
            // Unlike Unity, which reads only a Java static field, this falls back to a public
            // static property of the replacement.
            var property = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (property == null)
                throw new AndroidJavaException("java.lang.NoSuchFieldError: static " + type.Name + "." + fieldName);
            return Convert<T>(property.GetValue(null));
        }

        internal static Type FindClass(string className)
        {
            Type t;
            if (className == null || !classes.TryGetValue(className.Replace('/', '.'), out t))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        private object Invoke(string methodName, object target, object[] args)
        {
            args = Unwrap(args);
            var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m.Name == methodName && Fits(m.GetParameters(), args));
            if (method == null)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.Name + "." + methodName + " taking " + args.Length + " arguments");
            return Invoke(method, target, args);
        }

        private static object Invoke(MethodBase method, object target, object[] args)
        {
            var ps = method.GetParameters();
            var values = args.Select((a, i) => a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : System.Convert.ChangeType(a, ps[i].ParameterType)).ToArray();
            try
            {
                return method is ConstructorInfo c ? c.Invoke(values) : method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message, e.InnerException);
            }
        }

        // Java receives the object an AndroidJavaObject stands for.
        private static object[] Unwrap(object[] args)
        {
            return (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();
        }

        private static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length)
                return false;
            for (int i = 0; i < ps.Length; i++)
            {
                var p = ps[i].ParameterType;
                var a = args[i];
                if (a == null ? p.IsValueType : !(p.IsInstanceOfType(a) || (p.IsPrimitive && a is IConvertible)))
                    return false;
            }
            return true;
        }

        // An AndroidJavaObject result wraps whatever the replacement returned (null stays null).
        private static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
                value = new AndroidJavaObject(value.GetType(), value);
            if (value == null || value is T)
                return (T)value;
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The instance stays null, so Call on an AndroidJavaClass reaches no replacement object
        /// and only GetStatic reads from the replacement, whereas in Unity Call acts on the Java
        /// class object.
        /// </summary>
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }
}
