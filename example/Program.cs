using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part on a console. It boots the engine's stand-in, lays out the scene,
/// then runs one command a line from stdin.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.RealTime = true;
        Host.Boot(typeof(MathCalculation).Assembly, GameScene.Build);
        string line;
        while ((line = Console.ReadLine()) != null)
            Commands.Run(line);
    }
}
