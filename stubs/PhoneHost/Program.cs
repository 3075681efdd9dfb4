// Part of the phone stand-in: the console program. It reads commands from stdin, one a line,
// and prints the screen after each.

using System;
using System.IO;

using Xamarin.Forms;

namespace PhoneHost
{
    /// <summary>The phone as a console program.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Phone started;
            try
            {
                started = Phone.Start(CreateApp);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The app did not start: " + e);
                return 1;
            }
            using (Phone phone = started)
            {
                Console.WriteLine(phone.Show());
                Repl(phone, Console.In, Console.Out, Console.IsInputRedirected);
            }
            return 0;
        }

        // ==================================================================================
        // THE APP: the one app-specific place. It runs on the phone's UI thread when the phone
        // starts. Register the services the platform project would (Phone.Register<T>(...)),
        // hook the popup stand-in (phone.TopOverlay, phone.CloseOverlay), and make the app.
        // ==================================================================================

        /// <summary>Makes the app that the phone runs.</summary>
        public static Application CreateApp(Phone phone)
        {
            throw new NotImplementedException(
                "PhoneHost.Program.CreateApp: the app is not hooked up yet; return new CustomerApp.App() here after its setup.");
        }

        /// <summary>Runs commands until "quit" or the end of the input, writing the screen after each.</summary>
        public static void Repl(Phone phone, TextReader input, TextWriter output, bool echo)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (echo)
                {
                    output.WriteLine("> " + line);
                }
                if (line == "quit")
                {
                    break;
                }
                try
                {
                    output.WriteLine(phone.Run(line));
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException)
                {
                    output.WriteLine("! " + e.Message);
                    output.WriteLine(phone.Show());
                }
            }
        }
    }
}
