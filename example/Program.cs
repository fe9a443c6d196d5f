using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.Owin.Builder;
using SignalREvents;
using System;
using System.Linq;
using System.Reflection;

namespace Example
{
    /// <summary>
    /// The start: does an OWIN host's part, then serves the calls read from standard input, one a line,
    /// as SignalR would deliver them to the hub.
    /// </summary>
    public static class Program
    {
        #region Methods

        /// <summary>
        /// Configures the service through Startup, then runs each line on a new EventHub until the input ends.
        /// </summary>
        public static void Main()
        {
            new Startup().Configuration(new AppBuilder());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Call(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception e)
                {
                    // As SignalR answers a failed call with an error and serves on.
                    Console.Error.WriteLine(e.GetBaseException().Message);
                }
            }
        }

        /// <summary>
        /// Runs one line, "connection id, call, arguments", on a hub whose Context carries the connection id.
        /// </summary>
        private static void Call(string[] words)
        {
            if (words.Length < 2)
            {
                throw new FormatException("Expected: <connection id> <call> [<arg> ...]");
            }

            var hub = new EventHub { Context = new HubCallerContext(words[0]) };
            switch (words[1])
            {
                case "connect":
                    hub.OnConnected();
                    return;
                case "reconnect":
                    hub.OnReconnected();
                    return;
                case "disconnect":
                    hub.OnDisconnected(true);
                    return;
            }

            MethodInfo method = typeof(EventHub).GetMethod(words[1]) ?? throw new MissingMethodException(nameof(EventHub), words[1]);
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != words.Length - 2)
            {
                throw new ArgumentException($"{words[1]} takes {parameters.Length} arguments.");
            }

            method.Invoke(hub, parameters.Select(p => p.ParameterType == typeof(Guid)
                ? (object)Guid.Parse(words[p.Position + 2])
                : words[p.Position + 2]).ToArray());
        }

        #endregion
    }
}
