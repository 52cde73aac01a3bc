// The texts behind these accessors stay hidden: each accessor returns its own name as a placeholder.
namespace 놆.a
{
    public static class bn
    {
        public static string 놑놕() => nameof(놑놕);
        public static string 뇋뇪() => nameof(뇋뇪);
        public static string 놑뇥() => nameof(놑뇥);
        public static string 놑뇭() => nameof(놑뇭);
        public static string 놑뇕() => nameof(놑뇕);
        public static string 놑놯() => nameof(놑놯);
        public static string 뇋뇄() => nameof(뇋뇄);
        public static string 뇋뇅() => nameof(뇋뇅);
        public static string 녳뇦() => nameof(녳뇦);
        public static string 뇋놃() => nameof(뇋놃);
        public static string 뇋뇟() => nameof(뇋뇟);
        public static string 녳녳() => nameof(녳녳);
        public static string 녳놛() => nameof(녳놛);
        public static string 녳놧() => nameof(녳놧);
        public static string 녳놩() => nameof(녳놩);
        public static string 녳놪() => nameof(녳놪);
        public static string 녳뇈() => nameof(녳뇈);
        public static string 녳뇚() => nameof(녳뇚);
        public static string 녳뇪() => nameof(녳뇪);
        public static string 뇂() => nameof(뇂);
        public static string 뇋녻() => nameof(뇋녻);
        public static string 뇋놧() => nameof(뇋놧);
        public static string 높() => nameof(높);
        public static string 뇅() => nameof(뇅);
        public static string 놃() => nameof(놃);
        public static string 뇟() => nameof(뇟);
    }
}
