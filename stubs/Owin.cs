// Stand-in for OWIN (Owin and Microsoft.Owin): the strong-named Owin 1.0 that they need is not served
// here. It holds only what Startup and the start call, and no HTTP server.
using Owin;

namespace Owin
{
    /// <summary>
    /// The application builder that an OWIN host hands to Startup.
    /// </summary>
    public interface IAppBuilder
    {
    }

    /// <summary>
    /// Maps SignalR into an application.
    /// </summary>
    public static class OwinExtensions
    {
        /// <summary>
        /// Maps the hubs. The start hands each call to the hub itself, so the builder is handed back as it is.
        /// </summary>
        /// <param name="builder">The application builder.</param>
        public static IAppBuilder MapSignalR(this IAppBuilder builder)
        {
            return builder;
        }
    }
}

namespace Microsoft.Owin.Builder
{
    /// <summary>
    /// The builder that the start hands to Startup.
    /// </summary>
    public class AppBuilder : IAppBuilder
    {
    }
}
