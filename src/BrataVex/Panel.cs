/*
 * Keeps the listed panels in step with this one: enabling this object shows every panel in
 * otherPanels, and disabling it hides them all.
 */
using UnityEngine;

namespace BrataVex
{
    public class Panel : MonoBehaviour
    {
        [SerializeField] private GameObject[] otherPanels;
        
        public void OnEnable()
        {
            for (int i = 0; i < otherPanels.Length; i++)
            {
                otherPanels[i].SetActive(true);
            }
        }
        
        public void OnDisable()
        {
            for (int i = 0; i < otherPanels.Length; i++)
            {
                otherPanels[i].SetActive(false);
            }
        }
    }
}
