// Stand-ins for the phone plug-ins: the vibrator prints its pulse; of the Facebook SDK the game
// imports the namespace alone.
using System;

public static class Vibration
{
    public static void Vibrate(long milliseconds) { Console.WriteLine("vibrate: " + milliseconds + " ms"); }
}

namespace Facebook.Unity { }
