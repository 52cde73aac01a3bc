// The texts behind these accessors stay hidden: each accessor returns its own name as a placeholder.
namespace RemoteSupport.a
{
    public static class bn
    {
        public static string 놆() => nameof(놆);
        public static string 녳뇣() => nameof(녳뇣);
        public static string 놙놑() => nameof(놙놑);
        public static string 놙뇋() => nameof(놙뇋);
        public static string 놙뇍() => nameof(놙뇍);
        public static string 놰() => nameof(놰);
        public static string 뇚놀() => nameof(뇚놀);
        public static string 뇚놂() => nameof(뇚놂);
        public static string 뇚놅() => nameof(뇚놅);
        public static string 뇚놉() => nameof(뇚놉);
        public static string 뇚놎() => nameof(뇚놎);
        public static string 뇚놏() => nameof(뇚놏);
        public static string 뇚놐() => nameof(뇚놐);
        public static string 뇚놓() => nameof(뇚놓);
        public static string 뇚놔() => nameof(뇚놔);
        public static string 뇚놟() => nameof(뇚놟);
        public static string 뇚놢() => nameof(뇚놢);
        public static string 뇚놨() => nameof(뇚놨);
        public static string 뇚놱() => nameof(뇚놱);
        public static string 뇚놽() => nameof(뇚놽);
        public static string 뇚뇀() => nameof(뇚뇀);
        public static string 뇚뇃() => nameof(뇚뇃);
        public static string 뇚뇉() => nameof(뇚뇉);
        public static string 뇚뇋() => nameof(뇚뇋);
        public static string 뇚뇍() => nameof(뇚뇍);
        public static string 뇚뇐() => nameof(뇚뇐);
        public static string 뇚뇓() => nameof(뇚뇓);
        public static string 뇚뇗() => nameof(뇚뇗);
        public static string 뇚뇜() => nameof(뇚뇜);
        public static string 뇚뇡() => nameof(뇚뇡);
        public static string 뇚뇢() => nameof(뇚뇢);
        public static string 뇬() => nameof(뇬);
        public static string 녳() => nameof(녳);
        public static string 뇚() => nameof(뇚);
        public static string 놙() => nameof(놙);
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
        public static string 놙놐() => nameof(놙놐);
        public static string 놙놔() => nameof(놙놔);
        public static string 놙뇗() => nameof(놙뇗);
        public static string 놙놟() => nameof(놙놟);
        public static string 녳뇪() => nameof(녳뇪);
        public static string 놙놶() => nameof(놙놶);
        public static string 놙뇇() => nameof(놙뇇);
        public static string 녳뇫() => nameof(녳뇫);
        public static string 놙뇙() => nameof(놙뇙);
        public static string 놙녰() => nameof(놙녰);
        public static string 놙놦() => nameof(놙놦);
        public static string 놙녹() => nameof(놙녹);
    }
}
