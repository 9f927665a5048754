// The start: dotnet run --project example [WIDTHxHEIGHT] [MEDIA_URL], then taps on standard input, one a line.
using System;

string[] size = (args.Length > 0 ? args[0] : "2048x1536").Split('x');
Host.Start(int.Parse(size[0]), int.Parse(size[1]), args.Length > 1 ? args[1] : null);
for (string line = ""; line != null; line = Console.ReadLine()?.Trim())
{
    if (line != "") Host.Run(line);
    Console.WriteLine("--- screen ---");
    Console.WriteLine(string.Join(Environment.NewLine, Host.Screen()));
}
