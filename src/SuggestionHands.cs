/*
 * Holds an inspector-set list of finger suggestion components and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuggestionHands : MonoBehaviour
{
	[SerializeField]
    private List<SuggestionFinger>              m_listFinger;
}
