using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills its own transform with copies of one template object.
/// </summary>
public class UIContent : MonoBehaviour
{
    public GameObject obj;

    private List<GameObject> prefabList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InstantiateNum(int num)
    {
        // The template itself counts as the first item, so num 3 adds the template plus 2 clones.
        if (!prefabList.Contains(obj))
        {
            prefabList.Add(obj);
        }
        for (int i = 0; i < num - 1; i++)
        {
            GameObject go = Instantiate(obj, this.gameObject.transform);
            prefabList.Add(go);
        }
    }

    /// <summary>
    /// Destroys the clones, keeps the template and clears the list, so a later InstantiateNum
    /// starts afresh.
    /// </summary>
    public void DestoryObj()
    {
        foreach (GameObject go in prefabList)
        {
            if (go != null && go != obj)
            {
                Destroy(go);
            }
        }
        prefabList.Clear();
    }

    public int Count { get { return prefabList.Count; } }

    public GameObject this[int index]
    {
        get { return prefabList[index]; }
    }
}
