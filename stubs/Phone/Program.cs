// Stand-in for the phone that runs the app: starts it, prints each screen as text and takes the
// user's commands, one a line, from standard input (see README).
using System;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            var phone = PhoneHost.Start();
            Console.WriteLine(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                Console.WriteLine(phone.Do(line));
            }
        }
    }
}
