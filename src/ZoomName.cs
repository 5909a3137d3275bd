/*
 * On hover it swaps the compact info object for an enlarged one and raises the canvas sorting
 * order by one so the enlarged view draws above its neighbours; leaving restores both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ZoomName : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private GameObject infor;
    [SerializeField] private GameObject zoomInfor;
    [SerializeField] private Canvas canvas;
    public void OnPointerEnter(PointerEventData eventData)
    {
        infor.SetActive(false);
        zoomInfor.SetActive(true);
        canvas.sortingOrder = canvas.sortingOrder + 1;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        infor.SetActive(true);
        zoomInfor.SetActive(false);
        // Clamped at zero, so an exit with no matching enter never makes the order negative.
        canvas.sortingOrder = Mathf.Max(canvas.sortingOrder - 1, 0);
    }
}
