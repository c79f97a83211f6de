/*
 * Turns query cursors into opaque strings by encoding their text as UTF-8 and then base 64.
 * Integers are first written with the invariant culture, so EncodeInt(42) gives "NDI=".
 */
using System;
using System.Globalization;
using System.Text;

namespace Ixdalin.States.Api.Application.Services.Queries
{
    /// <summary>
    /// Encodes a cursor as the base 64 of its text.
    /// </summary>
    internal class Base64CursorTransform : ICursorTransform
    {
        public string EncodeString(string cursorObject) => Convert.ToBase64String(Encoding.UTF8.GetBytes(cursorObject));

        public string DecodeString(string cursorValue) => Encoding.UTF8.GetString(Convert.FromBase64String(cursorValue));

        public string EncodeInt(int cursorObject) => EncodeString(cursorObject.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Input that is not base 64 throws FormatException, and decoded text that is not a valid
        /// Int32 makes int.Parse throw.
        /// </summary>
        public int DecodeInt(string cursorValue) => int.Parse(DecodeString(cursorValue), CultureInfo.InvariantCulture);
    }
}
