namespace Ixdalin.States.Api.Application.Services.Queries
{
    /// <summary>
    /// Interface that transforms cursor.
    /// </summary>
    public interface ICursorTransform
    {
        /// <summary>
        /// Converts the string to opaque base 64 string.
        /// </summary>
        /// <param name="cursorObject">cursor string</param>
        /// <returns>base 64 string</returns>
        string EncodeString(string cursorObject);

        /// <summary>
        /// Converts the string back to the original string.
        /// </summary>
        /// <param name="cursorValue"></param>
        /// <returns></returns>
        string DecodeString(string cursorValue);

        /// <summary>
        /// Converts the cursor object to opaque base 64 string.
        /// </summary>
        /// <param name="cursorObject">cursor object</param>
        /// <returns>base 64 string</returns>
        string EncodeInt(int cursorObject);

        /// <summary>
        /// Converts the cursor back to the original cursor.
        /// </summary>
        /// <param name="cursorValue"></param>
        /// <returns></returns>
        int DecodeInt(string cursorValue);
    }
}
