/*
 * Level-up popup. On each enable it loads the current outfit onto the preview parts and fills the
 * level info; the profile manager's data is loaded only on the first enable. Init shows the
 * rewards, updates the stored user level and saves. Closing hides the popup, removes this level
 * from the pending level-up rewards and requests fresh user info.
 */
using System.Collections.Generic;
using SslSocket.ResponseDTO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupLevelUP : MonoBehaviour
{
    [SerializeField] private Button btnClose;
    [SerializeField] private Transform content;
    [SerializeField] private ItemReward itemReward;
    [SerializeField] private Animator animator;
    [SerializeField] private List<PartChange> partChanges;
    [SerializeField] private TextMeshProUGUI txtLevel;
    [SerializeField] private LevelUpInfo levelUpInfo;

    private Queue<ItemReward> _items = new Queue<ItemReward>();
    private List<RewardItemDTO> _rewardItems;
    private Queue<ItemReward> _temp;
    private bool _isFristInit;
    private int _levelCurrent;
    private int _expCurrent;

    private void OnEnable()
    {
        if (!_isFristInit)
        {
            // Guarded by a flag, so this load runs once per instance and not on every reopen.
            Singleton<ProfileManager>.Instance.SetData(true);
            _isFristInit = true;    
        }

        LoadSkin();
        levelUpInfo.InitDataInfo();
        // Fires the animator's idle trigger three seconds after each enable.
        Invoke(nameof(ChangeAnim), 3f);
    }

    public void Start()
    {
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(OnClickClose);
    }

    public void Init(List<RewardItemDTO> rewardItems, int level, int exp)
    {
        _rewardItems = rewardItems;
        ShowRewardItems(rewardItems);
        txtLevel.text = level.ToString();
        _levelCurrent = level;
        _expCurrent = exp;
        Singleton<Config>.Instance.UserInfo.level = level;
        Singleton<Config>.Instance.SaveAvatarLogout();
    }
    
    private void ShowRewardItems(List<RewardItemDTO> rewardItems)
    {
        // Reward cells are pooled. A copy of the pool is hidden first, its cells are reused in
        // order, and new cells are created and added only when the copy runs out. With 2 pooled
        // cells and 3 rewards, both are reused, one is created and the pool grows to 3. With 4
        // pooled cells and 1 reward, three stay hidden.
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

            // Every reward is also passed to the reward manager's gold and exp tally.
            Singleton<PopupRewardManager>.Instance.AddGoldAndExp(item);
        }
    }

    public void OnClickClose()
    {
        Singleton<PopupRewardManager>.Instance.HideLevelUp();
        Singleton<PopupRewardManager>.Instance.RewardLevelUps.Remove(_levelCurrent);
        API.GetAndUpdateUserInfo(false, null);
    }
    
    private void ChangeAnim()
    {
        animator.SetTrigger("Idel");
    }
    
    private void LoadSkin()
    {
        var dataCloth = Singleton<ShopManager>.Instance.ShopItemDatas;
        foreach (var skin in Singleton<ProfileManager>.Instance.SkinCurrentUser)
        {
            // Expects each equipped item id to be in the shop item list; the body position picks
            // which part receives it.
            var cloth = dataCloth.Find(x => x.itemId.Equals(skin.Value));
            var i = Singleton<ShopManager>.Instance.ConvertBodyPosToIndex(skin.Key);
            partChanges[i].LoadPart(cloth.index, skin.Key, skin.Value);
        }
    }
}
