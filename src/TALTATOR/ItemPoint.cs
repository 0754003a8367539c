/*
 * Spawns its configured item at its own position on Start. A positive id is negated first, so 5
 * becomes -5, which hides its minimap marker.
 */
using UnityEngine;
using TALTATOR;

namespace TALTATOR
{
    //增量生成物品点
    class ItemPoint : MonoBehaviour
    {
        public Defined.ItemType type;

        public int id;

        void Start()
        {
            if (id > 0)
            {
                id = -id;
            }

            GameLogic.Instance.GameItemManager.CreateItem(type, id, transform.position, true);
        }
    }
}
