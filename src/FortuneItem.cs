/*
 * Switches a wheel slot's look: SetBackgrounds and SetIcon each hide every object in their list,
 * then show only the one at the given index, which must be within the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FortuneItem : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {

    }
    [Header("ListItem")]
    [SerializeField] List<GameObject> icons = new List<GameObject>();
    [SerializeField] List<GameObject> backGrounds = new List<GameObject>();

    private void SetBackgrounds(int tier)
    {
        foreach(GameObject obj in backGrounds)
        {
            obj.SetActive(false);
        }
        backGrounds[tier].SetActive(true);
    }
    private void SetIcon(int indexItemType)
    {
        foreach (GameObject obj in icons)
        {
            obj.SetActive(false);
        }
        icons[indexItemType].SetActive(true);
    }
}
