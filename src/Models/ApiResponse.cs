/*
 * Carries the result that commands return and that the controller turns into the HTTP status and
 * body. The failure factories set only Error, so Successful stays false.
 */
using System;
using System.Net;

namespace Ixdalin.States.Api.Models
{
    /// <summary>
    /// Outcome of a command. Error is set only when Successful is false.
    /// </summary>
    public class ApiResponse
    {
        public bool Successful { get; set; }
        public ApiError Error { get; set; }

        /// <summary>
        /// Builds a new instance on every read, so no caller can change a shared success value.
        /// </summary>
        public static ApiResponse Success => new ApiResponse { Successful = true };

        public static ApiResponse Failed(HttpStatusCode code, string message) =>
            new ApiResponse { Error = new ApiError { Code = (int)code, Message = message } };

        public static ApiResponse<T> Failed<T>(HttpStatusCode code, string message) =>
            new ApiResponse<T> { Error = new ApiError { Code = (int)code, Message = message } };

        /// <summary>
        /// The message is taken from the exception and is null when the exception is null.
        /// </summary>
        public static ApiResponse Failed(int code, Exception exception) =>
            new ApiResponse { Error = new ApiError { Code = code, Exception = exception, Message = exception?.Message } };
    }

    public class ApiResponse<T> : ApiResponse
    {
        public T Payload { get; set; }
    }
}
