using System.Text.RegularExpressions;

namespace Ixdalin.States.Domain.AggregatesModel.StatesAggregate
{
    /// <summary>
    /// The values a state type accepts, as a regular expression that must match the whole value.
    /// </summary>
    public class StateValueType
    {
        public string Pattern { get; set; }

        public bool Validate(string value) => value != null && Regex.IsMatch(value, $@"\A(?:{Pattern})\z");
    }
}
