// Stand-in for the phone (stubs/Phone): the command line.
using System;
using System.IO;
using System.Text;

namespace Phone
{
    /// <summary>
    /// dotnet run --project stubs/Phone -- [http://127.0.0.1:5080/] [--data FOLDER]
    /// Starts the app against the address (without one, the app keeps its own addresses), prints
    /// each screen and reads commands from standard input, one per line: tap N [yyyy-MM-dd],
    /// type N text, refresh [N], menu, back, show, quit. The end of the input quits.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = null;
            string data = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                    data = args[++i];
                else if (args[i] == "--help" || args[i] == "-h")
                {
                    Console.WriteLine("usage: Phone [http://127.0.0.1:5080/] [--data FOLDER]");
                    Console.WriteLine("commands: tap N [yyyy-MM-dd] | type N text | refresh [N] | menu | back | show | quit");
                    return 0;
                }
                else
                    address = args[i];
            }

            Console.OutputEncoding = new UTF8Encoding(false);
            var stdout = Console.Out;
            PhoneScreen phone;
            try
            {
                phone = PhoneScreen.Start(address, data, Console.In, stdout).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("phone: the app did not start: " + e.Message);
                return 1;
            }

            // With piped input, the commands are echoed so the output reads as a transcript.
            bool echo = Console.IsInputRedirected;
            using (phone)
            {
                string line;
                while (!phone.HasQuit && (line = Console.In.ReadLine()) != null)
                {
                    if (echo)
                        stdout.WriteLine("> " + line);
                    phone.Run(line);
                }
            }
            return 0;
        }
    }
}
