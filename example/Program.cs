// The example: does the engine's part. Builds the scene named first (menu by default) and runs it, one
// command a line from standard input; --handheld makes taps touches.
using System;
using System.Linq;

var handheld = args.Contains("--handheld");
Host.Start(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "menu", handheld);
string line;
while ((line = Console.ReadLine()) != null)
{
	if (Console.IsInputRedirected)
		Console.WriteLine("> " + line);
	try
	{
		Host.Do(line);
	}
	catch (Exception e)
	{
		Console.WriteLine("Error: " + e.GetBaseException().Message);
	}
}
