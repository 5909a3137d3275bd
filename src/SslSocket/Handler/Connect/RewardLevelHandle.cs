/*
 * Records a level-up reward from the server and, when the global UI is present, shows the level-up
 * popup. Handle hands the work to the Unity main thread and returns true at once.
 */
using System.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;

namespace SslSocket.Handler.Connect
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_LEVELUP_REWARD)]
    public class RewardLevelHandle : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            LevelUpReward levelUpReward = SocketCommon.ParseObjectSocket<LevelUpReward>(message.Data);
            CustomLogger.LogSocket("N_COMMON_LEVEL_REWARD", levelUpReward);
            HandleLevelUpReward(levelUpReward);
            return await Task.FromResult<bool>(true);
        }

        private async void HandleLevelUpReward(LevelUpReward res)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                if (Singleton<PopupRewardManager>.Instance)
                { 
                    // Reached only when a PopupRewardManager exists. Rewards are keyed by level,
                    // so a repeat level overwrites the earlier entry. The reward is stored even
                    // when UIGlobal is missing and no popup appears.
                    Singleton<PopupRewardManager>.Instance.RewardLevelUps[res.Level] = res;
                    if (UIGlobal.Instance != null)
                    {
                        Singleton<PopupRewardManager>.Instance.ShowLevelUp(res.ListItemRewardLevelUp, res.Level, res.TotalExp); 
                    }
                }
            });
        }
    }
}
