using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the obstacles: an inactive copy is handed out again before a new one is made.
/// </summary>
public class Pool : MonoBehaviour
{
    public static Pool Instance;

    public List<GameObject> objects = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    public GameObject Get(GameObject original)
    {
        GameObject obj = objects.Find(o => !o.activeSelf && o.tag == original.tag);
        if (obj == null)
        {
            obj = Instantiate(original);
            objects.Add(obj);
        }
        obj.SetActive(true);
        return obj;
    }

    public void Clear()
    {
        foreach (GameObject obj in objects)
            obj.SetActive(false);
    }
}
