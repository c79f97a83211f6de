using System.Collections.Generic;

namespace Ixdalin.States.Domain.AggregatesModel.StatesAggregate
{
    /// <summary>
    /// A kind of state. A value is accepted when any one of its value types validates it.
    /// </summary>
    public class StateType
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<string> Categories { get; set; } = new List<string>();
        public List<string> Tags { get; set; } = new List<string>();
        public List<StateValueType> StateValueTypes { get; set; } = new List<StateValueType>();
    }
}
