/*
 * Register adds the menu entries, and their callbacks reach the game again on every use. Blocked
 * and Wear both find the rack suit through Rack, which matches unlockable names with Key. Blocked
 * returns a reason string, or null when the suit can be worn. The optional toggle reads and writes
 * the given config entry directly.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using BepInEx.Configuration;
using BepInEx.Bootstrap;
using GameNetcodeStuff;
using ModMenu;

namespace SkinShared;

// The ModMenu integration is optional and code-isolated: this class is only ever
// JITed by Register, called from Awake inside a MenuInstalled check, so without ModMenu no
// ModMenu type is ever loaded or resolved. It adds a "Skins" tab to the menu.
internal static class SkinMenu
{
    internal const string ModMenuGuid = "zenlebex.lethalcompany.modmenu";
    const string Tab = "Skins";

    /// <summary>
    /// Chainloader.PluginInfos is keyed by plugin GUID. The soft dependency on the calling plugin
    /// makes ModMenu load first when it is present.
    /// </summary>
    internal static bool MenuInstalled => Chainloader.PluginInfos.ContainsKey(ModMenuGuid);

    /// <summary>
    /// NoInlining keeps Register from being inlined into Awake, so ModMenu types are resolved only
    /// when Register itself is compiled.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Register(string suitName, string who, ConfigEntry<bool> followEmotes = null)
    {
        // Blocked and Wear are passed as callbacks, so they check the current game state each time
        // the menu calls them, not at registration.
        MenuApi.Button(Tab, $"Wear {who}",
            () => Wear(suitName, who),
            false, false,
            () => Blocked(suitName),
            $"puts on the \"{suitName}\" suit from the rack; everyone sees it");

        // Only when the skin passes a FollowEmotes setting.
        if (followEmotes != null)
        {
            MenuApi.Toggle(Tab, $"{who} follows emotes",
                () => followEmotes.Value,
                (on) =>
                {
                    followEmotes.Value = on;
                    return on
                        ? $"{who} turns and lies down with TooManyEmotes emotes"
                        : $"{who} stays upright during emotes";
                },
                false, false,
                null,
                "FollowEmotes, saved in the config; only on your game");
        }
    }

    static PlayerControllerB Me => StartOfRound.Instance != null ? StartOfRound.Instance.localPlayerController : null;

    /// <summary>
    /// Normalises names for matching, for example "Fleetway Suit" becomes "fleetwaysuit"; null
    /// becomes "".
    /// </summary>
    static string Key(string s) => (s ?? "").Replace(" ", "").ToLowerInvariant();

    // The suit on the rack whose unlockable name matches suitName, ignoring spaces and case.
    static UnlockableSuit Rack(string suitName)
    {
        var sor = StartOfRound.Instance;
        if (sor == null || sor.unlockablesList == null) return null;
        var unlockables = sor.unlockablesList.unlockables;
        var want = Key(suitName);
        // The suitID bounds check guards the index into unlockables. FirstOrDefault gives null
        // when no suit in the scene matches.
        return UnityEngine.Object.FindObjectsOfType<UnlockableSuit>().FirstOrDefault(s =>
            s != null && s.suitID >= 0 && s.suitID < unlockables.Count &&
            Key(unlockables[s.suitID].unlockableName) == want);
    }

    static string Blocked(string suitName)
    {
        var me = Me;
        if (me == null) return "not in a game";
        if (me.isPlayerDead) return "you're dead";
        var suit = Rack(suitName);
        if (suit == null) return "suit not on the rack (needs More Suits)";
        // Returns this when the player's current suit is already the rack suit.
        if (me.currentSuitID == suit.suitID) return "wearing it";
        return null; // available
    }

    // Puts the local player in the suit from the rack.
    static string Wear(string suitName, string who)
    {
        var suit = Rack(suitName);
        // Returns null, with no message, when the suit or the local player is gone.
        if (suit == null || Me == null) return null;
        suit.SwitchSuitToThis(Me);
        return $"put on the {who} suit";
    }
}
