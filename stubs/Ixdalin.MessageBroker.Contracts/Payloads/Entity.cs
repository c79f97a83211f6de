// Stand-in for the maker's Ixdalin.MessageBroker.Contracts package (not served): the entity a
// state belongs to.
namespace Ixdalin.MessageBroker.Contracts.Payloads
{
    public class Entity
    {
        public Entity(string sourceId, string divisionId)
        {
            SourceId = sourceId;
            DivisionId = divisionId;
        }

        public string SourceId { get; }
        public string DivisionId { get; }
    }
}
