using System;
using System.IO;

public static class Program
{
    // Starts the game at the splash screen and feeds it standard input, one event a line.
    public static void Main()
    {
        string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        Host host = new Host(Path.Combine(folder, "PlayerPrefs.txt"));
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(host.Step(line));
        }
    }
}
