using System;

/// <summary>
/// A health change waiting on a tank's UpdateHealth component: who caused it, why, and how much.
/// </summary>
[Serializable]
public class UpdateHealthObject
{
    public int attackID;
    public UpdateHealthType updateType;
    public float health;
}
