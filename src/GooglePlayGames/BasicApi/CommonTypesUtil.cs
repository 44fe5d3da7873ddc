namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Utilities for common type handling.
    /// </summary>
    public class CommonTypesUtil
    {
        /// <summary>
        /// Determines if the status is considered a success.
        /// </summary>
        /// <returns>True if status is success. False otherwise.</returns>
        /// <param name="status">Status.</param>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Only positive ResponseStatus values count as success; zero and negative values count
            // as failures.
            return status > 0;
        }
    }
}
