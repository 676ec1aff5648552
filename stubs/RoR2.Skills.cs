// Stand-in for the game's RoR2.Skills: skill definitions, skill families and the catalog that
// holds the registered ones.
using System.Collections.Generic;
using EntityStates;
using UnityEngine;

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public int baseMaxStock;
        public float baseRechargeInterval;
        public bool beginSkillCooldownOnSkillEnd;
        public bool canceledFromSprinting;
        public bool fullRestockOnAssign;
        public InterruptPriority interruptPriority;
        public bool isBullets;
        public bool isCombatSkill;
        public bool mustKeyPress;
        public bool noSprint;
        public int rechargeStock;
        public int requiredStock;
        public float shootDelay;
        public int stockToConsume;
        public Sprite icon;
        public string skillDescriptionToken;
        public string skillName;
        public string skillNameToken;
    }

    public class SkillFamily : ScriptableObject
    {
        public struct Variant
        {
            public SkillDef skillDef;
            public string unlockableName;
            public ViewablesCatalog.Node viewableNode;
        }

        public Variant[] variants;

        public SkillDef defaultSkillDef
        {
            get { return variants[0].skillDef; }
        }
    }

    public static class SkillCatalog
    {
        public static readonly List<SkillDef> skillDefs = new List<SkillDef>();
        public static readonly List<SkillFamily> skillFamilies = new List<SkillFamily>();
    }
}
