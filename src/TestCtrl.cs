/// <summary>
/// The switches that let the AI tanks move (ai移动) and attack (ai攻击); screens turn them off while
/// the game waits (countdown, pause, results). The first battle makes the instance with init.
/// </summary>
public class TestCtrl
{
    public static TestCtrl instance;

    public bool ai移动 = true;
    public bool ai攻击 = true;

    public static void init()
    {
        instance = new TestCtrl();
    }
}
