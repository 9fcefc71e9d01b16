/*
 * UI raycaster whose sort priority among raycasters comes from an inspector-set SortOrder.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WorldRaycaster : GraphicRaycaster 
{
    [SerializeField]
    private int SortOrder;

    public override int sortOrderPriority
    {
        get { return SortOrder; }
    }
}
