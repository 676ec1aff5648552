using EntityStates;
using RoR2;
using UnityEngine;

namespace Summonerskills.EntityStates
{
    // Every skill of the Puppeteer runs one of these on its "Weapon" state machine: it summons the
    // named hero's AI master beside the Puppeteer as a puppet owned by it, then hands the machine
    // back to its main state.
    public abstract class SummonHero : BaseState
    {
        private readonly string masterName;

        protected SummonHero(string masterName)
        {
            this.masterName = masterName;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            new MasterSummon
            {
                masterPrefab = Resources.Load<GameObject>("Prefabs/CharacterMasters/" + masterName),
                // One unit to the side, so the puppet does not stand inside the Puppeteer.
                position = transform.position + new Vector3(1f, 0f, 0f),
                summonerBodyObject = gameObject
            }.Perform();
            outer.SetNextStateToMain();
        }
    }

    public class Huntress : SummonHero { public Huntress() : base("HuntressMonsterMaster") { } }
    public class Acrid : SummonHero { public Acrid() : base("CrocoMonsterMaster") { } }
    public class Loader : SummonHero { public Loader() : base("LoaderMonsterMaster") { } }
    public class Mercenary : SummonHero { public Mercenary() : base("MercMonsterMaster") { } }
    public class MulT : SummonHero { public MulT() : base("ToolbotMonsterMaster") { } }
    public class Artificer : SummonHero { public Artificer() : base("MageMonsterMaster") { } }
    public class Rex : SummonHero { public Rex() : base("TreebotMonsterMaster") { } }
    public class Commando : SummonHero { public Commando() : base("CommandoMonsterMaster") { } }
    public class Engineer : SummonHero { public Engineer() : base("EngiMonsterMaster") { } }
}
