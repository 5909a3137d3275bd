/*
 * Static callback slots: one takes a string and Transform to show, the other hides.
 */
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;

namespace QuestAchievement
{
    public class EventManager
    {
        public static Action<string, Transform> OnShowDescribe;
        public static Action OnHideDescribe;
    }
}
