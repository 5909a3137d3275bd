/*
 * Displays one quest row. SetData shows the description behind an orange prefix and keeps the
 * quest. The button wired in Start acts on that quest: it first notifies the Selected delegate.
 * For GiftFriend quests it then opens the friend view; for quest types mapped to an NPC asset it
 * sets the player's target NPC and moves the player to that NPC. In every case it finally removes
 * the Quest scene.
 */
using BaseCallAPI;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuestMiniCellView : EnhancedScrollerCellView
{
    [SerializeField] private Text txtContent;
    [SerializeField] private Button btnQuestMini;

    [SerializeField] private NpcInmapInfo soNpcLibrary;
    [SerializeField] private NpcInmapInfo soNpcMathBattle;
    [SerializeField] private NpcInmapInfo soNpcTypingOnline;

    public EnhancedScrollerDemos.SelectionDemo.SelectedDelegate Selected;
    private DailyQuestItemData _data;

    public DailyQuestItemData Data => _data;

    private void Start()
    {
        btnQuestMini.onClick.AddListener(OnSelectQuestMiniChat);
    }

    public void SetData(DailyQuestItemData dailyQuestItemData)
    {
        txtContent.text = "<color=orange>[Chính] </color>" + dailyQuestItemData.description;
        _data = dailyQuestItemData;
    }

    private NpcInmapInfo GetNPC()
    {
        // Three quest types map to the three NPC assets set in the inspector; any other type
        // yields null.
        switch (Data.typeQuest)
        {
            case ETypeQuest.VisitMap:
                return soNpcLibrary;
            case ETypeQuest.MathBattle:
                return soNpcMathBattle;
            case ETypeQuest.ShootScore:
                return soNpcTypingOnline;
            default:
                return null;
        }
    }

    public void OnSelectQuestMiniChat()
    {
        CustomLogger.LogErrorOfOther("select quest");
        if (Selected != null)
            Selected(this);

        if (Data.typeQuest == ETypeQuest.GiftFriend)
            UIGlobal.Instance.OnClickFriend();
        else
        {
            // GetNPC returns null for unmapped types, so only the mapped types move the player.
            NpcInmapInfo npc = GetNPC();
            if (npc != null)
            {
                Singleton<Config>.Instance.MyPlayer.IdNpcTarget=npc.IdNpc;
                Singleton<Config>.Instance.MyPlayer.MoveToPos(npc.posInMap, false);
            }
        }

        // This runs for every quest type, including when no NPC matched.
        SceneBase.Instance.RemoveScene("Quest");
    }
}
