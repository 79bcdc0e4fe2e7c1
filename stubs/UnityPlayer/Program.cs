// The host's part of the Unity player: a console program that will set the engine stand-in up,
// create the first scene's root object, run the player loop and take typed input.
using System;

namespace UnityPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("UnityPlayer: the engine stand-in is not in place yet.");
            return 0;
        }
    }
}
