// Stand-in for 2D Toolkit (tk2d): tk2dBaseSprite, the base of every sprite component, and the
// sprites src uses: tk2dSprite, tk2dClippedSprite (ClipRect) and tk2dRadialSprite (a radial
// gauge with a Value; not a stock tk2d class). Nothing is drawn: a sprite is a collection, the
// id of a name in it, a colour, a scale and a sorting order.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
    // Serialized so that a copy of a prefab keeps its sprite, as in Unity.
    [SerializeField]
    tk2dSpriteCollectionData collection;
    [SerializeField]
    int _spriteId = -1;
    [SerializeField]
    Color _color = Color.white;
    [SerializeField]
    Vector3 _scale = Vector3.one;
    [SerializeField]
    int sortingOrder;

    // What CurrentSprite gives before any sprite was set.
    static readonly tk2dSpriteDefinition noSprite = new tk2dSpriteDefinition("");

    protected void Awake()
    {
        // tk2d sprites always come with a renderer (src toggles it).
        if (GetComponent<Renderer>() == null)
            gameObject.AddComponent<MeshRenderer>();
    }

    /// <summary>The sprite's collection (tk2dSpriteCollectionData.Default unless set otherwise).</summary>
    public tk2dSpriteCollectionData Collection
    {
        get
        {
            if (collection == null)
                collection = tk2dSpriteCollectionData.Default;
            return collection;
        }
    }

    /// <summary>Id of the current sprite in Collection; -1 before a sprite is set.</summary>
    public int spriteId
    {
        get { return _spriteId; }
        set
        {
            if (!Collection.IsValidSpriteId(value))
            {
                Debug.LogError("tk2d: sprite id " + value + " is not in collection '" + Collection.name + "' (on " + name + ")");
                return;
            }
            _spriteId = value;
        }
    }

    /// <summary>The current sprite; its name is exactly the one set (empty before any is set).</summary>
    public tk2dSpriteDefinition CurrentSprite
    {
        get { return Collection.GetDefinition(_spriteId) ?? noSprite; }
    }

    /// <summary>Shows the sprite of that name (every name is valid). False for a null or empty name.</summary>
    public bool SetSprite(string spriteName)
    {
        return SetSprite(Collection, spriteName);
    }

    public bool SetSprite(int newSpriteId)
    {
        if (!Collection.IsValidSpriteId(newSpriteId))
        {
            Debug.LogError("tk2d: sprite id " + newSpriteId + " is not in collection '" + Collection.name + "' (on " + name + "); sprite unchanged");
            return false;
        }
        _spriteId = newSpriteId;
        return true;
    }

    /// <summary>Switches to another collection and shows the sprite of that name in it.</summary>
    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        if (newCollection == null)
        {
            Debug.LogError("tk2d: SetSprite(\"" + spriteName + "\") on " + name + " with no collection; sprite unchanged");
            return false;
        }
        if (string.IsNullOrEmpty(spriteName))
        {
            Debug.LogError("tk2d: SetSprite with an empty sprite name on " + name + "; sprite unchanged (still '" + CurrentSprite.name + "')");
            return false;
        }
        collection = newCollection;
        _spriteId = newCollection.GetSpriteIdByName(spriteName);
        return true;
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    /// <summary>The sprite's own scale, apart from the transform's.</summary>
    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    /// <summary>Sorting order, passed on to the renderer when there is one.</summary>
    public int SortingOrder
    {
        get { return sortingOrder; }
        set
        {
            sortingOrder = value;
            var spriteRenderer = GetComponent<Renderer>();
            if (spriteRenderer != null)
                spriteRenderer.sortingOrder = value;
        }
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField]
    Rect clipRect = new Rect(0, 0, 1, 1);

    /// <summary>The visible part of the sprite, in 0..1 units of its size.</summary>
    public Rect ClipRect
    {
        get { return clipRect; }
        set { clipRect = value; }
    }
}

/// <summary>A radial gauge sprite; Value (0..1, clamped) is the filled fraction.</summary>
public class tk2dRadialSprite : tk2dBaseSprite
{
    [SerializeField]
    float value;

    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}
