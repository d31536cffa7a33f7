using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the reward panel: the reward's picture, its small icon and its count.
/// </summary>
public class RewardItem : MonoBehaviour
{
    public Image rewardImg;
    public Image rewardIconImg;
    public Text rewardCountTxt;
}
