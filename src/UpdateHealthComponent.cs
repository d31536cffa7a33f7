using Entitas;
using System.Collections.Generic;

/// <summary>
/// Health changes waiting to be applied to a tank.
/// </summary>
[Game]
public class UpdateHealthComponent : IComponent {
    public List<UpdateHealthObject> updateHealthList;
}
