/*
 * Game component telling which ShellTypeEnum kind (none, PaoDan, DaoDan, SanDan) a shell is.
 */
using Entitas;

[Game]
public class ShellTypeComponent : IComponent {
    public ShellTypeEnum shelltype;
}
