// The start: `dotnet run --project host [--prefs FILE]`, then one command a line on standard input.
using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Runs the game as a text console: after booting with the prefs file and printing the state
    /// around a first Engine.Run(5f), it passes each input line to Game.Do, reports scene changes,
    /// and saves PlayerPrefs when input ends or a quit is requested.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = System.IO.Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
            // A trailing --prefs with no value is ignored, and if --prefs is given twice the last
            // one wins.
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--prefs") prefs = args[i + 1];
            if (Array.IndexOf(args, "--log") >= 0) Engine.log = Console.Out;
            Game.Boot(prefs);
            UnityEngine.Random.InitState(Environment.TickCount);
            Console.Write(Game.Show());
            Engine.Run(5f);
            Console.Write(Game.Show());
            int scene = Application.loadedLevel;
            string line;
            while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
            {
                Console.Write(Game.Do(line));
                if (Application.loadedLevel != scene) { scene = Application.loadedLevel; Console.WriteLine("(scene " + scene + " loaded)"); }
            }
            PlayerPrefs.Save();
            return 0;
        }
    }
}
