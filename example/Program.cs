// The example program: boots the game, then runs the commands read from standard input until their end or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Boot();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
            Host.Execute(line);
    }
}
