/*
 * Saves and loads a game-state object as BSON in save.dat under the persistent data folder. Load
 * fills the SaveData instance passed in rather than building a new one, so that instance must
 * exist before the call. When only a save.sav file is found, Load reads it as JSON, deletes it and
 * save.bak, then writes save.dat, so later loads take the BSON branch. The static instance field
 * is set in Awake.
 */
using UnityEngine;

using System.IO;
using System.Security;

using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

public class GameSave : MonoBehaviour
{
    public static GameSave instance = null;
	
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
    }
	
    // Update is called once per frame
    void Update ()
    {
    }

    //Load and Save
    public static string SaveFolder(bool CreateIfNotExists = false)
    {
        // The folder is only created when asked for; Save calls this without the flag and relies
        // on the folder existing.
        if (CreateIfNotExists && !System.IO.Directory.Exists(Application.persistentDataPath))
        {
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        }

        return Application.persistentDataPath;
    }

    public void Save(object _SaveGame)
    {
        string _SaveFile = System.IO.Path.Combine(SaveFolder(), "save.dat");
    
        // FileMode.Create truncates an existing save, so each Save replaces the whole file.
        using (var fs = new FileStream(_SaveFile, FileMode.Create))
        {
            JsonSerializer serializer = new JsonSerializer();
            using (BsonWriter writer = new BsonWriter(fs))
            {
                serializer.Serialize(writer, _SaveGame);
            }
            fs.Close();
        }
    }

    public bool Load(ref SaveData SaveData)
    {
        
        if (System.IO.File.Exists(System.IO.Path.Combine(SaveFolder(), "save.dat")))
        {
            using (var fs = new FileStream(System.IO.Path.Combine(SaveFolder(), "save.dat"), FileMode.Open))
            {
                JsonSerializer serializer = new JsonSerializer();
                BsonReader reader = new BsonReader(fs);
                // Populate writes values from the file onto the existing object; members absent
                // from the file keep what they held.
                serializer.Populate(reader, SaveData);
            }

            return true;
        }
        //this piece of code is to allow older players to continue using there save games
        else if (System.IO.File.Exists(System.IO.Path.Combine(SaveFolder(), "save.sav")))
        {
            string _LoadData = string.Empty;
            _LoadData = File.ReadAllText(System.IO.Path.Combine(SaveFolder(), "save.sav"));
            JsonConvert.PopulateObject(_LoadData, SaveData);
            File.Delete(System.IO.Path.Combine(SaveFolder(), "save.sav"));
            File.Delete(System.IO.Path.Combine(SaveFolder(), "save.bak"));
            this.Save(SaveData);
            return true;
        }
        else
            return false;
    }
}
