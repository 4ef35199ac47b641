// Stand-in for the engine's Android bridge (AndroidJavaClass/AndroidJavaObject/AndroidJavaRunnable): a Java class
// name is answered by a C# handler object marked [AndroidJavaHandler("java.class.Name")], found on first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	[AttributeUsage(AttributeTargets.Class)]
	public class AndroidJavaHandlerAttribute : Attribute
	{
		public readonly string className;

		public AndroidJavaHandlerAttribute(string lClassName)
		{
			className = lClassName;
		}
	}

	/// <summary>
	/// Unity's public constructor, which makes a Java object from a class name and arguments, is
	/// absent here.
	/// </summary>
	public class AndroidJavaObject
	{
		static readonly Dictionary<string, object> s_Handlers = new Dictionary<string, object>();

		protected readonly object m_Handler;

		internal AndroidJavaObject(object lHandler)
		{
			m_Handler = lHandler;
		}

		public void Call(string lMethod, params object[] lArgs)
		{
			Invoke(lMethod, lArgs);
		}

		protected object Invoke(string lMethod, object[] lArgs)
		{
			// The method is found by name alone, so overloads are not picked by argument types as
			// in Unity, and a missing one throws a plain Exception rather than an
			// AndroidJavaException.
			MethodInfo lInfo = m_Handler.GetType().GetMethod(lMethod);
			if (lInfo == null)
				throw new Exception("java.lang.NoSuchMethodError: " + lMethod);
			return lInfo.Invoke(m_Handler, lArgs);
		}

		// The registry fills itself: the handler types are looked for in the loaded assemblies and the
		// project assemblies they reference.
		protected static object FindHandler(string lClassName)
		{
			object lHandler;
			if (s_Handlers.TryGetValue(lClassName, out lHandler))
				return lHandler;

			string lEngine = typeof(AndroidJavaObject).Assembly.GetName().Name;
			List<Assembly> lAssemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			for (int i = 0; i < lAssemblies.Count && lHandler == null; i++)
			{
				foreach (AssemblyName lRef in lAssemblies[i].GetReferencedAssemblies())
				{
					if (File.Exists(Path.Combine(AppContext.BaseDirectory, lRef.Name + ".dll")) && !lAssemblies.Exists(a => a.GetName().Name == lRef.Name))
						lAssemblies.Add(Assembly.Load(lRef));
				}

				if (!Array.Exists(lAssemblies[i].GetReferencedAssemblies(), r => r.Name == lEngine))
					continue;

				foreach (Type lType in lAssemblies[i].GetTypes())
				{
					AndroidJavaHandlerAttribute lAttr = lType.GetCustomAttribute<AndroidJavaHandlerAttribute>();
					if (lAttr != null && lAttr.className == lClassName)
					{
						lHandler = Activator.CreateInstance(lType);
						break;
					}
				}
			}

			if (lHandler == null)
				throw new Exception("java.lang.ClassNotFoundException: " + lClassName);
			s_Handlers[lClassName] = lHandler;
			return lHandler;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string lClassName) : base(FindHandler(lClassName))
		{
		}

		/// <summary>
		/// Calls an instance method of the one cached handler, where Unity calls the Java class's
		/// static method.
		/// </summary>
		public void CallStatic(string lMethod, params object[] lArgs)
		{
			Invoke(lMethod, lArgs);
		}

		public T GetStatic<T>(string lField)
		{
			object lValue = m_Handler.GetType().GetField(lField).GetValue(m_Handler);
			if (typeof(T) == typeof(AndroidJavaObject) && !(lValue is AndroidJavaObject))
				lValue = new AndroidJavaObject(lValue);
			return (T)lValue;
		}
	}
}
