using System;
using HidDevice;
namespace Example
{
    // Prints each turn and button press of the knob at args[0] until Enter is pressed
    public class Program
    {
        public static void Main(string[] args)
        {
            PowerMate knob = new PowerMate();
            knob.RotateEvent += (direction, value, lower, upper, speed) => Console.WriteLine(direction + " " + value);
            knob.ButtonEvent += (state, value, lower, upper) => Console.WriteLine(state + " " + value);
            knob.Open(args[0]);
            Console.ReadLine();
            knob.Close();
        }
    }
}
