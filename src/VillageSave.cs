using UnityEngine;

[System.Serializable]
public class VillageSave  {
    public string Objeto = string.Empty;
    public bool Visible;
    
    public VillageSave()
    {
    }

    /// <summary>
    /// Applies saved visibility to the first building whose name matches Objeto; if none matches,
    /// nothing changes.
    /// </summary>
    public void Loaded()
    {
        foreach (Transform a in Village.instance.Buildings)
        {
            if (a.name == Objeto)
            {
                a.gameObject.SetActive(Visible);
                break;
            }
        }
    }
}
