// The example host: it does the engine's part. It reads commands from the file named as its argument,
// or from standard input, one a line (see Commands.cs), and prints what the game shows.
using System;
using System.IO;

public static class Program
{
	public static int Main (string[] args) {
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null) {
			try {
				Commands.run(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}
}
