/*
 * Marks IDs as favorites by storing them as PlayerPrefs keys; having the key means the ID is a
 * favorite.
 */
using UnityEngine;

public class FavoriteManager : MonoBehaviour
{
    public static bool Contains(string id)
    {
        return PlayerPrefs.HasKey(id);
    }

    public static void Delete(string id)
    {
        PlayerPrefs.DeleteKey(id);
    }

    public static void Add(string id)
    {
        PlayerPrefs.SetInt(id, 1);
    }
}
