// Small replacement of the MoonBug debug console library, written for this game: it keeps the
// registered functions and toggles (by slot); the host lists and runs them. Log lines go to the console.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRo.MoonBug
{
	public class Function
	{
		public int Slot;
		public string Label;
		public Action Callback;

		public void Run()
		{
			Callback();
		}
	}

	public class Toggle
	{
		public int Slot;
		public string Label;
		public bool Value;
		public Action<bool> Callback;

		public void Run()
		{
			Value = !Value;
			Callback(Value);
		}
	}
}

public static class MoonBug
{
	public static List<BrivaRo.MoonBug.Function> Functions = new List<BrivaRo.MoonBug.Function>();
	public static List<BrivaRo.MoonBug.Toggle> Toggles = new List<BrivaRo.MoonBug.Toggle>();

	// A slot registered again replaces its entry in place.
	public static void AddFunction(int lSlot, string lLabel, Action lCallback)
	{
		BrivaRo.MoonBug.Function lFunction = new BrivaRo.MoonBug.Function() { Slot = lSlot, Label = lLabel, Callback = lCallback };
		int lIndex = Functions.FindIndex(f => f.Slot == lSlot);
		if(lIndex < 0) {
			Functions.Add(lFunction);
		}else{
			Functions[lIndex] = lFunction;
		}
	}

	public static void AddToggle(int lSlot, string lLabel, bool lValue, Action<bool> lCallback)
	{
		BrivaRo.MoonBug.Toggle lToggle = new BrivaRo.MoonBug.Toggle() { Slot = lSlot, Label = lLabel, Value = lValue, Callback = lCallback };
		int lIndex = Toggles.FindIndex(t => t.Slot == lSlot);
		if(lIndex < 0) {
			Toggles.Add(lToggle);
		}else{
			Toggles[lIndex] = lToggle;
		}
	}

	// lToConsole false keeps the line in the debug console's own log, which is not shown here.
	public static void Log(string lMessage, bool lToConsole = true)
	{
		if(lToConsole) {
			Debug.Log(lMessage);
		}
	}

	public static void LogWarning(string lMessage, bool lToConsole = true)
	{
		if(lToConsole) {
			Debug.LogWarning(lMessage);
		}
	}
}
