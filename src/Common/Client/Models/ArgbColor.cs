namespace Common.Client.Models
{
    /// <summary>
    /// A colour as alpha, red, green and blue bytes. MainColor is the product's main colour,
    /// replaced by a customization's colour.
    /// </summary>
    public class ArgbColor
    {
        /// <summary>The product's orange.</summary>
        public static ArgbColor MainColor { get; set; } = new ArgbColor(255, 254, 129, 58);

        public ArgbColor(byte alpha, byte red, byte green, byte blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Alpha { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }
}
