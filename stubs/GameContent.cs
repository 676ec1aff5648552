// Stand-in for the game's own content: one call of Load starts a fresh game, with nothing
// registered yet, and loads ImpBody, the nine hero bodies and their AI masters, the survivor pod
// and the standard crosshair under their Resources paths. Icons are blank placeholders.
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public static class GameContent
    {
        private static readonly string[] heroes = { "Huntress", "Croco", "Loader", "Merc", "Toolbot", "Mage", "Treebot", "Commando", "Engi" };

        public static void Load()
        {
            Resources.assets.Clear();
            BodyCatalog.Reset();
            global::On.RoR2.BodyCatalog.Reset();
            SurvivorCatalog.survivorDefs.Clear();
            SkillCatalog.skillDefs.Clear();
            SkillCatalog.skillFamilies.Clear();
            CharacterMaster.instancesList.Clear();

            foreach (string hero in heroes)
            {
                GameObject master = new GameObject(hero + "MonsterMaster");
                master.AddComponent<CharacterMaster>().bodyPrefab = Body(hero + "Body", 1);
                Resources.assets["Prefabs/CharacterMasters/" + master.name] = master;
            }

            GameObject imp = Body("ImpBody", 4);
            GameObject model = new GameObject("mdlImp");
            model.transform.SetParent(imp.transform);
            imp.AddComponent<ModelLocator>().modelBaseTransform = model.transform;
            imp.AddComponent<CharacterBody>().baseNameToken = "IMP_BODY_NAME";
            SkillLocator skillLocator = imp.AddComponent<SkillLocator>();
            skillLocator.allSkills = imp.GetComponents<GenericSkill>();
            skillLocator.primary = skillLocator.allSkills[0];
            skillLocator.secondary = skillLocator.allSkills[1];
            skillLocator.utility = skillLocator.allSkills[2];
            skillLocator.special = skillLocator.allSkills[3];
            imp.AddComponent<EntityStateMachine>().customName = "Body";
            EntityStateMachine weapon = imp.AddComponent<EntityStateMachine>();
            weapon.customName = "Weapon";
            weapon.mainStateType = new SerializableEntityStateType(typeof(Idle));

            Resources.assets["Prefabs/NetworkedObjects/SurvivorPod"] = new GameObject("SurvivorPod");
            Resources.assets["Prefabs/Crosshair/StandardCrosshair"] = new GameObject("StandardCrosshair");
        }

        // A body whose skill slots each hold a family of one default skill with its own icon.
        private static GameObject Body(string name, int slots)
        {
            GameObject body = new GameObject(name);
            for (int i = 0; i < slots; i++)
            {
                SkillDef skillDef = ScriptableObject.CreateInstance<SkillDef>();
                skillDef.icon = new Sprite { name = name + "Icon" + i };
                SkillFamily family = ScriptableObject.CreateInstance<SkillFamily>();
                family.variants = new[] { new SkillFamily.Variant { skillDef = skillDef } };
                body.AddComponent<GenericSkill>()._skillFamily = family;
            }
            Resources.assets["Prefabs/CharacterBodies/" + name] = body;
            return body;
        }
    }
}
