/*
 * Holds one pairing of a SignalR connection id with a Guid that may arrive later. The hub creates
 * each pairing with a null Guid when a connection opens, and fills it in when that connection
 * sends its Guid.
 */
using System;

namespace SignalREvents
{
    public class ClientCoupling
    {
        #region Fields

        private string connectionId;
        
        /// <summary>
        /// Stays null until the connection reports its Guid, so the hub's comparisons against a
        /// Guid never match an entry that has not reported yet.
        /// </summary>
        private Guid? noahClientConnectionGuid;
       
        #endregion

        #region Constructor
        public ClientCoupling(string connectionId, Guid? noahClientConnectionGuid)
        {
            this.connectionId = connectionId;

            this.noahClientConnectionGuid = noahClientConnectionGuid;
        }
        #endregion

        #region Properties
        public string ConnectionId
        {
            get
            {
                return connectionId;
            }
            set
            {
                connectionId = value;
            }

        }

        public Guid? NoahClientConnectionGuid
        {
            get
            {
                return noahClientConnectionGuid;
            }
            set
            {
                noahClientConnectionGuid = value;
            }
        }
        #endregion
    }
}
