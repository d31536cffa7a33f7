/*
 * Entitas component that gives a game-context entity one float coefficient.
 */
using Entitas;

[Game]
public class AttenuationCoefficientComponent : IComponent {
    public float attenuationCoefficient;
}
