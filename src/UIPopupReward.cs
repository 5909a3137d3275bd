/*
 * General reward popup. It shows a list of reward items using the same pooled-cell scheme as the
 * level-up popup and passes each reward to the reward manager's gold and exp tally. Closing hides
 * it through the reward manager and refreshes the global UI when one exists.
 */
using System.Collections.Generic;
using SslSocket.ResponseDTO;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupReward : MonoBehaviour
{
    [SerializeField] private Button btnClose;
    [SerializeField] private Transform content;
    [SerializeField] private ItemReward itemReward;

    public static UIPopupReward Instance;
    
    private Queue<ItemReward> _items = new Queue<ItemReward>();
    private List<RewardItemDTO> _rewardItems;
    private Queue<ItemReward> _temp;

    public void Awake()
    {
        // The static field points to the most recently awakened instance.
        Instance = this;
    }

    public void Start()
    {
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(OnClickClose);
    }

    public void Init(List<RewardItemDTO> rewardItems)
    {
        _rewardItems = rewardItems;
        ShowRewardItems(rewardItems);
    }

    private void ShowRewardItems(List<RewardItemDTO> rewardItems)
    {
        // Pooled cells are hidden first, then reused in queue order; new cells are created only
        // beyond the pool size, and they join the pool.
        _temp = new Queue<ItemReward>(_items);
        
        foreach (var i in _temp)
        {
            i.gameObject.SetActive(false);
        }
        
        for (int i = 0; i < rewardItems.Count; i++)
        { 
            var item = rewardItems[i];
            if (_temp.Count > 0)
            {
                var c = _temp.Dequeue();
                c.gameObject.SetActive(true);
                c.Init(item);
            }
            else
            {
                ItemReward c = Instantiate(itemReward, content);
                c.Init(item);
                _items.Enqueue(c);
            }

            Singleton<PopupRewardManager>.Instance.AddGoldAndExp(item);
        }
    }

    public void OnClickClose()
    {
        Singleton<PopupRewardManager>.Instance.HideReward();
        if (UIGlobal.Instance != null)
        {
            UIGlobal.Instance.UpdateInfo();
        }
    }
}
