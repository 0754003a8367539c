/*
 * Declares an empty property attribute that tags the sorting-layer string field, and a component
 * that holds sorting order and layer values and caches its Renderer in Start.
 */
using UnityEngine;

public class SortingLayerAttribute : PropertyAttribute
{
}

namespace TALTATOR
{
    public class SortingLayerHandle : MonoBehaviour
    {
        public int sortingOrder;

        private Renderer m_render;

        [SortingLayerAttribute]
        public string sortingLyaer;
        public int sortingLayer = 1;

        void Start()
        {
            m_render = gameObject.GetComponent<Renderer>();
        }
        // Update is called once per frame
        void Update()
        {

        }
    }	
}
