/*
 * Wraps a user profile as a multiplayer player by passing its display name, id and avatar URL
 * straight to the base profile; only code in the same assembly can create one.
 */
using GooglePlayGames.Native;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Player : PlayGamesUserProfile
    {
        internal Player(string displayName, string playerId, string avatarUrl)
            : base(displayName, playerId, avatarUrl)
        {
        }
    }
}
