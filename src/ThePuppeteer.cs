/*
 * Builds and registers a new playable Risk of Rain 2 survivor as a BepInEx plugin. Awake clones
 * the Imp body prefab, removes its skills and adds four empty skill slots. Skills then fills each
 * slot's family with nine variants, each a SkillDef that runs a Summonerskills entity state and
 * borrows the icon of another character's default skill. Awake then sets the body's stats and
 * registers it with the body catalog and the survivor list, with a catalog hook that renames it
 * afterwards. The PuppetBody field is the shared state: it must be assigned before AddSkillSlot
 * and Skills read it, and the slots must exist before Skills runs.
 */
using System;
using System.Collections.Generic;
using BepInEx;
using UnityEngine;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Skills;
using EntityStates;
using static UnityEngine.Object;

namespace MibeTo
{
    /// <summary>
    /// The hard dependency stops BepInEx loading the plugin without R2API, and the submodule
    /// attribute asks R2API to enable the four APIs used below.
    /// </summary>
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.Puppet.Puppeteer", "ThePuppeteer", "1.0")]
    [R2APISubmoduleDependency("SurvivorAPI", "LoadoutAPI", "PrefabAPI", "SkillAPI")]
    public class ThePuppeteer : BaseUnityPlugin
    {
        /// <summary>
        /// The cloned body prefab that every other member edits or registers; it is null until the
        /// first line of Awake runs.
        /// </summary>
        public GameObject PuppetBody;

        public void Awake()
        {
            // The clone is registered for networking (the true argument), so each change below is
            // made to a registered prefab rather than to the original Imp prefab.
            PuppetBody = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/CharacterBodies/ImpBody"), "PuppetBody", true);
            // The clone's own model object serves as the display prefab in the SurvivorDef below.
            GameObject displayModel = PuppetBody.GetComponent<ModelLocator>().modelBaseTransform.gameObject;
            PuppetBody.GetComponent<CharacterBody>().preferredPodPrefab = Resources.Load<GameObject>("prefabs/networkedobjects/survivorpod");

            // Every inherited GenericSkill is removed, including any on child objects, so only the
            // four slots added below remain.
            foreach (GenericSkill existingSkill in PuppetBody.GetComponentsInChildren<GenericSkill>())
            {
                DestroyImmediate(existingSkill);
            }

            SkillLocator skillLocator = PuppetBody.GetComponent<SkillLocator>();
            // allSkills is private and can still point at the destroyed components, so it is reset
            // through reflection to an empty array before the new slots are added.
            skillLocator.SetFieldValue("allSkills", new GenericSkill[0]);
            skillLocator.primary = AddSkillSlot();
            skillLocator.secondary = AddSkillSlot();
            skillLocator.utility = AddSkillSlot();
            skillLocator.special = AddSkillSlot();

            // Must come after the four slots exist, because Skills reads each slot's skillFamily
            // and writes into its variants array.
            Skills();

            // The base values grow by the level values per level, so at level 3 maximum health is
            // 300 + 2 × 20 = 340 under the usual linear scaling.
            CharacterBody body = PuppetBody.GetComponentInChildren<CharacterBody>();
            body.crosshairPrefab = Resources.Load<GameObject>("prefabs/crosshair/standardcrosshair");
            body.baseDamage = 10f;
            body.levelDamage = 0.2f;
            body.baseCrit = 0.5f;
            body.levelCrit = 0.2f;
            body.baseMaxHealth = 300f;
            body.levelMaxHealth = 20f;
            body.baseArmor = 40f;
            body.baseRegen = 0.5f;
            body.levelRegen = 0.3f;
            body.baseMoveSpeed = 20f;
            body.baseAttackSpeed = 2f;
            body.baseNameToken = "PuppetBody";

            // ItemDisplay and SetStateOnHurt are added and then fetched again with GetComponent;
            // these three flags turn off stun, hit-stun and freezing.
            PuppetBody.AddComponent<ItemDisplay>();
            PuppetBody.AddComponent<SetStateOnHurt>();
            PuppetBody.GetComponent<SetStateOnHurt>().canBeStunned = false;
            PuppetBody.GetComponent<SetStateOnHurt>().canBeHitStunned = false;
            PuppetBody.GetComponent<SetStateOnHurt>().canBeFrozen = false;
            PuppetBody.GetComponent<ItemDisplay>().enabled = true;

            // The lambda adds the prefab to the list the body catalog builds, which is what lets
            // FindBodyIndex locate it by name in the hook below.
            BodyCatalog.getAdditionalEntries += (List<GameObject> list) =>
            {
                list.Add(PuppetBody);
            };

            SurvivorDef survivorDef = new SurvivorDef
            {
                bodyPrefab = PuppetBody,
                descriptionToken = Environment.NewLine + "one of necros OWN creation could it be she turns her back to her company?" + Environment.NewLine,
                displayPrefab = displayModel,
                primaryColor = new Color(0.8039216f, 0.48235294f, 0.84313726f),
                name = "PuppetBody",
                unlockableName = ""
            };
            // The survivor uses PuppetBody both as its body and, through displayModel, for its
            // display.
            SurvivorAPI.AddSurvivor(survivorDef);

            // orig runs first so the catalog is filled before the lookup; the name token set to
            // "PuppetBody" earlier is then replaced on the catalog's prefab.
            On.RoR2.BodyCatalog.Init += (orig) =>
            {
                orig();
                int bodyIndex = BodyCatalog.FindBodyIndex("PuppetBody");
                BodyCatalog.GetBodyPrefab(bodyIndex).GetComponent<CharacterBody>().baseNameToken = "The Puppeteer";
            };
        }

        /// <summary>
        /// Adds one GenericSkill to the root object and gives it a new, registered SkillFamily
        /// whose variants array has one default entry. That single slot is what Skills overwrites
        /// at index 0 before appending the rest.
        /// </summary>
        private GenericSkill AddSkillSlot()
        {
            GenericSkill slot = PuppetBody.AddComponent<GenericSkill>();
            SkillFamily family = ScriptableObject.CreateInstance<SkillFamily>();
            family.variants = new SkillFamily.Variant[1];
            SkillAPI.AddSkillFamily(family);
            // _skillFamily is private, so it is set through reflection. The skillFamily property
            // read in Skills returns this same family object.
            slot.SetFieldValue("_skillFamily", family);
            return slot;
        }

        /// <summary>
        /// Each family follows the same pattern: the first SkillDef, which also gets a skillName,
        /// replaces the placeholder at index 0, then eight AppendVariant calls grow the array one
        /// entry at a time to nine variants. Every call creates a new SkillDef, even when it uses a
        /// state type that an earlier family already used.
        /// </summary>
        public void Skills()
        {
            SkillLocator skillLocator = PuppetBody.GetComponent<SkillLocator>();

            // Only this skill sets mustKeyPress, so this primary needs a fresh press for each
            // activation, while every other skill here keeps the default of false.
            SkillDef huntPrimary = CreateSkill(typeof(Summonerskills.EntityStates.Huntress), "HuntressBody", "Manipulate huntress to attack for you", "Huntress", 0.5f, noSprint: false, mustKeyPress: true, skillName: "hunt");
            SkillFamily primaryFamily = skillLocator.primary.skillFamily;
            // In this family every variant is given huntPrimary's name token as its viewable node
            // name, so all nine nodes are named "Huntress".
            primaryFamily.variants[0] = CreateVariant(huntPrimary, "", huntPrimary.skillNameToken);
            AppendVariant(primaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Acrid), "CrocoBody", "Manipulate Acrid to attack for you", "acrid", 0.3f, fullRestockOnAssign: false), "Acrid", huntPrimary.skillNameToken);
            AppendVariant(primaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Loader), "LoaderBody", "Manipulate Loader to attack for you", "Loader", 0.1f), "Loader", huntPrimary.skillNameToken);
            AppendVariant(primaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Mercenary), "MercBody", "Manipulate mercenary to attack for you", "mercenary", 0.1f), "mercenary", huntPrimary.skillNameToken);
            AppendVariant(primaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.MulT), "ToolbotBody", "Manipulate Mul-T to attack for you", "Mul-T", 0.1f), "Mul-T", huntPrimary.skillNameToken);
            AppendVariant(primaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Artificer), "MageBody", "Manipulate Artificer to attack for you", "Artificer", 0.1f), "Artificer", huntPrimary.skillNameToken);
            AppendVariant(primaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Rex), "TreebotBody", "Manipulate Rex to attack for you", "Rex", 0.1f), "Rex", huntPrimary.skillNameToken);
            AppendVariant(primaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Commando), "CommandoBody", "Manipulate Commando to attack for you", "Commando", 0.1f), "Commando", huntPrimary.skillNameToken);
            AppendVariant(primaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Engineer), "EngiBody", "Manipulate Engineer to attack for you", "Engineer", 0.1f), "Enginer", huntPrimary.skillNameToken);

            SkillDef loadSecondary = CreateSkill(typeof(Summonerskills.EntityStates.Loader), "LoaderBody", "Manipulate Loader to attack for you", "Loader", 0.1f, skillName: "load");
            SkillFamily secondaryFamily = skillLocator.secondary.skillFamily;
            secondaryFamily.variants[0] = CreateVariant(loadSecondary, "", loadSecondary.skillNameToken);
            AppendVariant(secondaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Mercenary), "MercBody", "Manipulate Mercenary to attack for you", "Mercenary", 0.3f, fullRestockOnAssign: false), "Acrid");
            // Passing null for noSprint and isCombatSkill leaves those two fields at the values
            // SkillDef already holds, instead of applying CreateSkill's defaults of true and
            // false.
            AppendVariant(secondaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Huntress), "HuntressBody", "Manipulate Huntress to attack for you", "Huntress", 0.1f, noSprint: null, isCombatSkill: null), "Huntress");
            AppendVariant(secondaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Acrid), "CrocoBody", "Manipulate Acrid to attack for you", "Acrid", 0.1f), "Acrid");
            AppendVariant(secondaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.MulT), "ToolbotBody", "Manipulate Mul-T to attack for you", "Mul-T", 0.1f), "Mul-T");
            AppendVariant(secondaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Artificer), "MageBody", "Manipulate Artificer to attack for you", "Artificer", 0.1f), "Artificer");
            // Here fullRestockOnAssign and beginSkillCooldownOnSkillEnd are null, so CreateSkill
            // skips both assignments and the SkillDef keeps its own values.
            AppendVariant(secondaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Rex), "TreebotBody", "Manipulate Rex to attack for you", "Rex", 0.1f, fullRestockOnAssign: null, beginSkillCooldownOnSkillEnd: null), "Rex");
            AppendVariant(secondaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Commando), "CommandoBody", "Manipulate Commando to attack for you", "Commando", 0.1f), "Commando");
            AppendVariant(secondaryFamily, CreateSkill(typeof(Summonerskills.EntityStates.Engineer), "EngiBody", "Manipulate Engineer to attack for you", "Engineer", 0.1f), "Engineer");

            SkillDef stoneUtility = CreateSkill(typeof(Summonerskills.EntityStates.Acrid), "CrocoBody", "Manipulate Acrid to attack for you", "Acrid", 0.5f, skillName: "stone");
            SkillFamily utilityFamily = skillLocator.utility.skillFamily;
            utilityFamily.variants[0] = CreateVariant(stoneUtility, "", stoneUtility.skillNameToken);
            AppendVariant(utilityFamily, CreateSkill(typeof(Summonerskills.EntityStates.Mercenary), "MercBody", "Manipulate Mercenary to attack for you", "Mercenary", 0.3f, fullRestockOnAssign: false), "Acrid");
            AppendVariant(utilityFamily, CreateSkill(typeof(Summonerskills.EntityStates.Huntress), "HuntressBody", "Manipulate Huntress to attack for you", "Huntress", 0.1f), "Huntress");
            AppendVariant(utilityFamily, CreateSkill(typeof(Summonerskills.EntityStates.Loader), "LoaderBody", "Manipulate loader to attack for you", "Loader", 0.1f), "mercenary");
            AppendVariant(utilityFamily, CreateSkill(typeof(Summonerskills.EntityStates.MulT), "ToolbotBody", "Manipulate Mul-T to attack for you", "Mul-T", 0.1f), "Mul-T");
            AppendVariant(utilityFamily, CreateSkill(typeof(Summonerskills.EntityStates.Artificer), "MageBody", "Manipulate Artificer to attack for you", "Artificer", 0.1f), "Artificer");
            AppendVariant(utilityFamily, CreateSkill(typeof(Summonerskills.EntityStates.Rex), "TreebotBody", "Manipulate Rex to attack for you", "Rex", 0.1f, fullRestockOnAssign: null), "Rex");
            AppendVariant(utilityFamily, CreateSkill(typeof(Summonerskills.EntityStates.Commando), "CommandoBody", "Manipulate Commando to attack for you", "Commando", 0.1f), "Commando");
            AppendVariant(utilityFamily, CreateSkill(typeof(Summonerskills.EntityStates.Engineer), "EngiBody", "Manipulate Engineer to attack for you", "Engineer", 0.1f), "Enginer");

            SkillDef mercSpecial = CreateSkill(typeof(Summonerskills.EntityStates.Mercenary), "MercBody", "Manipulate mercenary to attack for you", "mercenary", 0.3f, fullRestockOnAssign: false, skillName: "merc");
            SkillFamily specialFamily = skillLocator.special.skillFamily;
            specialFamily.variants[0] = CreateVariant(mercSpecial, "", mercSpecial.skillNameToken);
            AppendVariant(specialFamily, CreateSkill(typeof(Summonerskills.EntityStates.Acrid), "CrocoBody", "Manipulate Acrid to attack for you", "acrid", 0.3f, fullRestockOnAssign: false), "Acrid");
            AppendVariant(specialFamily, CreateSkill(typeof(Summonerskills.EntityStates.Huntress), "HuntressBody", "Manipulate Huntress to attack for you", "Huntress", 0.1f), "Huntress");
            // Unlike its neighbours in this family, this variant gets huntPrimary's token as its
            // node name instead of its own skill name token.
            AppendVariant(specialFamily, CreateSkill(typeof(Summonerskills.EntityStates.Loader), "LoaderBody", "Manipulate loader to attack for you", "Loader", 0.1f), "mercenary", huntPrimary.skillNameToken);
            AppendVariant(specialFamily, CreateSkill(typeof(Summonerskills.EntityStates.MulT), "ToolbotBody", "Manipulate Mul-T to attack for you", "Mul-T", 0.1f), "Mul-T");
            AppendVariant(specialFamily, CreateSkill(typeof(Summonerskills.EntityStates.Artificer), "MageBody", "Manipulate Artificer to attack for you", "Artificer", 0.1f), "Artificer");
            AppendVariant(specialFamily, CreateSkill(typeof(Summonerskills.EntityStates.Rex), "TreebotBody", "Manipulate Rex to attack for you", "Rex", 0.1f), "Rex");
            AppendVariant(specialFamily, CreateSkill(typeof(Summonerskills.EntityStates.Commando), "CommandoBody", "Manipulate Commando to attack for you", "Commando", 0.1f), "Commando");
            AppendVariant(specialFamily, CreateSkill(typeof(Summonerskills.EntityStates.Engineer), "EngiBody", "Manipulate Engineer to attack for you", "Engineer", 0.1f), "Engineer");
        }

        /// <summary>
        /// Returns a registered SkillDef with one stock, a 15 second recharge and the Weapon state
        /// machine, all set in code. The nullable flags follow a three-way rule: true or false is
        /// written to the SkillDef, while null skips the assignment and leaves SkillDef's own
        /// value. For example, noSprint defaults to true, but passing null keeps what the SkillDef
        /// already had.
        /// </summary>
        private static SkillDef CreateSkill(Type stateType, string bodyName, string description, string nameToken, float shootDelay,
            bool? fullRestockOnAssign = true, bool? noSprint = true, bool? isCombatSkill = false, bool? beginSkillCooldownOnSkillEnd = true,
            bool mustKeyPress = false, string skillName = null)
        {
            SkillDef skillDef = ScriptableObject.CreateInstance<SkillDef>();
            skillDef.activationState = new SerializableEntityStateType(stateType);
            skillDef.activationStateMachineName = "Weapon";
            skillDef.baseMaxStock = 1;
            skillDef.baseRechargeInterval = 15f;
            if (beginSkillCooldownOnSkillEnd.HasValue)
            {
                skillDef.beginSkillCooldownOnSkillEnd = beginSkillCooldownOnSkillEnd.Value;
            }
            skillDef.canceledFromSprinting = false;
            if (fullRestockOnAssign.HasValue)
            {
                skillDef.fullRestockOnAssign = fullRestockOnAssign.Value;
            }
            skillDef.interruptPriority = InterruptPriority.Any;
            skillDef.isBullets = true;
            if (isCombatSkill.HasValue)
            {
                skillDef.isCombatSkill = isCombatSkill.Value;
            }
            skillDef.mustKeyPress = mustKeyPress;
            if (noSprint.HasValue)
            {
                skillDef.noSprint = noSprint.Value;
            }
            skillDef.rechargeStock = 1;
            skillDef.requiredStock = 1;
            skillDef.shootDelay = shootDelay;
            skillDef.stockToConsume = 1;
            // The icon is copied from the first GenericSkill on the named body's prefab. If
            // Resources.Load finds no prefab it returns null and this line throws, and a prefab
            // with no GenericSkill makes the [0] index throw instead.
            skillDef.icon = Resources.Load<GameObject>("Prefabs/CharacterBodies/" + bodyName).GetComponents<GenericSkill>()[0].skillFamily.defaultSkillDef.icon;
            skillDef.skillDescriptionToken = description;
            // skillName is only overwritten when one is passed, so only the first skill of each
            // family gets a name here.
            if (skillName != null)
            {
                skillDef.skillName = skillName;
            }
            skillDef.skillNameToken = nameToken;
            // The def is registered with LoadoutAPI before it is returned, so each caller receives
            // a def that is already registered.
            LoadoutAPI.AddSkillDef(skillDef);
            return skillDef;
        }

        /// <summary>
        /// Wraps a SkillDef in a family variant with a viewable node of the given name, created as
        /// a non-folder node without a parent.
        /// </summary>
        private static SkillFamily.Variant CreateVariant(SkillDef skillDef, string unlockableName, string nodeName)
        {
            return new SkillFamily.Variant
            {
                skillDef = skillDef,
                unlockableName = unlockableName,
                viewableNode = new ViewablesCatalog.Node(nodeName, false, null)
            };
        }

        /// <summary>
        /// Array.Resize copies the variants into an array one entry longer, so a family of length 1
        /// becomes length 2 and the new variant goes at index 1. When nodeName is null, the skill's
        /// name token is used as the node name instead.
        /// </summary>
        private static void AppendVariant(SkillFamily family, SkillDef skillDef, string unlockableName, string nodeName = null)
        {
            Array.Resize(ref family.variants, family.variants.Length + 1);
            family.variants[family.variants.Length - 1] = CreateVariant(skillDef, unlockableName, nodeName ?? skillDef.skillNameToken);
        }
    }
}
