// Stand-in for the game's RoR2: the body components, catalogs, state machines and summoning that
// the plugin and its skills use. It has no network, simulation or rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public class CharacterBody : MonoBehaviour
    {
        public GameObject preferredPodPrefab;
        public GameObject crosshairPrefab;
        public float baseDamage;
        public float levelDamage;
        public float baseCrit;
        public float levelCrit;
        public float baseMaxHealth;
        public float levelMaxHealth;
        public float baseArmor;
        public float baseRegen;
        public float levelRegen;
        public float baseMoveSpeed;
        public float baseAttackSpeed;
        public string baseNameToken;
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelBaseTransform;
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary;
        public GenericSkill secondary;
        public GenericSkill utility;
        public GenericSkill special;
        public GenericSkill[] allSkills;
    }

    public class GenericSkill : MonoBehaviour
    {
        internal SkillFamily _skillFamily;

        // The variant that the loadout picked; 0 is the family's default.
        public int variantIndex;

        public SkillFamily skillFamily
        {
            get { return _skillFamily; }
        }

        public SkillDef skillDef
        {
            get { return _skillFamily.variants[variantIndex].skillDef; }
        }

        // What pressing the skill's key does: its activation state runs on the body's machine
        // that the skill names.
        public void Execute()
        {
            EntityStateMachine machine = gameObject.GetComponents<EntityStateMachine>().First(m => m.customName == skillDef.activationStateMachineName);
            machine.SetNextState((EntityState)Activator.CreateInstance(skillDef.activationState.stateType));
        }
    }

    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public SerializableEntityStateType mainStateType;
        public EntityState state;

        // There is no frame loop: the next state is entered at once.
        public void SetNextState(EntityState nextState)
        {
            state = nextState;
            nextState.outer = this;
            nextState.OnEnter();
        }

        public void SetNextStateToMain()
        {
            SetNextState((EntityState)Activator.CreateInstance(mainStateType.stateType));
        }
    }

    public class CharacterMaster : MonoBehaviour
    {
        // Every master in play.
        public static readonly List<CharacterMaster> instancesList = new List<CharacterMaster>();

        public GameObject bodyPrefab;
        public GameObject ownerBodyObject;
    }

    public class MasterSummon
    {
        public GameObject masterPrefab;
        public Vector3 position;
        public GameObject summonerBodyObject;

        public CharacterMaster Perform()
        {
            CharacterMaster master = UnityEngine.Object.Instantiate(masterPrefab).GetComponent<CharacterMaster>();
            master.transform.position = position;
            master.ownerBodyObject = summonerBodyObject;
            CharacterMaster.instancesList.Add(master);
            return master;
        }
    }

    public class SurvivorDef
    {
        public GameObject bodyPrefab;
        public string descriptionToken;
        public GameObject displayPrefab;
        public Color primaryColor;
        public string name;
        public string unlockableName;
    }

    public static class SurvivorCatalog
    {
        public static readonly List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
    }

    public class ItemDisplay : MonoBehaviour
    {
    }

    public class SetStateOnHurt : MonoBehaviour
    {
        public bool canBeStunned = true;
        public bool canBeHitStunned = true;
        public bool canBeFrozen = true;
    }

    public static class ViewablesCatalog
    {
        public class Node
        {
            public Node(string name, bool isFolder, Node parent)
            {
            }
        }
    }

    public static class BodyCatalog
    {
        public static event Action<List<GameObject>> getAdditionalEntries;

        private static GameObject[] bodyPrefabs = new GameObject[0];

        public static void Init()
        {
            global::On.RoR2.BodyCatalog.Run(Build);
        }

        // The game's own bodies first, then those that mods hand in.
        private static void Build()
        {
            List<GameObject> entries = Resources.LoadAll<GameObject>("Prefabs/CharacterBodies").ToList();
            getAdditionalEntries?.Invoke(entries);
            bodyPrefabs = entries.ToArray();
        }

        public static int FindBodyIndex(string bodyName)
        {
            return Array.FindIndex(bodyPrefabs, body => body.name == bodyName);
        }

        public static GameObject GetBodyPrefab(int bodyIndex)
        {
            return bodyPrefabs[bodyIndex];
        }

        internal static void Reset()
        {
            getAdditionalEntries = null;
            bodyPrefabs = new GameObject[0];
        }
    }
}
