/*
 * Specializes a daily quest row. Its status checks read the completed and received-reward flags on
 * Data, and its icon is chosen from imgIcons by quest type. A completed but unclaimed quest posts
 * a reward request. A not-completed quest gets a go-to button that either opens the friend screen
 * or walks the player to the mapped NPC, then closes the "Quest" scene. The setup and click
 * overrides call their base version before their own steps.
 */
using System.Collections.Generic;
using Doozy.Runtime.UIManager.Containers;
using EduGame.APIDataType;
using MEC;
using Brirovel.Common;
using Quiz;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class QuestItem : BaseQuestItem
{
    [SerializeField] private List<ImageForQuestItem> imgIcons;

    [SerializeField] private NpcInmapInfo soNpcLibrary;
    [SerializeField] private NpcInmapInfo soNpcMathBattle;
    [SerializeField] private NpcInmapInfo soNpcTypingOnline;

    /// <summary>
    /// Quest types without a case here, GiftFriend among them, yield null.
    /// </summary>
    private NpcInmapInfo GetNPC()
    {
        switch (Data.typeQuest)
        {
            case ETypeQuest.VisitMap:
                return soNpcLibrary;
            case ETypeQuest.MathBattle:
                return soNpcMathBattle;
            case ETypeQuest.ShootScore:
                return soNpcTypingOnline;
        }

        return null;
    }

    protected override void SetImageIcon()
    {
        base.SetImageIcon();
        imgQuest.sprite = ImageForQuestItem.GetSprite(imgIcons, Data.typeQuest);
    }

    /// <summary>
    /// This is the one state where the button claims a reward; completed and claimed reads as
    /// received instead.
    /// </summary>
    protected override bool CheckCompleteNotReceived()
    {
        return Data.isCompleted && !Data.isReceivedReward;
    }

    protected override bool CheckNotComplete()
    {
        return !Data.isCompleted;
    }

    protected override bool CheckReceived()
    {
        return Data.isReceivedReward;
    }

    public override void Init(DailyQuestItemData quest)
    {
        base.Init(quest);
    }


    protected override void OnClickButtonClaimCompleteNotReceived()
    {
        base.OnClickButtonClaimCompleteNotReceived();
        DailyQuest.Instance.SavePosScrollView();
        // The row itself is passed, not just its data.
        API.PostDailyReward(this);
    }

    protected override void OnClickButtonClaimNotComplete()
    {
        base.OnClickButtonClaimNotComplete();
        if(Data.typeQuest == ETypeQuest.GiftFriend)
        {
            UIGlobal.Instance.OnClickFriend();
            DailyQuest.IsOpenAgain = true;
        }
        else
        {
            // GetNPC returns null for unmapped quest types, so only the three mapped types move
            // the player.
            NpcInmapInfo npc = GetNPC();
            if (npc != null)
            {
                Config.Instance.MyPlayer.IdNpcTarget = npc.IdNpc;
                Config.Instance.MyPlayer.MoveToPos(npc.posInMap, false);
            }
        }
        // The quest scene is removed after either branch, including when no NPC matched and the
        // player did not move.
        SceneBase.Instance.RemoveScene("Quest");
    }

    protected override void SetIconDone()
    {
        base.SetIconDone();
        // The done icon shows for every completed quest, claimed or not; only not-completed quests
        // hide it.
        if(CheckReceived() || CheckCompleteNotReceived())
        {
            this.iconDone.SetActive(true);
        }
        else
        {
            this.iconDone.SetActive(false);
        }
    }

    protected override void SetButtonClaimNotComplete()
    {
        base.SetButtonClaimNotComplete();
        btnClaim.interactable = true;
        txtBtn.text = "Đến";
        // Clearing listeners first keeps repeated setup from stacking handlers that would fire the
        // click more than once.
        btnClaim.onClick.RemoveAllListeners();
        btnClaim.onClick.AddListener(OnClickButtonClaimNotComplete);
    }
}
