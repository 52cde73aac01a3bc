// The texts behind these accessors stay hidden: each accessor returns its own name as a placeholder.
namespace RemoteSupport.a
{
    public static class bn
    {
        public static string 놆() => nameof(놆);
        public static string 뇬() => nameof(뇬);
    }
}
