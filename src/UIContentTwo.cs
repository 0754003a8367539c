/*
 * Pools list items built from two templates, using obj1 for even indexes and obj2 for odd ones.
 * InstantiateNum hides every pooled item and re-enables the first num. It clones only as many new
 * items as the pool lacks, so items are reused across calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIContentTwo : MonoBehaviour
{
    public GameObject obj1;
    public GameObject obj2;

    private List<GameObject> prefabList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        // The templates are hidden so that only the clones appear.
        obj1.SetActive(false);
        obj2.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// A num of zero or less leaves every item hidden.
    /// </summary>
    public void InstantiateNum(int num)
    {
        this.CloseAll();
        for (int i = 0; i < prefabList.Count; i++)
        {
            if (i >= num)
            {
                break;
            }
            prefabList[i].SetActive(true);
        }

        if (num > prefabList.Count)
        {
            // For example, with a pool of 3 and num 5, index 3 comes from obj2 and index 4 from
            // obj1, keeping the alternation.
            for (int i = prefabList.Count; i < num; i++)
            {
                GameObject go;
                if (i % 2 == 0)
                {
                    go = Instantiate(obj1, this.gameObject.transform);
                }
                else
                {
                    go = Instantiate(obj2, this.gameObject.transform);
                }
                go.SetActive(true);
                prefabList.Add(go);
            }
        }
    }

    public void CloseAll()
    {
        foreach (GameObject go in prefabList)
        {
            go.SetActive(false);
        }
    }

    public GameObject this[int index]
    {
        get { return prefabList[index]; }
    }
}
