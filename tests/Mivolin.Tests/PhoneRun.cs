using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using CustomerApi;
using Microsoft.AspNetCore.Builder;
using PhoneHost;

namespace Mivolin.Tests
{
    /// <summary>
    /// The customer API stand-in on a free port and the app on the phone stand-in, joined as
    /// PhoneHost joins them, with a new phone data folder (a new install).
    /// </summary>
    public sealed class PhoneRun : IDisposable
    {
        private readonly WebApplication server;

        public PhoneRun()
        {
            server = CustomerApiServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            server.StartAsync().Wait();
            State = CustomerApiServer.State(server);

            Environment.SetEnvironmentVariable("MIVOLIN_CUSTOMER_API", new Uri(CustomerApiServer.Address(server)).Authority);
            Environment.SetEnvironmentVariable("MIVOLIN_STRIPE_API", null);
            Environment.SetEnvironmentVariable("MIVOLIN_PHONE_DATA", Directory.CreateTempSubdirectory().FullName);
        }

        public ApiState State { get; }

        public Phone Phone { get; private set; }

        /// <summary>Starts the app, or starts it again after a quit.</summary>
        public string Start()
        {
            Phone?.Dispose();
            Phone = Phone.Start(PhoneHost.Program.CreateApp);
            return Phone.Show();
        }

        public string Run(string command) => Phone.Run(command);

        public string WaitFor(string text) => Phone.WaitFor(text, TimeSpan.FromSeconds(20));

        /// <summary>Taps the element that takes the tap for the line holding the text: the line itself, or the tappable element or list item it sits in.</summary>
        public string Tap(string text)
        {
            var lines = Phone.Show().Split('\n');
            var at = Array.FindIndex(lines, l => l.Contains(text));
            var indent = lines[at].Length - lines[at].TrimStart().Length;

            for (var i = at; i >= 0; i--)
            {
                var lineIndent = lines[i].Length - lines[i].TrimStart().Length;
                if ((i == at || lineIndent < indent) && (lines[i].Contains("(tap)") || lines[i].Contains("] Item")) || i == at && lines[i].Contains("] Button:"))
                {
                    return Run("tap " + Handle(lines[i]));
                }
            }

            throw new InvalidOperationException($"Nothing takes a tap at \"{text}\".");
        }

        /// <summary>Types into the entry that follows the line holding the text.</summary>
        public string TypeAfter(string text, string value)
        {
            var lines = Phone.Show().Split('\n');
            var entry = lines.Skip(Array.FindIndex(lines, l => l.Contains(text))).First(l => l.Contains("] Entry") || l.Contains("] Editor"));

            return Run($"type {Handle(entry)} {value}");
        }

        private static string Handle(string line) => Regex.Match(line.TrimStart(), @"^\[(.+?\]?)\] ").Groups[1].Value;

        /// <summary>From a new install through the intro and sign-up to home, one wrong code on the way.</summary>
        public string SignUp(string phone, string zip = "98101")
        {
            Start();
            WaitFor("Welcome to Mivolin");
            Run("tap 10");
            Run("tap 10");
            Run("tap 10");
            WaitFor("Your phone number:");
            TypeAfter("Your phone number:", phone);
            TypeAfter("Your zip code:", zip);
            Run("tap nextButton");
            WaitFor("Enter your 6-digit code");

            var code = State.LastCodeSentTo(phone).Value;
            Run("type codeEntry " + (code == 999999 ? 100000 : code + 1));
            WaitFor("Verification code did not match");
            Run("answer OK");
            Run("type codeEntry " + code);
            WaitFor("Your first name:");

            TypeAfter("Your first name:", "Ada");
            TypeAfter("Your last name:", "Lovelace");
            TypeAfter("Your email:", "ada@example.com");
            Run("tap nextButton");

            return WaitFor("Select a Service");
        }

        public void Dispose()
        {
            Phone?.Dispose();
            server.StopAsync().Wait();
        }
    }
}
