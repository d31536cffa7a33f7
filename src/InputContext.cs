/*
 * Builds the Input entity context and exposes a pair of members for each of seventeen flag
 * components, treating each flag as unique across the context. Each xEntity getter looks up the
 * group for that flag and returns its single entity or null, and each isX property reads or sets
 * presence through that getter. Setting true creates a new entity carrying the flag. Setting false
 * destroys the entity that carries it, along with any other components on it. Every pair repeats
 * the same logic, so a change to the pattern applies to all of them.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed class InputContext : Entitas.Context<InputEntity> {

    /// <summary>
    /// The literal 33 must equal InputComponentsLookup.TotalComponents and the length of its name
    /// and type arrays. Unlike GameContext, this count is hard-coded, so adding an Input component
    /// means updating it too.
    /// </summary>
    public InputContext() : base(33, 0, new Entitas.ContextInfo("Input", InputComponentsLookup.componentNames, InputComponentsLookup.componentTypes), (entity) => { return new Entitas.SafeAERC(entity); })
    {
    }

    /// <summary>
    /// GetGroup caches the group per matcher, so repeated calls are cheap after the first.
    /// GetSingleEntity returns null when no entity has BloodInput and throws when more than one
    /// does, which can happen if the flag is set directly on a second entity instead of through
    /// isBloodInput.
    /// </summary>
    public InputEntity bloodInputEntity { get { return GetGroup(InputMatcher.BloodInput).GetSingleEntity(); } }

    public bool isBloodInput {
        get { return bloodInputEntity != null; }
        set {
            var entity = bloodInputEntity;
            // The setter acts only when the requested state differs from the current one, so
            // assigning true while an entity already has the flag, or false while none does,
            // changes nothing. For example, isBloodInput = true twice leaves exactly one flagged
            // entity.
            if(value != (entity != null)) {
                if(value) {
                    // The entity-level isBloodInput setter adds the flag component to the fresh
                    // entity, which makes it join the BloodInput group read by the getter above.
                    CreateEntity().isBloodInput = true;
                } else {
                    // Destroying removes the whole entity rather than only the flag, so any other
                    // component stored on it is lost as well.
                    entity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// BramblesPropModleInput is one of five PropModleInput flags, each with its own unique entity,
    /// so several can be set at once and each sits on a separate entity.
    /// </summary>
    public InputEntity bramblesPropModleInputEntity { get { return GetGroup(InputMatcher.BramblesPropModleInput).GetSingleEntity(); } }

    public bool isBramblesPropModleInput {
        get { return bramblesPropModleInputEntity != null; }
        set {
            var entity = bramblesPropModleInputEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isBramblesPropModleInput = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity expInputEntity { get { return GetGroup(InputMatcher.ExpInput).GetSingleEntity(); } }

    public bool isExpInput {
        get { return expInputEntity != null; }
        set {
            var entity = expInputEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isExpInput = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// fireButtonEntity returns null when no entity has FireButton, so isFireButton is the check to
    /// use before dereferencing it.
    /// </summary>
    public InputEntity fireButtonEntity { get { return GetGroup(InputMatcher.FireButton).GetSingleEntity(); } }

    public bool isFireButton {
        get { return fireButtonEntity != null; }
        set {
            var entity = fireButtonEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isFireButton = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity grassPropModleInputEntity { get { return GetGroup(InputMatcher.GrassPropModleInput).GetSingleEntity(); } }

    public bool isGrassPropModleInput {
        get { return grassPropModleInputEntity != null; }
        set {
            var entity = grassPropModleInputEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isGrassPropModleInput = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity healthPropModleInputEntity { get { return GetGroup(InputMatcher.HealthPropModleInput).GetSingleEntity(); } }

    public bool isHealthPropModleInput {
        get { return healthPropModleInputEntity != null; }
        set {
            var entity = healthPropModleInputEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isHealthPropModleInput = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// InputA, InputD, InputS and InputW are four separate flags, each allowed on one entity.
    /// Setting several of them true creates several entities rather than one entity carrying them
    /// all.
    /// </summary>
    public InputEntity inputAEntity { get { return GetGroup(InputMatcher.InputA).GetSingleEntity(); } }

    public bool isInputA {
        get { return inputAEntity != null; }
        set {
            var entity = inputAEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isInputA = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity inputDEntity { get { return GetGroup(InputMatcher.InputD).GetSingleEntity(); } }

    public bool isInputD {
        get { return inputDEntity != null; }
        set {
            var entity = inputDEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isInputD = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity inputSEntity { get { return GetGroup(InputMatcher.InputS).GetSingleEntity(); } }

    public bool isInputS {
        get { return inputSEntity != null; }
        set {
            var entity = inputSEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isInputS = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity inputWEntity { get { return GetGroup(InputMatcher.InputW).GetSingleEntity(); } }

    public bool isInputW {
        get { return inputWEntity != null; }
        set {
            var entity = inputWEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isInputW = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity joystickInputMoveEntity { get { return GetGroup(InputMatcher.JoystickInputMove).GetSingleEntity(); } }

    public bool isJoystickInputMove {
        get { return joystickInputMoveEntity != null; }
        set {
            var entity = joystickInputMoveEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isJoystickInputMove = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// As with every pair, the getter runs GetGroup and GetSingleEntity on each call, so code that
    /// needs the entity repeatedly can keep the returned reference while it has not been destroyed.
    /// </summary>
    public InputEntity magnetInputEntity { get { return GetGroup(InputMatcher.MagnetInput).GetSingleEntity(); } }

    public bool isMagnetInput {
        get { return magnetInputEntity != null; }
        set {
            var entity = magnetInputEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isMagnetInput = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity manualLockEntity { get { return GetGroup(InputMatcher.ManualLock).GetSingleEntity(); } }

    public bool isManualLock {
        get { return manualLockEntity != null; }
        set {
            var entity = manualLockEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isManualLock = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// MExpInput and ExpInput are distinct matchers, so isMExpInput and isExpInput track separate
    /// entities.
    /// </summary>
    public InputEntity mExpInputEntity { get { return GetGroup(InputMatcher.MExpInput).GetSingleEntity(); } }

    public bool isMExpInput {
        get { return mExpInputEntity != null; }
        set {
            var entity = mExpInputEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isMExpInput = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity minePropModleInputEntity { get { return GetGroup(InputMatcher.MinePropModleInput).GetSingleEntity(); } }

    public bool isMinePropModleInput {
        get { return minePropModleInputEntity != null; }
        set {
            var entity = minePropModleInputEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isMinePropModleInput = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    public InputEntity moreAttackPropModleInputEntity { get { return GetGroup(InputMatcher.MoreAttackPropModleInput).GetSingleEntity(); } }

    public bool isMoreAttackPropModleInput {
        get { return moreAttackPropModleInputEntity != null; }
        set {
            var entity = moreAttackPropModleInputEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isMoreAttackPropModleInput = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// In this last pair, as in the others, the destroy branch runs only when the getter returned a
    /// non-null entity, so clearing an absent flag never calls Destroy on null.
    /// </summary>
    public InputEntity skillButtonEntity { get { return GetGroup(InputMatcher.SkillButton).GetSingleEntity(); } }

    public bool isSkillButton {
        get { return skillButtonEntity != null; }
        set {
            var entity = skillButtonEntity;
            if(value != (entity != null)) {
                if(value) {
                    CreateEntity().isSkillButton = true;
                } else {
                    entity.Destroy();
                }
            }
        }
    }
}
