/*
 * Groups the keycaps one finger covers, exposed as the same list reference, and toggles a
 * suggestion marker on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuggestionFinger : MonoBehaviour
{
    public List<Keycap> HandsOnKeycaps => m_handsOnKeycaps;

    [SerializeField]
    private List<Keycap> m_handsOnKeycaps;

    [SerializeField]
    private GameObject m_suggestSymbol;

    // --------------------------------

    public void EnableSuggestSymbol(bool isEnable)
    {
        m_suggestSymbol.SetActive(isEnable);
    }
}
