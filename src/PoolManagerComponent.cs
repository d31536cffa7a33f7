/*
 * Flag that makes CleanGameObjectSystem despawn the object to pool "p" rather than destroy it.
 */
using Entitas;


[Game]
public class PoolManagerComponent:IComponent{
    
}
