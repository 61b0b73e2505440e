using UnityEngine;

public class ContentAssistant : MonoBehaviour
{
    public static ContentAssistant main;

    public GameObject[] prefabs;

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// Instantiates the prefab of that name at position.
    /// </summary>
    public T GetItem<T>(string name, Vector3 position) where T : Component
    {
        var prefab = System.Array.Find(prefabs, p => p.name == name);
        return Instantiate(prefab, position, Quaternion.identity).GetComponent<T>();
    }
}
