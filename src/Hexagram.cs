using UnityEngine;

/// <summary>
/// The hexagon chart of a tank's properties on the tank page. ShowTankProperty puts the tank's
/// skin factors (health, attack, move speed, attack speed, shoot range, crit) on its six corners.
/// </summary>
public class Hexagram : MonoBehaviour
{
    public static Hexagram instance;

    public float[] values = new float[6];

    void Awake()
    {
        instance = this;
    }

    public void ShowTankProperty(int tankId)
    {
        TankSkinConfigure skin = MyInfoData.getTankSkinConfigure(tankId.ToString());
        if (skin == null)
        {
            return;
        }
        values[0] = float.Parse(skin.Health);
        values[1] = float.Parse(skin.Attack);
        values[2] = float.Parse(skin.MoveSpeed);
        values[3] = float.Parse(skin.AttackSpeed);
        values[4] = float.Parse(skin.ShootRange);
        values[5] = float.Parse(skin.Crit);
    }
}
