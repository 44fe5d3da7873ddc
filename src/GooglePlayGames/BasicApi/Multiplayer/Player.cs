namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Internal representation of a player and their demographics.
    /// </summary>
    public class Player : PlayGamesUserProfile
    {
        /// <summary>
        /// Adds no state of its own; everything is held by PlayGamesUserProfile.
        /// </summary>
        internal Player(string displayName, string playerId,
            string avatarUrl) : base(displayName, playerId, avatarUrl)
        {
        }
    }
}
