using UnityEngine;

namespace Tanks.Battle
{
    /// <summary>
    /// The "BattleNo1" effect on the results of a won battle: init shows the effect of the rank
    /// (1 to 3) and the effect removes itself after holdOnTime seconds, which the results screen
    /// waits for.
    /// </summary>
    public class BattleFPXCtrl : MonoBehaviour
    {
        public float holdOnTime = 2f;
        /// <summary>
        /// The effects of ranks 1, 2 and 3.
        /// </summary>
        public GameObject[] rankEffects;

        public void init(int rank)
        {
            if (rankEffects != null)
            {
                for (int i = 0; i < rankEffects.Length; i++)
                {
                    if (rankEffects[i] != null)
                    {
                        rankEffects[i].SetActive(i == rank - 1);
                    }
                }
            }
            Destroy(gameObject, holdOnTime);
        }
    }
}
