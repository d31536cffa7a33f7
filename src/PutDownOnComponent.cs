/*
 * Input-context flag; TankLockSystem fires when isTrue is set, then resets it to false.
 */
using Entitas;

[Input]
public class PutDownOnComponent : IComponent {
    public bool isTrue;
}
