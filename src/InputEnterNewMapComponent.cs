/*
 * Input-context component holding one boolean; not Unique, so several entities may carry it.
 */
using Entitas;

[Input]
public class InputEnterNewMapComponent : IComponent {
    public bool value;
}
