using System;
using System.IO;
using UnityEngine;

// The start: reads the typed commands of GUIDE.md from standard input (or from --file F) and prints the answers.
public static class Program
{
	public static int Main(string[] args)
	{
		TextReader lInput = Console.In;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--file")
			{
				lInput = new StreamReader(args[++i]);
			}
		}
		Host.Start(args);
		string lLine;
		while (!Host.Quit && (lLine = lInput.ReadLine()) != null)
		{
			string lOut = Host.Run(lLine);
			if (lOut.Length > 0)
			{
				Console.WriteLine(lOut);
			}
		}
		if (!Host.Quit)
		{
			Host.Stop();
		}
		return 0;
	}
}
