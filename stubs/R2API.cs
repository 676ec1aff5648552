// Stand-in for the R2API modding library: cloning prefabs, and registering survivors, skills and
// skill families in the game's catalogs where the game reads them.
using System;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace R2API
{
    [AttributeUsage(AttributeTargets.Class)]
    public class R2APISubmoduleDependency : Attribute
    {
        public R2APISubmoduleDependency(params string[] submoduleNames)
        {
        }
    }

    public static class PrefabAPI
    {
        // There is no network here, so registerNetwork has nothing to register with.
        public static GameObject InstantiateClone(GameObject original, string newName, bool registerNetwork)
        {
            GameObject clone = UnityEngine.Object.Instantiate(original);
            clone.name = newName;
            return clone;
        }
    }

    public static class SurvivorAPI
    {
        public static void AddSurvivor(SurvivorDef survivorDef)
        {
            SurvivorCatalog.survivorDefs.Add(survivorDef);
        }
    }

    public static class LoadoutAPI
    {
        public static void AddSkillDef(SkillDef skillDef)
        {
            SkillCatalog.skillDefs.Add(skillDef);
        }
    }

    public static class SkillAPI
    {
        public static void AddSkillFamily(SkillFamily skillFamily)
        {
            SkillCatalog.skillFamilies.Add(skillFamily);
        }
    }
}
