/*
 * Ends a bonus text effect. It hides the text, restores full alpha on the text and outline colors,
 * and disables the animator. It then lets PopupRewardManager show level-up, and refreshes UIGlobal
 * info when an instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBonusEffect : MonoBehaviour
{
    [SerializeField] private Text txtBonusEffect;
    [SerializeField] private Outline outlineBonusEffect;
    [SerializeField] private Animator animator;

    public void OnDoneEvent()
    {
        txtBonusEffect.gameObject.SetActive(false);

        // Color is a struct, so the edited copies take effect only when assigned back.
        var color = txtBonusEffect.color;
        color.a = 1;

        var colorOutline = outlineBonusEffect.effectColor;
        colorOutline.a = 1;
        outlineBonusEffect.effectColor = colorOutline;
        
        txtBonusEffect.color = color;

        animator.enabled = false;

        PopupRewardManager.Instance.CanShowLevelUp = true;
        PopupRewardManager.Instance.ShowLevelUpActive();
        
        if (UIGlobal.Instance != null)
        {
            UIGlobal.Instance.UpdateInfo();
        }
    }
}
