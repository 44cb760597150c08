// The host's console program: `dotnet run --project host [LEVEL] < commands`. The optional
// argument names a level prefab (Level1..Level5) to play as the designer's test level.
using System;

namespace QuickGolf.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var game = new Game(args.Length > 0 ? args[0] : null);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    game.Execute(line);
                }
                catch (Exception e)
                {
                    Console.Out.WriteLine("ERROR: " + e);
                }
            }
            game.Quit();
        }
    }
}
