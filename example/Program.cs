/*
 * Runs one typed command per line until input ends or the game quits.
 */
using System;
using UnityEngine;

var game = new Game();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    game.Run(line);
}
