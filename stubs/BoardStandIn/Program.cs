// Stand-in for the intercom boards (a device this machine lacks): the console program that starts
// the emulated boards of StandIn.cs and prints what each receives.
using System;
using System.Threading;

namespace BoardStandIn
{
    static class Program
    {
        /// <summary>
        /// Starts the boards and prints them. Standard input takes "drop ip" (the board at ip closes
        /// its connections) and "quit"; once it ends, the boards run until the program is stopped.
        /// </summary>
        static void Main()
        {
            using (StandIn standIn = new StandIn(Console.Out, StandIn.DefaultBoards()))
            {
                Console.WriteLine("Board stand-in, boards (type, MAC, IP):");
                foreach (Board board in standIn.Boards)
                    Console.WriteLine("  " + board);
                Console.WriteLine("Commands: drop <ip>, quit");
                string line;
                while ((line = Console.ReadLine()) != "quit")
                {
                    if (line == null)
                        Thread.Sleep(Timeout.Infinite);
                    else if (line.StartsWith("drop "))
                        standIn.Drop(line.Substring(5).Trim());
                }
            }
        }
    }
}
