// The texts behind these accessors stay hidden: each accessor returns its own name as a placeholder.
namespace ga
{
    public static class ht
    {
        public static string E() => nameof(E);
        public static string Gi() => nameof(Gi);
        public static string K() => nameof(K);
        public static string aE() => nameof(aE);
        public static string aF() => nameof(aF);
        public static string aN() => nameof(aN);
        public static string aR() => nameof(aR);
        public static string aW() => nameof(aW);
        public static string ae() => nameof(ae);
        public static string dd() => nameof(dd);
        public static string eN() => nameof(eN);
        public static string eP() => nameof(eP);
        public static string eR() => nameof(eR);
        public static string eS() => nameof(eS);
        public static string eT() => nameof(eT);
        public static string eU() => nameof(eU);
        public static string ei() => nameof(ei);
        public static string er() => nameof(er);
        public static string es() => nameof(es);
        public static string et() => nameof(et);
        public static string j() => nameof(j);
        public static string k() => nameof(k);
    }
}
