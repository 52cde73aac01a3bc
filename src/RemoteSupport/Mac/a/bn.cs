// The texts behind these accessors stay hidden: each accessor returns its own name as a placeholder.
namespace remotesupport.mac.a
{
    public static class bn
    {
        public static string 놙뇡() => nameof(놙뇡);
    }
}
