// Stand-in for the maker's Ixdalin.MessageBroker.Contracts package (not served): a command to
// update an entity's state, named only by an interface that nothing calls, so it carries no members.
namespace Ixdalin.MessageBroker.Contracts.Commands.States
{
    public interface IUpdateEntityStateCommand
    {
    }
}
