// The start: it stands in for the Unity engine's scene loading and frame loop. It builds the
// scene, then runs the frames that each line of standard input asks for and shows the result.
using System;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Scene.Play(line);
            Console.Write(Scene.Show());
        }
    }
}
