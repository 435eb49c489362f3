/*
 * Reads an optional --prefs value and the --no-video flag, builds an Interpreter from them, and
 * feeds it each UTF-8 input line until it returns false or input ends.
 */
using System;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Console.InputEncoding = Encoding.UTF8;
        string prefs = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
        }
        Interpreter interpreter = new Interpreter(prefs, Array.IndexOf(args, "--no-video") >= 0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!interpreter.Execute(line)) break;
        }
    }
}
