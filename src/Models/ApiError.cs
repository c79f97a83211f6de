using System;
using System.Text.Json.Serialization;

namespace Ixdalin.States.Api.Models
{
    /// <summary>
    /// Code is the HTTP status the response goes back with.
    /// </summary>
    public class ApiError
    {
        public int Code { get; set; }
        [JsonIgnore]
        public Exception Exception { get; set; }
        public string Message { get; set; }
    }
}
