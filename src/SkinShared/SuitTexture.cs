/*
 * Looks for the suit's texture in three steps: the moresuits folder beside the dll, then any
 * moresuits folder found by a recursive scan of the plugins tree, and only then writes the
 * embedded copy. The first match ends the search. All failures are logged rather than thrown, so
 * the caller always continues.
 */
using System.IO;
using System.Reflection;
using BepInEx;
using BepInEx.Logging;

// Makes sure the suit's texture, <suit>.png, is in a moresuits folder so More Suits puts the suit on the rack.
// If no moresuits folder under the plugins holds it, the embedded copy is written next to the dll.
namespace SkinShared
{
    internal static class SuitTexture
    {
        internal static void Ensure(string dllPath, string suitName, string resource, ManualLogSource log)
        {
            var file = suitName + ".png";
            // GetDirectoryName returns null for a root path, so the plugin root is used in that
            // case.
            var mine = Path.Combine(Path.GetDirectoryName(dllPath) ?? Paths.PluginPath, "moresuits");
            try
            {
                if (File.Exists(Path.Combine(mine, file)))
                {
                    log.LogInfo($"Suit texture found: {Path.Combine(mine, file)}");
                    return;
                }

                // Not next to the dll: a correct file may already be in another moresuits folder
                // somewhere under BepInEx/plugins.
                try
                {
                    // A failed scan is not fatal: the catch below falls through to writing our own
                    // copy.
                    foreach (var dir in Directory.GetDirectories(Paths.PluginPath, "moresuits", SearchOption.AllDirectories))
                    {
                        if (File.Exists(Path.Combine(dir, file)))
                        {
                            log.LogInfo($"Suit texture found: {Path.Combine(dir, file)}");
                            return;
                        }
                    }
                }
                catch (System.Exception scan)
                {
                    log.LogWarning($"Could not scan plugins for moresuits folders ({scan.Message}); writing our own copy");
                }

                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
                {
                    // The stream is null when no resource with that exact name is embedded.
                    if (stream == null)
                    {
                        log.LogError($"Embedded suit texture {resource} is missing; the suit will not be on the rack");
                        return;
                    }

                    Directory.CreateDirectory(mine);
                    // The copy goes to a .tmp file first, so the final name appears only once the
                    // whole file is written. File.Create truncates any leftover .tmp from an
                    // earlier run.
                    var tmp = Path.Combine(mine, file + ".tmp");
                    using (var output = File.Create(tmp))
                        stream.CopyTo(output);
                    // The target was checked to be absent at the start, so Move does not hit an
                    // existing file.
                    File.Move(tmp, Path.Combine(mine, file));
                }

                log.LogWarning($"No moresuits folder had \"{file}\" (the mod manager flattened it?); wrote it to {mine} " +
                               $"so More Suits puts the suit on the rack");
            }
            catch (System.Exception e)
            {
                // Catches failures to create the folder, write or move the file, so plugin startup
                // goes on without the suit.
                log.LogError($"Could not write the suit texture to {mine}: {e.Message}; the suit will not be on the rack");
            }
        }
    }
}
