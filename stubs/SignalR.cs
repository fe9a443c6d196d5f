// Stand-in for ASP.NET SignalR 2 (Microsoft.AspNet.SignalR.Core): it needs the strong-named Owin 1.0,
// which is not served here. It holds only the members that EventHub and the start call, with no HTTP
// server and no wire protocol: a call on a client is written to standard output.
using System;
using System.Dynamic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
    /// <summary>
    /// A hub whose calls on clients are those of <typeparamref name="T"/>.
    /// </summary>
    public abstract class Hub<T> where T : class
    {
        #region Properties

        /// <summary>
        /// The caller's context, set by the host before each call.
        /// </summary>
        public HubCallerContext Context { get; set; }

        #endregion

        #region Methods

        /// <summary>Called when a new connection is made to the hub.</summary>
        public virtual Task OnConnected()
        {
            return Task.CompletedTask;
        }

        /// <summary>Called when a connection comes back after it was lost.</summary>
        public virtual Task OnReconnected()
        {
            return Task.CompletedTask;
        }

        /// <summary>Called when a connection ends.</summary>
        public virtual Task OnDisconnected(bool stopCalled)
        {
            return Task.CompletedTask;
        }

        #endregion
    }

    /// <summary>
    /// Reaches the clients of a hub from outside a call.
    /// </summary>
    public interface IHubContext
    {
        IHubConnectionContext<dynamic> Clients { get; }
    }

    /// <summary>
    /// Holds the connection manager.
    /// </summary>
    public static class GlobalHost
    {
        public static ConnectionManager ConnectionManager { get; } = new ConnectionManager();
    }

    /// <summary>
    /// Hands out hub contexts.
    /// </summary>
    public class ConnectionManager
    {
        /// <summary>
        /// Gets the context of the hub <typeparamref name="T"/>.
        /// </summary>
        public IHubContext GetHubContext<T>()
        {
            return new HubContext();
        }
    }
}

namespace Microsoft.AspNet.SignalR.Hubs
{
    /// <summary>
    /// Tells a hub who made the current call.
    /// </summary>
    public class HubCallerContext
    {
        public HubCallerContext(string connectionId)
        {
            this.ConnectionId = connectionId;
        }

        public string ConnectionId { get; }
    }

    /// <summary>
    /// Picks the clients that a call goes to.
    /// </summary>
    public interface IHubConnectionContext<T>
    {
        T Client(string connectionId);
    }

    /// <summary>
    /// The context of a hub: its clients are the proxies of their connections. (C# lets no class
    /// implement an interface of dynamic, so it implements the same one of object.)
    /// </summary>
    internal class HubContext : IHubContext, IHubConnectionContext<object>
    {
        public IHubConnectionContext<dynamic> Clients => this;

        public object Client(string connectionId)
        {
            return new ClientProxy(connectionId);
        }
    }

    /// <summary>
    /// Delivers any call made on it to one connection by writing the line
    /// "connection id &lt;- Method(arg, ...)" to standard output.
    /// </summary>
    public class ClientProxy : DynamicObject
    {
        private readonly string connectionId;

        public ClientProxy(string connectionId)
        {
            this.connectionId = connectionId;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            Console.WriteLine($"{this.connectionId} <- {binder.Name}({string.Join(", ", args)})");
            result = Task.CompletedTask;
            return true;
        }
    }
}
