// Stand-in for Unity's Android bridge (AndroidJavaClass and family), a host service: there is no
// Java side here, so each call is recorded (Engine.AndroidCalls) and printed, and nothing else.
using System;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS8981 // the engine's own name
	public struct jvalue { public IntPtr l; }
#pragma warning restore CS8981

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			AndroidJNI.Record("new " + className, args);
		}

		/// <summary>
		/// Unity reads the Java static field; here only the AndroidJavaObject type gives something,
		/// a new object named class.field, and any other type gives null.
		/// </summary>
		public T GetStatic<T>(string fieldName) where T : class =>
			typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(className + "." + fieldName) as T : null;
		public void CallStatic(string methodName, params object[] args) => AndroidJNI.Record(className + "." + methodName, args);
		public IntPtr GetRawClass() => IntPtr.Zero;
		public IntPtr GetRawObject() => IntPtr.Zero;
		public void Dispose() { }
		public override string ToString() => className;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			AndroidJNI.Record("GetMethodID " + methodName, new object[] { signature });
			return IntPtr.Zero;
		}
		public static jvalue[] CreateJNIArgArray(object[] args) => new jvalue[args.Length];
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			Record("CallObjectMethod", args.Cast<object>().ToArray());
			return IntPtr.Zero;
		}

		internal static void Record(string call, object[] args)
		{
			string line = call + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")";
			Engine.AndroidCalls.Add(line);
			Engine.Print("android: " + line);
		}
	}
}
