using Microsoft.AspNet.SignalR;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SignalREvents
{
    /// <summary>
    /// The event hub
    /// </summary>
    public class EventHub : Hub<IEventHub>
    {
        #region Fields

        /// <summary>
        /// Hub instances are created per call, so sends made outside the calling connection go
        /// through this one context.
        /// </summary>
        private static IHubContext context;
        /// <summary>
        /// Shared by every hub instance and thread; each read or change of the list is done under
        /// clientsLock.
        /// </summary>
        private static List<ClientCoupling> clients;
        private static Object clientsLock;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventHub"/> class.
        /// </summary>
        public EventHub()
            : base()
        {
        }

        /// <summary>
        /// Runs once before first use, so the context, list and lock exist before any connection is
        /// handled.
        /// </summary>
        static EventHub()
        {
            context = GlobalHost.ConnectionManager.GetHubContext<EventHub>();

            clients = new List<ClientCoupling>();
            clientsLock = new object();
        }

        #endregion

        /// <summary>
        /// Acts only when an entry already holds this guid; an unknown guid does nothing. The beat
        /// goes to that entry's connection, which need not be the caller.
        /// </summary>
        public void AddNoahClient(Guid connectionGuid)
        {
            lock (clientsLock)
            {
                var client = clients.Where(c => c.NoahClientConnectionGuid == connectionGuid).FirstOrDefault();
                if (client != null)
                {
                    client.NoahClientConnectionGuid = connectionGuid;
                    context.Clients.Client(client.ConnectionId).ClientConnectionBeatReceived();
                }
            }
        }

        /// <summary>Called when a new connection is made to the <see cref="T:Microsoft.AspNet.SignalR.Hub" />.</summary>
        /// <returns>A <see cref="T:System.Threading.Tasks.Task" />.</returns>
        public override Task OnConnected()
        {
            // The entry starts without a guid and is paired later through SendConnectionGuid.
            string connectionId = this.Context.ConnectionId;

            lock (clientsLock)
            {
                clients.Add(new ClientCoupling(connectionId, null));
            }

            ///This will send a request to the client for the client GUID
            context.Clients.Client(connectionId).ClientConnectionGuidRequest();

            return base.OnConnected();
        }


        /// <summary>
        /// A connection that is not in the list is ignored, so the guid is dropped. A repeated call
        /// overwrites the stored guid.
        /// </summary>
        public void SendConnectionGuid(Guid connectionGuid)
        {
         
            ///Lets find the client in our list. Is this the first time they are registering with the hub?
            ClientCoupling client = null;

            string connectionId = this.Context.ConnectionId;

            lock (clientsLock)
            {
                client = clients.Where(c => c.ConnectionId == connectionId).FirstOrDefault();
            }

            ///Thread-safe first check. deviceGuid has been passed in and client with this connectionId is in the list
            if (client != null)
            {
                lock (clientsLock)
                {
                    client.NoahClientConnectionGuid = connectionGuid;
                }

                ///We are done here! Successfully added connectionGuid to device and paired it up with the correct connectionId
                return;
            }
        }


        /// <summary>
        /// A caller already in the list causes nothing here; only an unlisted caller reaches
        /// AddNoahClient.
        /// </summary>
        public void SendEvent(dynamic noahClient, Guid connectionGuid, string message)
        {
            ClientCoupling client = null;

            string connectionId = this.Context.ConnectionId;

            #region does client exist in list of clients

            lock (clientsLock)
            {
                client = clients.Where(c => c.ConnectionId == connectionId).FirstOrDefault();
            }

            #endregion

            ///Thread-safe first check. 
            if (client == null)
            {
                // AddNoahClient matches by guid rather than connection id, so the beat goes to
                // whichever entry holds this guid.
                this.AddNoahClient(connectionGuid);
            }


        }

        public override Task OnReconnected()
        {
            return base.OnReconnected();
        }

        public void RemoveNoahClient(dynamic noahClient, Guid connectionGuid)
        {
            ClientCoupling client = null;

            string connectionId = this.Context.ConnectionId;

            #region does client exist in our list of clients

            lock (clientsLock)
            {
                client = clients.Where(p => p.ConnectionId == connectionId).FirstOrDefault();
            }

            #endregion

            // An unknown caller gets no reply and nothing is removed.
            if (client != null)
            {
                lock (clientsLock)
                {
                    clients.Remove(client);
                }

                // The entry is already gone, so a failed send is only logged and not rethrown.
                try
                {
                    context.Clients.Client(connectionId).RemoveNoahClientReceived();
                }
                catch ( Exception e)
                {
                    var log = LogManager.GetLogger(typeof(EventHub));
                    log.Error(e);
                }
            }

            
            
        }

        public override Task OnDisconnected(bool stopCalled)
        {
            lock (clientsLock)
            {
                clients.RemoveAll(c => c.ConnectionId == this.Context.ConnectionId);
            }

            return base.OnDisconnected(stopCalled);
        }
    }
}
