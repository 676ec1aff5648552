using System.Linq;
using EntityStates;
using MibeTo;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using Xunit;

namespace ThePuppeteerTests
{
    public class ThePuppeteerTests
    {
        // A fresh game, then the plugin created on a GameObject and woken as the loader does.
        private static ThePuppeteer StartGame()
        {
            GameContent.Load();
            ThePuppeteer plugin = new GameObject("BepInEx_Manager").AddComponent<ThePuppeteer>();
            plugin.Awake();
            return plugin;
        }

        private static GenericSkill[] Slots(GameObject body)
        {
            SkillLocator skillLocator = body.GetComponent<SkillLocator>();
            return new[] { skillLocator.primary, skillLocator.secondary, skillLocator.utility, skillLocator.special };
        }

        private static Sprite DefaultIcon(GameObject body)
        {
            return body.GetComponents<GenericSkill>()[0].skillFamily.defaultSkillDef.icon;
        }

        [Fact]
        public void AwakeRegistersTheSurvivorOnACloneOfImpBody()
        {
            ThePuppeteer plugin = StartGame();
            GameObject imp = Resources.Load<GameObject>("Prefabs/CharacterBodies/ImpBody");
            GameObject body = plugin.PuppetBody;

            Assert.Equal("PuppetBody", body.name);
            Assert.Equal(4, imp.GetComponents<GenericSkill>().Length);
            Assert.Equal(imp.GetComponent<SkillLocator>().allSkills[0], imp.GetComponent<SkillLocator>().primary);
            CharacterBody characterBody = body.GetComponent<CharacterBody>();
            Assert.Same(Resources.Load<GameObject>("Prefabs/NetworkedObjects/SurvivorPod"), characterBody.preferredPodPrefab);
            Assert.Same(Resources.Load<GameObject>("Prefabs/Crosshair/StandardCrosshair"), characterBody.crosshairPrefab);
            Assert.Equal(new[] { 10f, 300f, 40f, 20f, 2f }, new[] { characterBody.baseDamage, characterBody.baseMaxHealth, characterBody.baseArmor, characterBody.baseMoveSpeed, characterBody.baseAttackSpeed });
            SetStateOnHurt setStateOnHurt = body.GetComponent<SetStateOnHurt>();
            Assert.False(setStateOnHurt.canBeStunned || setStateOnHurt.canBeHitStunned || setStateOnHurt.canBeFrozen);
            Assert.True(body.GetComponent<ItemDisplay>().enabled);

            SurvivorDef survivorDef = Assert.Single(SurvivorCatalog.survivorDefs);
            Assert.Same(body, survivorDef.bodyPrefab);
            Assert.Equal("PuppetBody", survivorDef.name);
            Assert.Same(body.GetComponent<ModelLocator>().modelBaseTransform.gameObject, survivorDef.displayPrefab);
        }

        [Fact]
        public void TheNameIsSetOnceTheBodyCatalogIsBuilt()
        {
            CharacterBody body = StartGame().PuppetBody.GetComponent<CharacterBody>();
            Assert.Equal("PuppetBody", body.baseNameToken);

            // The hook finds the body only if Awake handed it to the catalog.
            BodyCatalog.Init();

            Assert.Equal("The Puppeteer", body.baseNameToken);
            Assert.Equal("IMP_BODY_NAME", Resources.Load<GameObject>("Prefabs/CharacterBodies/ImpBody").GetComponent<CharacterBody>().baseNameToken);
        }

        [Fact]
        public void TheLoadoutHasFourSlotsOfNineRegisteredSkills()
        {
            ThePuppeteer plugin = StartGame();
            GenericSkill[] slots = Slots(plugin.PuppetBody);
            // ImpBody's own skills are gone from the clone: only the four slots are left.
            Assert.Equal(slots, plugin.PuppetBody.GetComponentsInChildren<GenericSkill>());
            Assert.Empty(plugin.PuppetBody.GetComponent<SkillLocator>().allSkills);

            string[] defaults = { "hunt", "load", "stone", "merc" };
            string[][] heroes =
            {
                new[] { "Huntress", "Acrid", "Loader", "Mercenary", "MulT", "Artificer", "Rex", "Commando", "Engineer" },
                new[] { "Loader", "Mercenary", "Huntress", "Acrid", "MulT", "Artificer", "Rex", "Commando", "Engineer" },
                new[] { "Acrid", "Mercenary", "Huntress", "Loader", "MulT", "Artificer", "Rex", "Commando", "Engineer" },
                new[] { "Mercenary", "Acrid", "Huntress", "Loader", "MulT", "Artificer", "Rex", "Commando", "Engineer" }
            };
            for (int slot = 0; slot < 4; slot++)
            {
                SkillFamily family = slots[slot].skillFamily;
                Assert.Contains(family, SkillCatalog.skillFamilies);
                Assert.Equal(defaults[slot], family.defaultSkillDef.skillName);
                Assert.Equal(heroes[slot], family.variants.Select(variant => variant.skillDef.activationState.stateType.Name));
                Assert.All(family.variants, variant => Assert.Contains(variant.skillDef, SkillCatalog.skillDefs));
            }
            Assert.Equal(36, SkillCatalog.skillDefs.Count);

            SkillDef hunt = slots[0].skillFamily.variants[0].skillDef;
            Assert.True(hunt.mustKeyPress && hunt.fullRestockOnAssign && hunt.beginSkillCooldownOnSkillEnd);
            Assert.False(hunt.noSprint || hunt.isCombatSkill);
            Assert.False(slots[0].skillFamily.variants[1].skillDef.fullRestockOnAssign);
            SkillDef[] secondary = slots[1].skillFamily.variants.Select(variant => variant.skillDef).ToArray();
            Assert.True(secondary[0].noSprint && secondary[0].fullRestockOnAssign && secondary[0].beginSkillCooldownOnSkillEnd);
            // A null flag leaves the SkillDef's own default, false, where CreateSkill's would be true.
            Assert.False(secondary[2].noSprint);
            Assert.False(secondary[6].fullRestockOnAssign || secondary[6].beginSkillCooldownOnSkillEnd);
        }

        [Fact]
        public void EachVariantSummonsItsHeroOwnedByThePuppeteer()
        {
            StartGame();
            BodyCatalog.Init();
            GameObject puppeteer = UnityEngine.Object.Instantiate(SurvivorCatalog.survivorDefs[0].bodyPrefab);
            EntityStateMachine weapon = puppeteer.GetComponents<EntityStateMachine>().Single(machine => machine.customName == "Weapon");

            foreach (GenericSkill slot in Slots(puppeteer))
            {
                for (int i = 0; i < slot.skillFamily.variants.Length; i++)
                {
                    slot.variantIndex = i;
                    slot.Execute();

                    CharacterMaster puppet = CharacterMaster.instancesList.Last();
                    Assert.Same(puppeteer, puppet.ownerBodyObject);
                    Assert.Same(slot.skillDef.icon, DefaultIcon(puppet.bodyPrefab));
                    Assert.IsType<Idle>(weapon.state);
                }
            }
            Assert.Equal(36, CharacterMaster.instancesList.Count);
        }
    }
}
