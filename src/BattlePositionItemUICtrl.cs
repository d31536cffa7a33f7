/*
 * Moves one minimap marker to follow the tank whose ID equals id, and hides the marker once that
 * tank's no-health flag is true. OnEnable subscribes to update events from two Entitas groups, and
 * OnDisable unsubscribes. init must set id and the map size before updates arrive, because both
 * handlers compare id and the position handler scales by width and height. Each handler ignores
 * other tanks and updates from other component indices.
 */
using Entitas;
using UnityEngine;

public class BattlePositionItemUICtrl : MonoBehaviour
{
    public int id;
    public RectTransform rectT;

    IGroup<GameEntity> tanksGroup;
    IGroup<GameEntity> tanksNoHealthGroup;

    float width;
    float height;

    private void Awake()
    {
        tanksGroup =
            Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.ID, GameMatcher.Position));
        tanksNoHealthGroup =
            Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth));

    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnEnable()
    {

        tanksGroup =
                Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.Position));
       
        tanksGroup.OnEntityUpdated += tankpositionUpdate;
               
        tanksNoHealthGroup = 
            Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.NoHealth));
        tanksNoHealthGroup.OnEntityUpdated += tankNoHealthUpdate;
    }

    private void OnDisable()
    {
        tanksGroup.OnEntityUpdated -= tankpositionUpdate;
        tanksNoHealthGroup.OnEntityUpdated -= tankNoHealthUpdate;
    }

    private void OnDestroy()
    {
        

    }
    /// <summary>
    /// t's sizeDelta is the map area positions are scaled into. Markers are placed relative to its
    /// centre.
    /// </summary>
    public void init(int id,RectTransform t)
    {
        this.id = id;
        width= t.sizeDelta.x;
        height= t.sizeDelta.y;
  
    }

    void tankpositionUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        // Only updates to component index 109 move the marker; other component changes on the same
        // entity are ignored.
        if (index != 109)
        {
            return;
        }
        if (id == entity.iD.ID)
        {
            // World x and z are divided by 565.6, multiplied by the map size, then shifted by half
            // of it. Example: x 282.8 with width 200 gives 0.5*200-100 = 0, and x 0 gives -100.
            float x = (((entity.position.position.x)) / 565.6f)  * width-width/2;
            float y = ((entity.position.position.z)/ 565.6f) * height-height/2;
            Vector2 pos = new Vector2(x, y);
            rectT.localPosition = pos;
        }
    }

    void tankNoHealthUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (index != 105)
        {
            return;
        }

        if (id == entity.iD.ID)
        {
            if (entity.noHealth.noHealth)
            {
                // Deactivating the marker triggers OnDisable, which unsubscribes both handlers, so
                // the marker stays hidden unless something else re-enables it.
                gameObject.SetActive(false);
            }

        }
    }

   

       void OnDrawGizmos()
    {
        
    }

     void draw()
     {
       
     }
}
