// Stand-in for the maker's Ixdalin.MessageBroker.Contracts package (not served): an incoming
// event, named only by interfaces that nothing calls, so it carries no members.
namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    public class AmsEvent
    {
    }
}
