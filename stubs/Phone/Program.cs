// Stand-in for the phone: starts the app on the console and takes the user's typed taps.
using System;

namespace JalsaNo.Phone
{
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine("Type a control's number to tap it, a number and text to type or pick, menu, menu N, back or quit.");
            var phone = new Phone(Console.Out);
            phone.Start();
            while (true)
            {
                Console.Write("> ");
                string line = Console.ReadLine();
                if (line == null || !phone.Input(line))
                {
                    return;
                }
            }
        }
    }
}
