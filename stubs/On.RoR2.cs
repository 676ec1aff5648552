// Stand-in for the generated hook On.RoR2.BodyCatalog.Init: hooks added to Init run around the
// game's BodyCatalog.Init, each handed the one before it as orig.
namespace On.RoR2
{
    public static class BodyCatalog
    {
        public delegate void orig_Init();

        public delegate void hook_Init(orig_Init orig);

        public static event hook_Init Init;

        // The hook added last runs outermost.
        internal static void Run(orig_Init original)
        {
            orig_Init call = original;
            if (Init != null)
            {
                foreach (hook_Init hook in Init.GetInvocationList())
                {
                    orig_Init inner = call;
                    call = () => hook(inner);
                }
            }
            call();
        }

        internal static void Reset()
        {
            Init = null;
        }
    }
}
