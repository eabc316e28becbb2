/*
 * Prints the screen, then for each input line runs it and prints any output or the innermost
 * error, then the screen again, until input ends or Application.Quit.
 */
using System;
using UnityEngine;

bool quit = false;
Application.quitting += () => quit = true;
Game.Start();
Console.WriteLine(Game.Screen());
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    try
    {
        string output = Game.Run(line);
        if (output != null)
            Console.WriteLine(output);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
    Console.WriteLine(Game.Screen());
}
