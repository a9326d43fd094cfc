// Stand-in for 2D Toolkit (tk2d): tk2dSpriteCollectionData, a sprite collection, and
// tk2dSpriteDefinition, one sprite of it. There is no art: a sprite is its name. Each name gets
// an id the first time the collection sees it (0, 1, 2, ... in order), and keeps it, so equal
// names have equal ids and different names different ids within one collection.
// Sprites that were never given a collection share Default. A collection loaded with
// Resources.Load (level backgrounds) is a separate object the host registers.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;

    public tk2dSpriteDefinition(string name)
    {
        this.name = name;
    }
}

public class tk2dSpriteCollectionData : Object
{
    static tk2dSpriteCollectionData defaultCollection;

    static tk2dSpriteCollectionData()
    {
        Engine.Resetting += () => defaultCollection = null;
    }

    /// <summary>The collection of every sprite that was not given another one.</summary>
    public static tk2dSpriteCollectionData Default
    {
        get
        {
            if (defaultCollection == null)
                defaultCollection = new tk2dSpriteCollectionData("Default");
            return defaultCollection;
        }
    }

    readonly List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>();
    readonly Dictionary<string, int> idsByName = new Dictionary<string, int>();

    public tk2dSpriteCollectionData()
    {
    }

    public tk2dSpriteCollectionData(string name)
    {
        this.name = name;
    }

    /// <summary>The id of the sprite with that name; a new name is added and gets the next id.</summary>
    public int GetSpriteIdByName(string spriteName)
    {
        int id;
        if (idsByName.TryGetValue(spriteName, out id))
            return id;
        id = definitions.Count;
        definitions.Add(new tk2dSpriteDefinition(spriteName));
        idsByName.Add(spriteName, id);
        return id;
    }

    public bool IsValidSpriteId(int id)
    {
        return id >= 0 && id < definitions.Count;
    }

    /// <summary>The sprite with that id, or null.</summary>
    public tk2dSpriteDefinition GetDefinition(int id)
    {
        return IsValidSpriteId(id) ? definitions[id] : null;
    }
}
