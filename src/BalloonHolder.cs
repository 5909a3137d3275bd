/*
 * Gives each balloon in subBalloons a random avatar sprite on Start, and later hides the balloons
 * whose indices are reported as answered. LoadRandomBalloon does an in-place swap shuffle over
 * sprAvatars, so sprites repeat only when there are more balloons than sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class BalloonHolder : MonoBehaviour
{
    [SerializeField] private List<SubBalloon> subBalloons;
    [SerializeField] private List<Sprite> sprAvatars;

    private List<Sprite> _sprites;

    private void Start()
    {
        _sprites = sprAvatars;
        LoadRandomBalloon();
    }

    private void LoadRandomBalloon()
    {
        if (subBalloons == null)
        {
            return;
        }

        var sizeBalloons = 0;
        foreach (var subBalloon in subBalloons)
        {
            // The pick range starts at the full sprite count and shrinks by one per balloon. When
            // it reaches zero, it refills, so with 3 sprites and 5 balloons the 4th and 5th
            // balloons reuse sprites.
            if (sizeBalloons == 0)
            {
                sizeBalloons = sprAvatars.Count;
            }

            // The int overload of Random.Range excludes its upper bound, so the pick is one of
            // indices 0 to sizeBalloons-1.
            var random = Random.Range(0, sizeBalloons);
            subBalloon.BalloonAvatar.sprite = sprAvatars[random];

            // Swap to get Sprite;
            sprAvatars[random] = sprAvatars[sizeBalloons - 1];
            // Parking the chosen sprite at the end of the live range, then shrinking the range,
            // keeps it out of later picks.
            sprAvatars[sizeBalloons - 1] = subBalloon.BalloonAvatar.sprite;
            sizeBalloons--;
        }
    }

    public SubBalloon GetSubBalloon(int index)
    {
        return subBalloons[index];
    }

    public int GetCountSubBalloon()
    {
        return subBalloons.Count;
    }

    public void UpdateCurrentNumberBalloon(List<int> listIdAnswered)
    {
        foreach (var item in listIdAnswered)
        {
            // Each answered id is used directly as a position in subBalloons.
            subBalloons[item].gameObject.SetActive(false);
        }
    }
}
