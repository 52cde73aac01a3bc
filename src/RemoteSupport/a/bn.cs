// The texts behind these accessors stay hidden: each accessor returns its own name as a placeholder.
namespace RemoteSupport.a
{
    public static class bn
    {
        public static string 놆() => nameof(놆);
        public static string 뇬() => nameof(뇬);
        public static string 놙놅() => nameof(놙놅);
        public static string 놙뇓() => nameof(놙뇓);
        public static string 놙놈() => nameof(놙놈);
        public static string 놙놾() => nameof(놙놾);
        public static string 놙놽() => nameof(놙놽);
        public static string 놙놓() => nameof(놙놓);
        public static string 놙뇘() => nameof(놙뇘);
        public static string 놙놭() => nameof(놙놭);
        public static string 놙놱() => nameof(놙놱);
        public static string 놙놊() => nameof(놙놊);
        public static string 놙녴() => nameof(놙녴);
    }
}
