/*
 * Stand-in for the game's own classes, which can't be had here: the player, the round and the
 * suits on the rack, with only the fields that the skins read.
 */
using System.Collections.Generic;
using GameNetcodeStuff;
using UnityEngine;

namespace GameNetcodeStuff
{
    public class PlayerControllerB
    {
        public bool isPlayerDead;
        public int currentSuitID;
    }
}

public class StartOfRound
{
    // Null outside a round.
    public static StartOfRound Instance;
    public PlayerControllerB localPlayerController;
    public UnlockablesList unlockablesList = new();
}

public class UnlockablesList
{
    public List<UnlockableItem> unlockables = new();
}

public class UnlockableItem
{
    public string unlockableName;
}

// A suit on the rack; suitID indexes StartOfRound's unlockables.
public class UnlockableSuit : MonoBehaviour
{
    public int suitID;

    // Puts that player in this suit.
    public void SwitchSuitToThis(PlayerControllerB playerWhoTriggered) => playerWhoTriggered.currentSuitID = suitID;
}
