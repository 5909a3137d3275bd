/// <summary>
/// The friend invite of a sailing room; a friend's row can invite again once they have answered,
/// unless they came in. The invite goes away when the race starts.
/// </summary>
public class SailingInvite : MathBattleInvite
{
    public void UpdateItem(string receiverName, ResponseInvite responseInvite)
    {
        if (_items.TryGetValue(receiverName.ToUpper(), out var item))
        {
            item.interactable = responseInvite != ResponseInvite.ACCEPT;
        }
    }

    public void DisableShowing()
    {
        SetActive(false);
    }
}
