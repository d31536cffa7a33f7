/*
 * Keeps a floating label for one tank (name, level text, flag and outline colour) in step with
 * that tank's entity. Start subscribes to Entitas group events for the Tank+Render and Tank+Level
 * component pairs. Each handler fires for every matching tank and acts only when the entity's ID
 * equals this label's id. OnDestroy removes the same handlers.
 */
using Entitas;
using UnityEngine;
using UnityEngine.UI;
public class TankNameCtrl : MonoBehaviour
{
    public int id;
    public GameEntity tank;
    public Text nameText;
    public Color MyNameColor;
    public Color OtherNameColor;
    public Outline NameOutline;
    public CanvasGroup cg;
    public Text LvText;
    private GameEntity mytank;
    private GameContext gamectx;
    private IGroup<GameEntity> tankGroup;
    public Image flagImg;
    /// <summary>
    /// Start reads id and tank, so this must run before Start does, normally right after the label
    /// is instantiated.
    /// </summary>
    public void SetID(int id,GameEntity entity)
    {
        this.id = id;
        this.tank = entity;
    }

    // Use this for initialization
    void Start ()
    {
        gamectx = Contexts.sharedInstance.game;
        tankGroup = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID));
        var renderGroup = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.Render));
        // RenderName has two overloads, and the compiler picks one per event by delegate
        // signature: the four-parameter one for added, the five-parameter one for updated.
        renderGroup.OnEntityAdded += RenderName;
        renderGroup.OnEntityUpdated += RenderName;
        var levelGroup = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level));
        levelGroup.OnEntityAdded += LevelAdd;
        levelGroup.OnEntityUpdated += LevelUpdate;
        if (tank != null && tank.hasLevel)
        {
            LvText.text = "Lv." + tank.level.Level;
        }
        if (nameText != null)
        {
            // Returning here also skips the flag and the outline colour, so a tank without a name
            // keeps the prefab defaults for those.
            if (tank == null || !tank.hasName)
            {
                return;
            }
            nameText.text = tank.name.name;

        }
        if (flagImg != null)
        {
            SetFlag(tank.flag.flagName);
        }
        if (id == MyInfoData.ID)
        {
            NameOutline.effectColor = MyNameColor;
        }
        else
        {
            NameOutline.effectColor = OtherNameColor;
        }
    }
    void SetFlag(string flagName)
    {
        // The flag name "none" hides the image by making it fully transparent rather than clearing
        // its sprite.
        if (flagName != "none")
        {
            flagImg.color = new Color(1f, 1f, 1f, 1f);
            // If the named sprite cannot be loaded, a fixed fallback flag is shown instead.
            if (SimpleLoader.LoadFlag(flagName) != null)
            {
                flagImg.sprite = SimpleLoader.LoadFlag(flagName);
            }
            else
            {
                flagImg.sprite = SimpleLoader.LoadFlag("美国");
            }
        }
        else
        {
            flagImg.color = new Color(1f, 1f, 1f, 0f);
        }
    }
    void LevelUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        // Level events arrive for every tank, so this label updates only for its own id.
        if (entity.iD.ID == id)
        {
            LvText.text = "Lv."+entity.level.Level;
        }
    }
    void LevelAdd(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == id)
        {
            LvText.text = "Lv." + entity.level.Level;
        }
    }
    void RenderName(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            Render(entity.render.isRender);
        }
    }
    void RenderName(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == id)
        {
            Render(entity.render.isRender);
        }
    }
    void Render(bool isRender)
    {
        // Visibility changes only the CanvasGroup alpha, and the GameObject stays active.
        if (isRender)
        {
            cg.alpha = 1f;
        }
        else
        {
            cg.alpha = 0f;
        }
    }
    void OnDestroy()
    {
        // Entitas caches one group per matcher, so these calls return the groups subscribed in
        // Start and the handlers are actually removed.
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Render)).OnEntityAdded -= RenderName;
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Render)).OnEntityUpdated -= RenderName;
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level)).OnEntityAdded -= LevelAdd;
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level)).OnEntityUpdated -= LevelUpdate;
    }
}
