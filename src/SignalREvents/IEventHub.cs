/*
 * Lists the calls the server can make on connected clients through the typed hub. The hub's code
 * calls ClientConnectionGuidRequest when a client connects, ClientConnectionBeatReceived when a
 * stored Guid matches, and RemoveNoahClientReceived after removing a pairing.
 */
using System;
using System.Threading.Tasks;

namespace SignalREvents
{
    public partial interface IEventHub
    {
        #region Interface Methods

        Task ClientConnectionBeatReceived();

        Task ClientConnectionGuidRequest();

        Task ClientConnectionGuidReceived(Guid connectionGuid);


        Task SendMessageToWebClients(string message);

        Task KeySwitchReceived(string message);

        Task RelaySwitchReceived(string message);

        Task SubscriberReceived(string message);

        Task PresetReceived(string message);

        Task RebootReceived(string message);

        Task NoahClientRequest(string connectionId);

        Task NoahClientReceived(string noahClient);

        Task RemoveNoahClientReceived();

        #endregion
    }
}
