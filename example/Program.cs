using System;
using System.Reflection;
using BepInEx;
using MibeTo;
using RoR2;
using UnityEngine;

namespace Example
{
    // Does the host's part: the loader creates and wakes the plugin, then the game builds its
    // catalogs, spawns each survivor and uses every variant of its four slots.
    public static class Program
    {
        public static void Main()
        {
            GameContent.Load();
            ThePuppeteer plugin = new GameObject("BepInEx_Manager").AddComponent<ThePuppeteer>();
            BepInPlugin info = typeof(ThePuppeteer).GetCustomAttribute<BepInPlugin>();
            Console.WriteLine("Loading " + info.Name + " " + info.Version);
            plugin.Awake();
            BodyCatalog.Init();

            foreach (SurvivorDef survivorDef in SurvivorCatalog.survivorDefs)
            {
                GameObject body = UnityEngine.Object.Instantiate(survivorDef.bodyPrefab);
                CharacterBody stats = body.GetComponent<CharacterBody>();
                Console.WriteLine(stats.baseNameToken + ": " + survivorDef.descriptionToken.Trim());
                Console.WriteLine("  damage " + stats.baseDamage + ", health " + stats.baseMaxHealth + ", armor " + stats.baseArmor + ", regen " + stats.baseRegen
                    + ", crit " + stats.baseCrit + ", move speed " + stats.baseMoveSpeed + ", attack speed " + stats.baseAttackSpeed);
                SkillLocator skillLocator = body.GetComponent<SkillLocator>();
                GenericSkill[] slots = { skillLocator.primary, skillLocator.secondary, skillLocator.utility, skillLocator.special };
                string[] slotNames = { "primary", "secondary", "utility", "special" };
                for (int slot = 0; slot < slots.Length; slot++)
                {
                    Console.WriteLine("  " + slotNames[slot] + ":");
                    for (int i = 0; i < slots[slot].skillFamily.variants.Length; i++)
                    {
                        slots[slot].variantIndex = i;
                        slots[slot].Execute();
                        CharacterMaster puppet = CharacterMaster.instancesList[CharacterMaster.instancesList.Count - 1];
                        Console.WriteLine("    " + slots[slot].skillDef.skillNameToken + " (icon " + slots[slot].skillDef.icon.name + ") summoned the "
                            + puppet.bodyPrefab.name + " puppet " + puppet.gameObject.name);
                    }
                }
            }
        }
    }
}
