// Stand-in for the Unity player: `dotnet run --project stubs/Player -- [--data DIR] [--seconds N] [--battle]`.
using System;
using UnityEngine;

namespace UnityPlayer
{
	static class Program
	{
		static int Main(string[] args)
		{
			var options = new StartOptions();
			// Runs a fixed span of simulated time, 30 seconds unless --seconds is given, then
			// exits.
			float seconds = 30;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length)
					options.DataFolder = args[++i];
				else if (args[i] == "--seconds" && i + 1 < args.Length)
					seconds = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
				else if (args[i] == "--battle")
					options.GoBattle = true;
				else
				{
					Console.Error.WriteLine("usage: Player [--data DIR] [--seconds N] [--battle]");
					return 2;
				}
			}
			using (var game = GameStart.Start(options))
			{
				Console.WriteLine("Data folder " + game.DataFolder + ", game server " + game.Server.BaseUrl);
				Engine.RunSeconds(seconds);
			}
			return 0;
		}
	}
}
