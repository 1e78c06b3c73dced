/*
 * The start: does the host's part on the stand-ins in stubs/ and no more. BepInEx loads the plugin
 * from PLUGINS_FOLDER, More Suits fills the rack, and the player presses "Wear Fleetway".
 * Usage: dotnet run --project example -- PLUGINS_FOLDER
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using GameNetcodeStuff;
using ModelReplacement;
using ModMenu;
using UnityEngine;

var plugins = Path.GetFullPath(args[0]);

// BepInEx: ModMenu is loaded, and the plugin is made from its dll's place and woken.
Paths.PluginPath = plugins;
Chainloader.PluginInfos["zenlebex.lethalcompany.modmenu"] = new PluginInfo();
Chainloader.PluginInfos[FleetwaySkin.PluginInfo.Guid] = new PluginInfo { Location = Path.Combine(plugins, "FleetwaySkin", "FleetwaySkin.dll") };
new GameObject().AddComponent<FleetwaySkin.Plugin>();

// More Suits: a suit the game always has, then one for each PNG in any moresuits folder.
var round = new StartOfRound();
var suits = Directory.GetDirectories(plugins, "moresuits", SearchOption.AllDirectories)
    .SelectMany(dir => Directory.GetFiles(dir, "*.png")).Select(Path.GetFileNameWithoutExtension).Prepend("Orange suit");
foreach (var suit in suits)
{
    new UnlockableSuit { suitID = round.unlockablesList.unlockables.Count };
    round.unlockablesList.unlockables.Add(new UnlockableItem { unlockableName = suit });
}
Console.WriteLine($"Rack: {string.Join(", ", round.unlockablesList.unlockables.Select(u => u.unlockableName))}");

// The player: one press before any round, then two in a round, wearing the first suit.
Console.WriteLine($"Wear Fleetway: {MenuApi.Press("Skins", "Wear Fleetway")}");
StartOfRound.Instance = round;
var me = round.localPlayerController = new PlayerControllerB();
Console.WriteLine($"Wear Fleetway: {MenuApi.Press("Skins", "Wear Fleetway")}");
Console.WriteLine($"Wear Fleetway: {MenuApi.Press("Skins", "Wear Fleetway")}");
Console.WriteLine($"Body: {ModelReplacementAPI.BodyOf(me)?.replacementModel?.name}");
