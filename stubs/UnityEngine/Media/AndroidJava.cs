// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: no Java here, each call is logged and object results are new stand-ins.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (!(this is AndroidJavaClass)) Debug.Log("AndroidJavaObject new " + className + "(" + list(args) + ")");
		}
		AndroidJavaObject(string result, bool returned) { className = result; }

		public void Call(string methodName, params object[] args) => log(methodName, args);
		public T Call<T>(string methodName, params object[] args) => result<T>(log(methodName, args));
		public void CallStatic(string methodName, params object[] args) => log(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => result<T>(log(methodName, args));
		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("AndroidJavaObject " + className + "." + fieldName);
			return result<T>(className + "." + fieldName);
		}
		public void Dispose() { }

		string log(string methodName, object[] args)
		{
			string call = className + "." + methodName + "(" + list(args) + ")";
			Debug.Log("AndroidJavaObject " + call);
			return call;
		}

		static string list(object[] args) => args == null ? "" : string.Join(", ", args.Select(a =>
			a is Array items ? "[" + string.Join(", ", items.Cast<object>()) + "]" : a?.ToString() ?? "null"));

		/// <summary>
		/// Calls returning anything but AndroidJavaObject give default (0, false or null) rather
		/// than the value the Java method would return.
		/// </summary>
		static T result<T>(string from) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(from, true) : default;

		public override string ToString() => className;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
