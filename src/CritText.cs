/*
 * Animates a floating text label over the local player's tank. Each time the component is enabled,
 * it listens for tank entities with an ID and position being added. The first one matching the
 * local player's ID has its world position converted into the label's anchored UI position, which
 * starts an arc: a short rise, then a faster fall with sideways drift. isPlaying limits this to
 * one run per enable.
 */
using UnityEngine;
using System.Collections;
using Entitas;
using UnityEngine.UI;

public class CritText : MonoBehaviour
{

    private float MoveSpeed_x = 5;
    private float MoveSpeed_y = 50;

    public Text text;
    public RectTransform Rect;

    public float offset_x;
    public float offset_y_Up, offset_y_Down;

    private int random_X;
    private bool isPlaying = false;

    GameContext gamectx;
    /// <summary>
    /// The handler added here is removed in OnDisable; GetGroup with the same matcher returns the
    /// same group, so the removal reaches it.
    /// </summary>
    void OnEnable()
    {
        isPlaying = true;
        gamectx = Contexts.sharedInstance.game;
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.Position)).OnEntityAdded += TestAdd;
    }

    void TestAdd(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == MyInfoData.ID)
        {
            if (!isPlaying)
            {
                return;
            }
            TextMove(entity.position.position);
            isPlaying = false;
        }
    }

    void OnDisable()
    {
        if (gamectx != null)
        {
            gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.Position)).OnEntityAdded -= TestAdd;
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void TextMove(Vector3 targetPos)
    {
        // The integer range excludes its top, so the sideways factor runs from -10 to 9 and the
        // drift is up to 50 units per second either way.
        random_X = Random.Range(-10, 10);
        // Viewport coordinates are 0-1, so they are scaled by the parent rect size and taken
        // relative to the anchor reference point to give the anchoredPosition.
        Vector3 spotPos = Camera.main.WorldToViewportPoint(targetPos);
        // The point the anchored position is measured from, as a fraction of the parent. Example:
        // anchors both at (0.5, 0.5), a viewport point of (0.75, 0.5) and an 800 by 600 parent
        // give (0.25, 0), scaled to (200, 0).
        Vector2 anchorRef = Rect.anchorMin + Vector2.Scale(Rect.anchorMax - Rect.anchorMin, Rect.pivot);
        Vector2 parentSize = ((RectTransform)Rect.parent).rect.size;
        spotPos = Vector2.Scale((Vector2)spotPos - anchorRef, parentSize);
        StartCoroutine(TextMove_Y(spotPos));
    }

    /// <summary>
    /// Drifts the label sideways only, at the height it was given, for about five seconds, adding
    /// the same drift to offset_x.
    /// </summary>
    IEnumerator TextMove_X(Vector3 pos)
    {
        float x = pos.x;
        float alphaX = 0;
        while (true)
        {
            offset_x += Time.deltaTime * random_X * MoveSpeed_x;
            alphaX += Time.deltaTime;
            x += Time.deltaTime * random_X * MoveSpeed_x;
            Rect.anchoredPosition = new Vector2(x, pos.y);
            if (alphaX > 5f)
                yield break;
            else
                yield return null;
        }

    }

    /// <summary>
    /// For the first half second the label rises at 50 units per second, about 25 in total. After
    /// one idle frame it falls at 100 per second until 2.5 seconds have passed, ending roughly 175
    /// below its start.
    /// </summary>
    IEnumerator TextMove_Y(Vector3 pos)
    {
        float y = pos.y, x = pos.x;
        float alphaY = 0;
        while (alphaY < 0.5f)
        {
            alphaY += Time.deltaTime;
            y += Time.deltaTime * MoveSpeed_y;
            x += Time.deltaTime * random_X * MoveSpeed_x;
            Rect.anchoredPosition = new Vector2(x, y);
            yield return null;
        }
        yield return null;
        while (alphaY >= 0.5f)
        {
            alphaY += Time.deltaTime;
            y -= Time.deltaTime * MoveSpeed_y * 2;
            x += Time.deltaTime * random_X * MoveSpeed_x;
            Rect.anchoredPosition = new Vector2(x, y);
            if (alphaY > 2.5f)
                yield break;
            else
                yield return null;
        }
    }
}
