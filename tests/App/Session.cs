using elvenex.Helpers;
using Microsoft.AspNetCore.Builder;
using Phone;
using Server;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Tests.App
{
    /// <summary>
    /// A fresh school server on a free port, and the app started on the Phone stand-in against it.
    /// </summary>
    public sealed class Session : IDisposable
    {
        readonly WebApplication server;

        public Session()
        {
            server = Task.Run(() => SchoolServer.Start(new[] { "--port", "0" })).Result;
            Static.BaseUrl = server.Urls.First() + "/";
            Phone = PhoneHost.Start();
        }

        public PhoneHost Phone { get; }

        public string Screen => Phone.Screen();

        public string Do(params string[] commands)
        {
            string screen = null;
            foreach (var command in commands)
                screen = Phone.Do(command);
            return screen;
        }

        public string LogIn(string user, string password) => Do("type username " + user, "type password " + password, "tap Login");

        public void Dispose() => Task.Run(() => server.StopAsync()).Wait();

        /// <summary>
        /// The app's assembly is loaded before Forms (in any test) looks for what assemblies export, so
        /// its dependencies (the credentials store) are found even when Part002's tests ran Forms.Init first.
        /// </summary>
        [ModuleInitializer]
        internal static void LoadApp() => GC.KeepAlive(typeof(elvenex.App).Assembly);
    }
}
