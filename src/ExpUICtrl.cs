/*
 * Drives the local player's experience bar and level label. It listens for updates on entities
 * with current experience and a level, and turns the player's experience into a 0 to 1 fraction.
 * It then restarts a coroutine that tweens the slider to that fraction and pulses the fill twice
 * in size and colour.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using UnityEngine;
using UnityEngine.UI;

public class ExpUICtrl : MonoBehaviour {
    GameContext ctx;
    public Slider exp;
    public Text level;
    public Image fillImg;
    private float aniTime;
    private Color startColor;
    private Color endColor;
    private WaitForSeconds waitForSeconds;
	// Use this for initialization
	void Start () {
        init();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnDestroy()
    {
        // GetGroup returns the same cached group for the same matcher, so this removes the handler
        // added in init.
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.CurrentExp, GameMatcher.Level)).OnEntityUpdated -=updateExp;
    }
    private void init()
    {
        aniTime = 0.4f;
        waitForSeconds = new WaitForSeconds(aniTime/4);
        startColor = new Color(81f/255,195f/255,251f/255);
        endColor = new Color(178f/255,212f/255,250f/255);
        exp.enabled = true;
        exp.value = 0;
        fillImg.color =startColor;
        ctx = Contexts.sharedInstance.game;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.CurrentExp,GameMatcher.Level)).OnEntityUpdated +=updateExp;
    }

    float endValue;
    /// <summary>
    /// endValue is a field so that the coroutine reads the most recent target. Example: 30 of 120
    /// experience gives 0.25. If the bar stood at 0.9, a drop like this, as after a level-up, snaps
    /// the bar to 0 so it tweens up to 0.25 instead of backwards.
    /// </summary>
    private void updateExp(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID==MyInfoData.ID)
        {
            endValue = (float)entity.currentExp.value/entity.exp.Exp;
            if (endValue<exp.value)
            {
                exp.value = 0;
            }
              
            // Stopping by name works only because the coroutine is also started by name; each
            // update restarts the whole animation.
            StopCoroutine("DoSliderAni");
            StartCoroutine("DoSliderAni");
            level.text = entity.level.Level.ToString();		
        }
    }

    /// <summary>
    /// After the 0.2-second fill, each quarter of aniTime (0.1 s) alternates between a 1.25
    /// vertical stretch in endColor and normal size in startColor.
    /// </summary>
    IEnumerator DoSliderAni()
    {
        exp.DOValue(endValue, 0.2f);
        yield return new WaitForSeconds(0.2f);
        fillImg.transform.DOScale(new Vector3(1, 1.25f, 1), aniTime / 4);
        fillImg.DOColor(endColor, aniTime / 4);
        yield return waitForSeconds;
        fillImg.transform.DOScale(1, aniTime / 4);
        fillImg.DOColor(startColor, aniTime / 4);
        yield return waitForSeconds;
        fillImg.transform.DOScale(new Vector3(1, 1.25f, 1), aniTime / 4);
        fillImg.DOColor(endColor, aniTime / 4);
        yield return waitForSeconds;
        fillImg.transform.DOScale(1, aniTime / 4);
        fillImg.DOColor(startColor, aniTime / 4);
    }
}
