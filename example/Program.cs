using System;
using System.Globalization;

// Reads one input line a frame from standard input (see the README), prints what the scripts
// computed after each, and at the end the debug text.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        Console.WriteLine(scene.Run(line));
    }
    catch (FormatException e)
    {
        Console.Error.WriteLine(e.Message);
    }
}
Console.WriteLine("Debug text:");
Console.WriteLine(scene.Text.text);
