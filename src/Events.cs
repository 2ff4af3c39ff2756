/*
 * Declares the Events namespace with an empty internal marker class.
 */
namespace Events
{
    internal static class EventsNamespace { }
}
