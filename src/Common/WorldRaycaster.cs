/*
 * A GraphicRaycaster whose sortOrderPriority comes from an inspector field, so the EventSystem can
 * rank its hits against other raycasters.
 */
namespace Common
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class WorldRaycaster : GraphicRaycaster
    {
        [SerializeField] 
        private int SortOrder;

        public override int sortOrderPriority
        {
            get { return SortOrder;}
        }
    }
}
