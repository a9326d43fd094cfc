/*
 * Stores one building's saved visibility; Loaded applies it to the first village building whose
 * name equals Objeto and ignores the record if none matches.
 */
using UnityEngine;

[System.Serializable]
public class VillageSave  {
    public string Objeto = string.Empty;
    public bool Visible;
    
    public VillageSave()
    {
    }

    public void Loaded()
    {
        foreach (Transform building in Village.instance.Buildings)
        {
            if (building.name == Objeto)
            {
                building.gameObject.SetActive(Visible);
                break;
            }
        }
    }
}
