using System.Threading.Tasks;

namespace SignalREvents
{
    /// <summary>
    /// Базовый интерфейс для SignalR-хабов, содержащий команды клиенту.
    /// </summary>
    public partial interface IEventHub
    {
        /// <summary>
        /// Отправить событие.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        Task SendEvent(string message);

        /// <summary>
        /// Отправить серверный Guid подключения.
        /// </summary>
        Task SendConnectionGuid(System.Guid connectionGuid);
    }
}
