/*
 * SuitTexture.Ensure: where it finds the texture, when it writes the embedded copy, and its
 * failures. The dll lies outside the plugins folder here, so finding it beside the dll and
 * finding it by the scan are told apart.
 */
using System;
using System.IO;
using BepInEx;
using BepInEx.Logging;
using SkinShared;
using Xunit;

namespace FleetwaySkin.Tests;

public class SuitTextureTests : IDisposable
{
    readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    string Mine => Path.Combine(root, "FleetwaySkin", "moresuits");

    public SuitTextureTests() => Paths.PluginPath = Directory.CreateDirectory(Path.Combine(root, "plugins")).FullName;

    void Ensure(string resource = "FleetwaySkin.suit.png") =>
        SuitTexture.Ensure(Path.Combine(root, "FleetwaySkin", "FleetwaySkin.dll"), "Fleetway", resource, new ManualLogSource("test"));

    public void Dispose()
    {
        Paths.PluginPath = null;
        Directory.Delete(root, true);
    }

    [Fact]
    public void WithNoTextureTheEmbeddedCopyIsWrittenBesideTheDll()
    {
        Ensure();
        var embedded = new MemoryStream();
        typeof(Plugin).Assembly.GetManifestResourceStream("FleetwaySkin.suit.png").CopyTo(embedded);
        Assert.Equal(embedded.ToArray(), File.ReadAllBytes(Path.Combine(Mine, "Fleetway.png")));
        Assert.Single(Directory.GetFiles(Mine));
    }

    [Fact]
    public void ATextureBesideTheDllOrInAnotherMoresuitsFolderIsFoundAndNothingWritten()
    {
        Directory.CreateDirectory(Mine);
        File.WriteAllText(Path.Combine(Mine, "Fleetway.png"), "mine");
        Ensure();
        Assert.Single(Directory.GetFiles(Mine));
        Directory.Delete(Mine, true);
        var other = Directory.CreateDirectory(Path.Combine(Paths.PluginPath, "Other", "moresuits")).FullName;
        File.WriteAllText(Path.Combine(other, "Fleetway.png"), "other");
        Ensure();
        Assert.False(Directory.Exists(Mine));
    }

    [Fact]
    public void AFailedScanStillWritesTheCopy()
    {
        Paths.PluginPath = Path.Combine(root, "missing");
        Ensure();
        Assert.True(File.Exists(Path.Combine(Mine, "Fleetway.png")));
    }

    [Fact]
    public void AMissingResourceOrAFailedWriteWritesNothingAndThrowsNothing()
    {
        Ensure("FleetwaySkin.missing.png");
        Assert.False(Directory.Exists(Mine));
        // moresuits is a file, so the folder can't be made.
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "FleetwaySkin")).FullName, "moresuits"), "");
        Ensure();
    }
}
