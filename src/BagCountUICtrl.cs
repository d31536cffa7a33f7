/*
 * Shows the local player's shell capacity and current count from ECS tank entities. On enable it
 * builds a group of entities with Tank, BagCount and CurrentBagCount, draws the one matching
 * MyInfoData.ID, then listens for additions and updates. OnDisable removes both listeners, so each
 * enable subscribes once.
 */
using UnityEngine;
using UnityEngine.UI;
using Entitas;

public class BagCountUICtrl : MonoBehaviour
{
    GameContext gamectx;
    IGroup<GameEntity> bags;
    public RectTransform context;
    public GridLayoutGroup gridLayoutGroup;
    public GameObject[] item;
    public Image fillImg;

    void OnEnable()
    {
        gamectx = Contexts.sharedInstance.game;
        bags = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BagCount, GameMatcher.CurrentBagCount));
        InitUI();
        bags.OnEntityAdded += BagCountAdd;
        bags.OnEntityUpdated += BagCountUpdate;
    }

    void OnDisable()
    {
        bags.OnEntityUpdated -= BagCountUpdate;
        bags.OnEntityAdded -= BagCountAdd;
    }


    void BagCountAdd(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        // Only the local player's tank drives this display, and other tanks in the group are
        // ignored.
        if (entity.iD.ID == MyInfoData.ID)
        {
            UpdateShellShow(entity.bagCount.bagCount, entity.currentBagCount.value);
        }
    }
    void OnDestroy()
    {

    }
    private void InitUI()
    {
        var list = bags.GetEntities();
        foreach (var item in list)
        {
            if (item.iD.ID == MyInfoData.ID)
            {
                UpdateShellShow(item.bagCount.bagCount, item.currentBagCount.value);
                break;
            }
        }
    }
    void BagCountUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == MyInfoData.ID)
        {
            // A current count of zero after an update plays the shell-ready sound before
            // redrawing.
            if (entity.currentBagCount.value == 0)
            {
                MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.shellReady, transform.position, 
                                                                  GlobalPersistanceData.Instance.SFXVolume);
            }
            UpdateShellShow(entity.bagCount.bagCount, entity.currentBagCount.value);
        }
    }

    void UpdateShellShow(int bagCount, int currentBagCount)
    {
        // The container width is split by the count, so width 200 and bagCount 5 give (200 - 10) /
        // 5 = 38. bagCount must be above zero.
        gridLayoutGroup.spacing = new Vector2((context.sizeDelta.x - bagCount * 2) / bagCount, 0);
        // Activates bagCount - 1 items, so a count of 5 shows items 0 to 3. The item array needs
        // at least that many entries.
        for (int i = 0; i < bagCount - 1; i++)
        {
            item[i].SetActive(true);
        }

        for (int i = bagCount - 1; i < item.Length; i++)
        {
            item[i].SetActive(false);
        }

        // The fill is the ratio of current count to capacity, so 2 of 5 gives 0.4.
        fillImg.fillAmount = (float)currentBagCount / (float)bagCount;
    }

    void Update()
    {

    }
}
