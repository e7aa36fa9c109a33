/*
 * Checks that SaveGame state survives a reload and starts over when its file can't be read. Reload
 * clears the cached private manager through reflection, so the next SaveGame call has to read the
 * file again. It also clears firstPlay first, so any true value seen afterwards comes from that
 * reload.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveGameTests
{
    static void Reload()
    {
        typeof(SaveGame).GetField("_manager", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        SaveGame.firstPlay = false;
        SaveGame.GetOutfit("normal");
    }

    [Fact]
    public void FirstPlayOwnsTwoOutfitsAndUnlocksPersistUntilTheFileIsUnreadable()
    {
        Play.Reset();
        Reload();
        Assert.True(SaveGame.firstPlay);
        // On a fresh start only the first two of the four names in NAME_ERI are owned.
        Assert.Equal(new[] { true, true, false, false }, System.Array.ConvertAll(SaveGame.NAME_ERI, SaveGame.GetOutfit));
        Assert.False(SaveGame.noads);

        SaveGame.UnlockOutfit("uniform");
        SaveGame.noads = true;
        Reload();
        Assert.False(SaveGame.firstPlay);
        Assert.True(SaveGame.GetOutfit("uniform"));
        Assert.True(SaveGame.noads);

        string path = Path.Combine(Application.persistentDataPath, "data.dat");
        // Replacing the file with text that isn't JSON makes the next load keep the bad file as
        // data.dat.bak. It then falls back to first-play defaults, which drops the uniform unlock
        // and noads.
        File.WriteAllText(path, "not json");
        Reload();
        Assert.True(SaveGame.firstPlay);
        Assert.Equal("not json", File.ReadAllText(path + ".bak"));
        Assert.False(SaveGame.GetOutfit("uniform"));
        Assert.False(SaveGame.noads);
    }
}
