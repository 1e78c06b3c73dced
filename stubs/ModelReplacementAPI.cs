/*
 * Stand-in for ModelReplacementAPI, which can't be had here. The real API watches the game and
 * swaps each player's body; here BodyOf gives the body that a player's current suit calls for.
 */
using System;
using System.Collections.Generic;
using GameNetcodeStuff;
using UnityEngine;

namespace ModelReplacement;

public static class ModelReplacementAPI
{
    // The body type that each suit name gets.
    public static readonly Dictionary<string, Type> Suits = new();
    static readonly Dictionary<PlayerControllerB, BodyReplacementBase> bodies = new();

    public static void RegisterSuitModelReplacement(string suitNameToReplace, Type type) => Suits[suitNameToReplace] = type;

    // The registered body for the unlockable that the player wears, made once; null for any other suit.
    public static BodyReplacementBase BodyOf(PlayerControllerB player)
    {
        var suit = StartOfRound.Instance.unlockablesList.unlockables[player.currentSuitID].unlockableName;
        if (!Suits.TryGetValue(suit, out var type)) return null;
        if (!bodies.TryGetValue(player, out var body) || body.GetType() != type)
            bodies[player] = body = (BodyReplacementBase)Activator.CreateInstance(type);
        return body;
    }
}

public abstract class BodyReplacementBase : MonoBehaviour
{
    public GameObject replacementModel;

    // The model comes from the skin when the body is made.
    protected BodyReplacementBase() { replacementModel = LoadAssetsAndReturnModel(); }

    protected abstract GameObject LoadAssetsAndReturnModel();
}
