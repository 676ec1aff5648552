// Stand-in for the game's EntityStates: the state that a skill runs on a body's state machine.
using System;
using RoR2;
using UnityEngine;

namespace EntityStates
{
    public struct SerializableEntityStateType
    {
        public Type stateType { get; }

        public SerializableEntityStateType(Type stateType)
        {
            this.stateType = stateType;
        }
    }

    public enum InterruptPriority
    {
        Any
    }

    public class EntityState
    {
        public EntityStateMachine outer;

        public GameObject gameObject
        {
            get { return outer.gameObject; }
        }

        public Transform transform
        {
            get { return outer.transform; }
        }

        public virtual void OnEnter()
        {
        }
    }

    public class BaseState : EntityState
    {
    }

    // The main state of a body's "Weapon" machine: no skill is running.
    public class Idle : EntityState
    {
    }
}
