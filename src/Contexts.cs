/*
 * Owns the two Entitas contexts, game and input, behind a lazily created shared instance. The
 * constructor builds both contexts first. Then it uses reflection to run every public method
 * marked PostConstructor, so such methods can rely on game and input already existing. Reset walks
 * allContexts and resets each context in turn.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System;
using System.Linq;
using System.Reflection;


/// <summary>
/// Entitas的上下文集合，包含Game和Input两个上下文。
/// </summary>
public class Contexts : IContexts
{
    private static Contexts _sharedInstance;

    /// <summary>
    /// Contexts提供了对所有上下文的访问权限，是一个单例对象，可以全局使用。
    /// </summary>
    public static Contexts sharedInstance
    {
        get
        {
            // The instance is created on first read. Assigning null through the setter makes the
            // next read build a fresh Contexts.
            if (_sharedInstance == null)
            {
                _sharedInstance = new Contexts();
            }

            return _sharedInstance;
        }
        set { _sharedInstance = value; }
    }



    public GameContext game { get; set; }
    public InputContext input { get; set; }

    /// <summary>
    /// 将所有的上下文合成一个列表
    /// </summary>
    public IContext[] allContexts { get { return new IContext[] { game, input }; } }

    /// <summary>
    /// 创建所有的上下文
    /// </summary>
    public Contexts()
    {
        game = new GameContext();
        input = new InputContext();

        // 调用所有标记了PostConstructor的方法
        var postConstructors = GetType().GetMethods()
            .Where(method => Attribute.IsDefined(method, typeof(PostConstructorAttribute)));
        // GetType() also picks up methods of any subclass. Each marked method is invoked with no
        // arguments, so a marked method that takes parameters throws here.
        foreach (var postConstructor in postConstructors)
        {
            postConstructor.Invoke(this, null);
        }
    }

    public void Reset()
    {
        // allContexts builds a new array on every read, and it lists game before input.
        foreach (var context in allContexts)
        {
            context.Reset();
        }
    }
}
