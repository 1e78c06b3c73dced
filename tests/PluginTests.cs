/*
 * The plugin's jobs through its own code as the host joins it, then the Wear button's branches.
 * The tests share static state, so they run one at a time and each clears what it made.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using GameNetcodeStuff;
using ModelReplacement;
using ModMenu;
using SkinShared;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FleetwaySkin.Tests;

/// <summary>
/// xUnit makes a new instance for each test, so the folder and player are fresh each time; Dispose
/// undoes the shared static state.
/// </summary>
public class PluginTests : IDisposable
{
    readonly string plugins = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly PlayerControllerB me = new();

    /// <summary>
    /// Press takes the last entry with this tab and label, so after a second Load the newest button
    /// is the one pressed.
    /// </summary>
    static string Wear() => MenuApi.Press("Skins", "Wear Fleetway");

    // BepInEx's part: the plugin made from its dll's place and woken, with ModMenu loaded or not.
    void Load(bool menu = true)
    {
        Paths.PluginPath = plugins;
        // Without this key no menu entries are registered, as the first test checks.
        if (menu) Chainloader.PluginInfos[SkinMenu.ModMenuGuid] = new BepInEx.PluginInfo();
        Chainloader.PluginInfos[PluginInfo.Guid] = new BepInEx.PluginInfo { Location = Path.Combine(plugins, "FleetwaySkin", "FleetwaySkin.dll") };
        // AddComponent runs Awake, and the BaseUnityPlugin constructor reads PluginInfos under the
        // plugin's GUID, so both keys must be set before this line.
        new UnityEngine.GameObject().AddComponent<Plugin>();
    }

    // A round whose rack holds these suits, the local player in the first.
    void Round(params string[] rack)
    {
        StartOfRound.Instance = new StartOfRound { localPlayerController = me };
        foreach (var suit in rack)
        {
            // The suit object isn't kept here: Object's constructor puts it in the scene list,
            // where Dispose finds it again. Its suitID is the index the name is about to take, so
            // the first suit is 0 and the second is 1.
            new UnlockableSuit { suitID = StartOfRound.Instance.unlockablesList.unlockables.Count };
            StartOfRound.Instance.unlockablesList.unlockables.Add(new UnlockableItem { unlockableName = suit });
        }
    }

    public void Dispose()
    {
        // Without this, suits from one test, like the one with suitID 5, would stay in the scene
        // for the next.
        foreach (var suit in UnityEngine.Object.FindObjectsOfType<UnlockableSuit>()) UnityEngine.Object.Destroy(suit);
        StartOfRound.Instance = null;
        Paths.PluginPath = null;
        Chainloader.PluginInfos.Clear();
        MenuApi.Entries.Clear();
        ModelReplacementAPI.Suits.Clear();
        if (Directory.Exists(plugins)) Directory.Delete(plugins, true);
    }

    [Fact]
    public void LoadRegistersTheSuitAndTheWearButtonOnlyWithModMenu()
    {
        Load();
        Assert.Equal(typeof(FleetwayReplacement), ModelReplacementAPI.Suits["Fleetway"]);
        Assert.Equal(("Skins", "Wear Fleetway"), MenuApi.Entries.Select(e => (e.tab, e.label)).Single());
        // Both are cleared so the second Load starts with no entries and no ModMenu key.
        MenuApi.Entries.Clear();
        Chainloader.PluginInfos.Clear();
        Load(menu: false);
        Assert.Empty(MenuApi.Entries);
    }

    [Fact]
    public void TheFleetwaySuitGivesTheFleetwayBody()
    {
        Load();
        Round("Orange suit", "Fleetway");
        // Index 1 is "Fleetway" in this rack, the name BodyOf looks up.
        me.currentSuitID = 1;
        Assert.Equal("fleetway", ModelReplacementAPI.BodyOf(me).replacementModel.name);
    }

    [Fact]
    public void WearPutsThePlayerInTheRackSuit()
    {
        Load();
        Round("Orange suit", "Fleetway");
        Assert.Equal("put on the Fleetway suit", Wear());
        Assert.Equal(1, me.currentSuitID);
    }

    [Fact]
    public void FollowEmotesFlipsTheEntryBothWays()
    {
        var follow = new ConfigEntry<bool>();
        SkinMenu.Register("Fleetway", "Fleetway", follow);
        Assert.Equal("Fleetway turns and lies down with TooManyEmotes emotes", MenuApi.Press("Skins", "Fleetway follows emotes"));
        Assert.True(follow.Value);
        Assert.Equal("Fleetway stays upright during emotes", MenuApi.Press("Skins", "Fleetway follows emotes"));
        Assert.False(follow.Value);
    }

    [Fact]
    public void WearIsBlockedWithItsReasonAndRunsNothing()
    {
        Load();
        // StartOfRound.Instance is still null here, so the first reason is returned.
        Assert.Equal("not in a game", Wear());
        Round("Orange suit");
        Assert.Equal("suit not on the rack (needs More Suits)", Wear());
        Round("Orange suit", "Fleetway");
        me.isPlayerDead = true;
        Assert.Equal("you're dead", Wear());
        // The suit ID is still 0, so the blocked press switched nothing.
        Assert.Equal(0, me.currentSuitID);
        me.isPlayerDead = false;
        me.currentSuitID = 1;
        Assert.Equal("wearing it", Wear());
    }

    [Fact]
    public void TheRackMatchIgnoresSpacesAndCaseAndPassesOverSuitsOutsideTheUnlockables()
    {
        Load();
        // This suit's ID 5 lies past both unlockables; Wear still picks index 1, whose name "fleet
        // WAY" matches Fleetway.
        new UnlockableSuit { suitID = 5 };
        Round("Orange suit", "fleet WAY");
        Assert.Equal("put on the Fleetway suit", Wear());
        Assert.Equal(1, me.currentSuitID);
    }
}
