/*
 * Keeps the game's saved flags, which are outfit unlocks keyed by outfit name and the no-ads flag,
 * in one JSON object stored as data.dat under the persistent data path. The object is created and
 * loaded on the first access to manager, and every static member goes through it. If the file is
 * missing, fails to parse or holds an empty object, firstPlay is set and a default save is
 * written. Each write rewrites the whole file at once, so nothing waits for a later flush.
 */
using System.IO;
using SimpleJSON;

public class SaveGame
{

    public const string NOADS = "noads";

    public static string[] NAME_ERI = { 
        "normal",
        "pijama",
        "uniform",
        "bikini"
    };


    private static SaveGame _manager = null;

    public static bool firstPlay = false;
    public JSONClass data;
    /// <summary>
    /// Both accessors go through manager, so reading noads first triggers the load; setting it
    /// saves at once.
    /// </summary>
    public static bool noads
    {
        set
        {
            manager.data[NOADS].AsBool = value;
            SaveGame.Save();
        }
        get
        {
            return manager.data[NOADS].AsBool;
        }
    }
       static string path
    {
        get
        {
            return UnityEngine.Application.persistentDataPath + "/data.dat";
        }
    }

    /// <summary>
    /// Lazy single instance: the file is read only on the first access in a run.
    /// </summary>
    public static SaveGame manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new SaveGame();
                _manager.Init();
            }
            return _manager;
        }
    }



    private void Init()
    {
        if (File.Exists(path))
        {
            try
            {
                data = JSONNode.LoadFromFile(path) as JSONClass;
            }
            catch
            {
                // The unreadable save is kept beside the new one, not overwritten.
                File.Copy(path, path + ".bak", true);
            }
        }

        // Reached when the file was absent, parsing threw so data stayed null, or the stored
        // object was empty.
        if (data == null || data.Count == 0)
        {
            firstPlay = true;
            data = new JSONClass();
            for (int i = 0; i < data.Count; i++)
            {
                data[NAME_ERI[i]].AsBool = false;
            }

            // The first two outfits start unlocked on a fresh save, so GetOutfit reports them
            // owned from the first run.
            data[NAME_ERI[0]].AsBool = true;
            data[NAME_ERI[1]].AsBool = true;


            data[NOADS].AsBool = false;


            // Saved right away so the next run finds a non-empty file and does not set firstPlay
            // again.
            data.SaveToFile(path);
        }
    }

    public static bool GetOutfit(string outfit)
    {
        return manager.data[outfit].AsBool;
    }

    /// <summary>
    /// Called from Inap.ProcessPurchase and again from UIInApAndAds.PuchasingDone; a repeated call
    /// just rewrites true.
    /// </summary>
    public static void UnlockOutfit(string nameOutfit)
    {
        manager.data[nameOutfit].AsBool = true;
        Save();
    }

    public static void Save()
    {
        manager.data.SaveToFile(path);
    }

}
