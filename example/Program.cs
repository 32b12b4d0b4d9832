// The start: plays the engine's part from the Splash scene on, then takes typed lines from standard input.
using System;
using UnityEngine;

Scenes.Register();
Engine.Start("Splash");
Engine.Run(1f);
Console.WriteLine("Ready. Type Name.Member args, wait S or show.");
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        Console.Write(Host.Do(line));
    }
    catch (Exception error)
    {
        Console.WriteLine("Error: " + (error.InnerException ?? error).Message);
    }
}
