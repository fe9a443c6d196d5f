using Microsoft.Owin;
using Owin;

namespace SignalREvents
{
    /// <summary>
    /// This class executes first. We are calling the open web interface.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// This function will configure our service when it is started.
        /// </summary>
        /// <param name="app"></param>
        public void Configuration(IAppBuilder app)
        {
            // Maps the SignalR hubs
            app.MapSignalR();
        }
    }
}
