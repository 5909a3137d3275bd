/*
 * Gives a viewer an exit button that confirms leaving the math battle and then disables the
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewerControlUI : MonoBehaviour
{
    [SerializeField] private Button exitButton;

    void Start() {
        exitButton.onClick.AddListener(OnExitGameOnClick);
        exitButton.interactable = true;
    }

    void OnExitGameOnClick() {
        Debug.LogError("Viewer exit");
        MathBattleGame.Instance.OnClickConfirm(true);
        exitButton.interactable = false;
    }
}
