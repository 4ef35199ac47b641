/*
 * Finds every SelnoRelObject type in the assembly that holds StoreFront and fills each with sample
 * values by reflection. It then checks that the Serialise output, read by MiniJSON and turned back
 * into an object, serialises to the identical text. Fill recurses through public fields and array
 * elements, carrying a depth counter that ends the nesting. Types with a parameterless constructor
 * come back through EvneDorTools.ConvertObject, and the rest through an uninitialised instance and
 * Deserialise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using EvneDor;
using Xunit;

// Job 44: every API class under EvneDor/ round-trips through Serialise, the JSON reader and Deserialise.
public class ServerApiTests
{
	[Fact]
	public void EveryApiClassRoundTripsByItsClassname()
	{
		Type[] lTypes = typeof(EvneDor.Store.Core.StoreFront).Assembly.GetTypes().Where(t => typeof(SelnoRelObject).IsAssignableFrom(t)).ToArray();
		// Requiring at least 80 matches makes a filter that picks up the wrong assembly fail here;
		// the message reports the count found.
		Assert.True(lTypes.Length >= 80, lTypes.Length + " classes");
		foreach (Type t in lTypes)
		{
			string lJson = ((SelnoRelObject)Fill(t, 0)).Serialise();
			Assert.Contains("\"$classname\":\"" + t.FullName + "\"", lJson);
			Dictionary<string, object> lDict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(lJson);
			SelnoRelObject lBack;
			if (t.GetConstructor(Type.EmptyTypes) != null)
				lBack = (SelnoRelObject)EvneDorTools.ConvertObject(lDict);
			else
			{
				// Requests take constructor arguments and are never built from JSON by the client.
				lBack = (SelnoRelObject)RuntimeHelpers.GetUninitializedObject(t);
				// GetUninitializedObject runs no constructor or field initialiser, so anything
				// Deserialise leaves unset shows up in the text comparison.
				lBack.Deserialise(lDict);
			}
			Assert.Equal(t, lBack.GetType());
			Assert.Equal(lJson, lBack.Serialise());
		}
	}

	// Sample values: nested objects and arrays two levels deep, each element its own class.
	private static object Fill(Type t, int depth)
	{
		if (t == typeof(string)) return "s" + depth;
		if (t == typeof(int)) return 7;
		if (t == typeof(long)) return 1700000000000L;
		if (t == typeof(double)) return 2.5;
		if (t == typeof(bool)) return true;
		if (t == typeof(Dictionary<string, object>)) return new Dictionary<string, object>() { { "k", "v" } };
		if (t.IsArray)
		{
			// Below depth 3 an array gets two elements, and from depth 3 on it gets none: a
			// top-level object's array field (depth 1) holds two elements filled at depth 2, while
			// an array field met at depth 3 stays empty.
			Array a = Array.CreateInstance(t.GetElementType(), depth < 3 ? 2 : 0);
			for (int i = 0; i < a.Length; i++)
				a.SetValue(Fill(t.GetElementType(), depth + 1), i);
			return a;
		}
		// Past depth 3 nested objects become null, so a type that contains itself still ends;
		// field types not listed above also get null.
		if (!typeof(SelnoRelObject).IsAssignableFrom(t) || depth > 3)
			return null;
		object o = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
		foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (!f.IsInitOnly && f.DeclaringType.Assembly == t.Assembly)
				f.SetValue(o, Fill(f.FieldType, depth + 1));
		return o;
	}
}
