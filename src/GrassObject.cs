using System.Collections.Generic;

/// <summary>
/// The ids of the grass patches in the battle; a grass entity cleaned up removes its id.
/// </summary>
public class GrassObject
{
    public static GrassObject instance = new GrassObject();

    public List<int> grassIDs = new List<int>();

    public void removeGrassID(int id)
    {
        grassIDs.Remove(id);
    }
}
