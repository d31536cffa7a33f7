/*
 * Holds a GameEntity reference on a GameObject component.
 */
using UnityEngine;


public class EntityLink : MonoBehaviour {

    public GameEntity entity;
}
