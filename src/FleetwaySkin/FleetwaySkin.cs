/*
 * Awake sets Log first because Ensure logs through it. It then loads the embedded model bundle
 * into the static Bundle. Any failure returns early, leaving Bundle null and registering nothing.
 * FleetwayReplacement reads Bundle only after registration, which happens only once the bundle
 * loaded.
 */
using System.Reflection;
using BepInEx;
using ModelReplacement;
using UnityEngine;

namespace FleetwaySkin;

[BepInPlugin(PluginInfo.Guid, PluginInfo.Name, PluginInfo.Version)]
[BepInDependency("meow.ModelReplacementAPI")]
[BepInDependency("x753.More_Suits", BepInDependency.DependencyFlags.SoftDependency)]
[BepInDependency("zenlebex.lethalcompany.modmenu", BepInDependency.DependencyFlags.SoftDependency)]
public class Plugin : BaseUnityPlugin
{
    internal static BepInEx.Logging.ManualLogSource Log;
    internal static AssetBundle Bundle;

    void Awake()
    {
        Log = Logger;
        // Runs before the bundle load, so the suit texture is handled even if the bundle later
        // fails.
        SkinShared.SuitTexture.Ensure(Info.Location, PluginInfo.SuitName, "FleetwaySkin.suit.png", Log);
        // Not disposed: the bundle reads from the stream for as long as it is loaded.
        var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("FleetwaySkin.fleetwaysuit");
        if (stream == null) { Log.LogError("Embedded bundle FleetwaySkin.fleetwaysuit is missing"); return; }
        Bundle = AssetBundle.LoadFromStream(stream);
        if (Bundle == null) { Log.LogError("Could not load the Fleetway bundle"); return; }

        // Anyone wearing the suit gets the Fleetway body.
        ModelReplacementAPI.RegisterSuitModelReplacement(PluginInfo.SuitName, typeof(FleetwayReplacement));
        Log.LogInfo($"FleetwaySkin {PluginInfo.Version} loaded: suit \"{PluginInfo.SuitName}\" -> Fleetway Super Sonic");

        if (SkinShared.SkinMenu.MenuInstalled)
        {
            // The suit name also serves as the display name. No FollowEmotes entry is passed, so
            // only the Wear button is added.
            SkinShared.SkinMenu.Register(PluginInfo.SuitName, PluginInfo.SuitName);
        }
    }
}

public class FleetwayReplacement : BodyReplacementBase
{
    protected override GameObject LoadAssetsAndReturnModel()
    {
        // Loads the prefab named "fleetway" from the bundle that Awake loaded. LoadAsset returns
        // null if the bundle has no such GameObject.
        return Plugin.Bundle.LoadAsset<GameObject>("fleetway");
    }
}

public static class PluginInfo
{
    public const string Guid = "zenlebex.lethalcompany.fleetwayskin";
    public const string Name = "FleetwaySkin";
    public const string Version = "0.1.0";
    public const string SuitName = "Fleetway";
}
