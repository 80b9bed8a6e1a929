using System;
using System.IO;

/// <summary>What a call prints to the console (the stand-in's Debug writes there).</summary>
public static class Output
{
	public static string Of(Action action)
	{
		TextWriter before = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(before); }
		return writer.ToString();
	}
}
