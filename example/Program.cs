using System;

//The start: builds the scene, runs its first frame, then reads typed lines until QuitGame or the end of the input
//After each line it prints the screen, and a blank line
Scene scene = new Scene(args.Length > 0 ? int.Parse(args[0]) : null);
// Start already ran in the Scene constructor, so this is the first Update, before any line is
// read.
scene.Frame();
Console.WriteLine(scene.Screen() + Environment.NewLine);
string line;
while ((line = Console.ReadLine()) != null)
{
    string message = scene.Input(line);
    if (message != null)
    {
        Console.WriteLine(message);
    }
    Console.WriteLine(scene.Screen() + Environment.NewLine);
}
