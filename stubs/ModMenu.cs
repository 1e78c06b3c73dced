/*
 * Stand-in for ModMenu, the in-game mod menu, its maker's own and not fetched here. It keeps each
 * entry in its tab, and Press does what a player's click on an entry does.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModMenu;

public static class MenuApi
{
    // Each entry's tab and label, what a click runs, and the callback that gives a reason it is blocked.
    public static readonly List<(string tab, string label, Func<string> click, Func<string> blocked)> Entries = new();

    public static void Button(string tab, string label, Func<string> action, bool hostOnly, bool cheat,
        Func<string> blocked, string description) => Entries.Add((tab, label, action, blocked));

    // A click sets the toggle to the opposite of its current value.
    public static void Toggle(string tab, string label, Func<bool> get, Func<bool, string> set, bool hostOnly, bool cheat,
        Func<string> blocked, string description) => Entries.Add((tab, label, () => set(!get()), blocked));

    // Returns the text shown: the reason when the entry is blocked, and then nothing runs.
    public static string Press(string tab, string label)
    {
        var entry = Entries.Last(e => e.tab == tab && e.label == label);
        return entry.blocked?.Invoke() ?? entry.click();
    }
}
