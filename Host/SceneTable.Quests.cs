// The scene table's content for the quests area: the Quest scene (daily quests and achievements) and the
// DailyBenefit scene (check-in and lucky wheel), as their scene files would hold it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    // The check-in milestones (7, 14 and 21 days), the wheel's slots and its milestones, as many as the servers' seed has.
    const int CheckInPrizes = 3, WheelSlots = 12, WheelPrizes = 2;

    // The Quest scene: a page of five rows in each list (daily quests, achievements), its art, the milestone bar's
    // four gifts, and the description tooltip.
    static void QuestContent(UnityEngine.SceneManagement.Scene scene)
    {
        var quest = Live<DailyQuest>();
        Assets<Sprite>(quest, "sprBgs", 5);
        Set(quest, "dailySprIcons", Blank<Sprite>(4));
        Set(quest, "achieSprIcons", Blank<Sprite>(8));
        Set(quest, "velocity", 3000f);
        foreach (var row in QuestPage<QuestItem>(quest, Field(quest, "scrollQuest"))) QuestTargets(row);
        foreach (AchievementItem row in QuestPage<AchievementItem>(quest, Field(quest, "scrollAchivement")))
        {
            Set(row, "sprBg", Blank<Sprite>(5));
            Set(row, "sprIcon", Blank<Sprite>(8));
            var stars = (Component)Field(row, "starDisplay");
            Set(stars, "onStarImages", Blank<Image>(5, stars));
            Set(stars, "offStarImages", Blank<Image>(5, stars));
        }
        var gifts = (Component)Field(quest, "sliderGift");
        Place<TMPro.TMP_Text>(gifts, "txtLimitGifts", 4);
        Place<SelectableElement>(gifts, "btn_Gifts", 4);
    }

    // A list of pages side by side, one page in view: the page prefab holds five rows of type T.
    static List<BaseQuestItem> QuestPage<T>(Component owner, object scroll) where T : BaseQuestItem
    {
        var page = Engine.Place(typeof(GroupQuestItem), owner);
        page.gameObject.SetActive(false);
        Set(scroll, "cellViewPrefab", page);
        var scroller = (EnhancedUI.EnhancedScroller.EnhancedScroller)Field(scroll, "scroller");
        scroller.scrollDirection = EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum.Horizontal;
        foreach (var view in new Component[] { page, scroller }) view.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 500);
        var rows = (List<BaseQuestItem>)Field(page, "items");
        for (int i = 0; i < 5; i++) rows.Add((BaseQuestItem)Engine.Place(typeof(T), page));
        // Each row's progress bar shows its count.
        foreach (var row in rows) Set(Field(row, "imgSliderTarget"), "hasText", true);
        return rows;
    }

    static T[] Blank<T>(int count, Component owner = null) where T : Object
    {
        var list = new T[count];
        for (int i = 0; i < count; i++)
            list[i] = owner == null ? (T)System.Activator.CreateInstance(typeof(T), true) : (T)(Object)Engine.Place(typeof(T), owner);
        return list;
    }

    // The HUD's quest list (UIGlobal, whose content calls this): its row prefab.
    static void QuestHudContent()
    {
        Prefab<QuestMiniCellView>(Live<QuestMini>(), "cellViewPrefab");
        QuestTargets((Component)Field(Live<QuestMini>(), "cellViewPrefab"));
    }

    // The NPCs that a quest row sends the player to: the world's mini-map entries, which NPCSpawn fills.
    static void QuestTargets(Component row)
    {
        Set(row, "soNpcLibrary", NpcInfo("soLibrary"));
        Set(row, "soNpcMathBattle", NpcInfo("soMathBattle"));
        Set(row, "soNpcTypingOnline", NpcInfo("soTypingOnline"));
    }

    static void DailyBenefitContent(UnityEngine.SceneManagement.Scene scene)
    {
        var benefit = Live<UIDailyBenefit>();
        var popup = Live<PopupWheelSpin>();
        // The wheel's tutorial popup is PopupWheelSpin's object, and its "don't show again" toggle is the one the
        // screen listens to.
        Set(benefit, "popupWheelSpin", popup.gameObject);
        Set(benefit, "notice", Field(popup, "notice"));
        ItemArt((Common.ListImage)Field(benefit, "listImageItem"));
        var checkIn = (Component)Field(benefit, "uiCheckIn");
        // The marks of what is earned (a received or glowing day, a reachable or claimed prize) start hidden: the code
        // shows them when they are.
        foreach (var prize in Place<CheckInAccumulationPrize>(checkIn, "listAccumuationPrize", CheckInPrizes)) Hide(prize, "imgBg", "imgClaim");
        // A day's claim button is off until the day is today's.
        var date = (DateItem)AssetPrefab<DateItem>(checkIn, "dateItem");
        ((Button)Field(date, "btnClaim")).interactable = false;
        Hide(date, "objReceived", "imgGlow");
        foreach (var prize in Place<WheelAccumulationPrize>((Component)Field(benefit, "uiLuckySpin"), "wheelAccumulationPrizes", WheelPrizes))
            Hide(prize, "imgBg");
        foreach (var part in Place<WheelPart>(Live<FortuneWheel>(), "wheelParts", WheelSlots))
            ItemArt((Common.ListImage)Field(part, "imgItems"));
        var config = (FortuneWheelConfig)Live<FortuneWheelConfig>();
        config.SpeedMultiplier = 3;
        config.Duration = 2;
        config.AnimationCurve = new AnimationCurve { keys = new[] { new Keyframe { time = 0, value = 0 }, new Keyframe { time = 1, value = 1 } } };
        RewardPopupContent();
    }

    // A prefab that the code instantiates into the scene: an active object, kept under an inactive holder so that it is
    // not itself part of the scene.
    static Component AssetPrefab<T>(Component owner, string field) where T : Component
    {
        var holder = new GameObject("prefabs");
        holder.transform.SetParent(owner.transform, false);
        holder.SetActive(false);
        var prefab = Engine.Place(typeof(T), holder.transform);
        Set(owner, field, prefab);
        return prefab;
    }
}
