/*
 * Input-context component holding one integer; unlike the key flags, it is not Unique.
 */
using Entitas;

[Input]
public class InputCountComponent : IComponent {
    public int value;
}
