// The start: plays the host for the game's scripts. Builds the level, then reads one command a line
// from standard input until the input ends or the game quits. See README.md for the commands.
using System;
using UnityEngine;

bool quit = false;
Application.quitting += () => quit = true;
Host.Start();

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    try
    {
        Host.Apply(line);
    }
    catch (Exception e) when (e is NullReferenceException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
    {
        Console.WriteLine("Cannot do that: " + line);
    }
}
