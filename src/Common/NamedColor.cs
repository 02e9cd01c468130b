/*
 * Provides a fixed table of named, opaque WPF colors and a reverse lookup from a Color value to
 * its display name. Each entry has a compact dictionary key and a separate display name with
 * spaces. The static constructor fills the shared dictionary once, before the type is first used.
 * Each entry keeps raw red, green and blue bytes and turns them into a Color only when its Color
 * property is first read. GetColorName scans every entry and compares those built values, so it
 * relies on that lazy conversion. NamedColors hands callers the dictionary instance itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace BRINOFEN.Common
{
    /// <summary>
    /// Pairs a display name with one RGB triple. The channel fields are private, so an instance
    /// created outside this class cannot set them and stays at 0,0,0, which is black.
    /// </summary>
    public class NamedColor
    {
        /// <summary>
        /// Channel bytes range from 0 to 255. Only code in this class can assign them, and the
        /// static constructor's object initializers are the only place the shown code does so.
        /// </summary>
        private Byte R;
        private Byte G;
        private Byte B;

        /// <summary>
        /// Caches the built Color and stays null until the Color getter first runs. The channels
        /// are not reassigned after their initializer, so the cached value stays in step with them.
        /// </summary>
        private Color? color = null;

        /// <summary>
        /// Holds the label with spaces, e.g. "Dim Gray", which differs from its dictionary key
        /// "DimGray". GetColorName returns this label, not the key. The public setter lets callers
        /// change it after construction.
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Builds an opaque color from the stored channels. Alpha is fixed at 255, so no entry in
        /// the table can be translucent.
        /// </summary>
        public Color Color
        {
            get
            {
                // The first read builds and stores the value, and later reads reuse it. For Tomato
                // this yields A=255, R=255, G=99, B=71.
                if (!color.HasValue)
                    color = Color.FromArgb(255, R, G, B);

                return color.Value;
            }
        }

        /// <summary>
        /// Looks up a name by color value. It returns true with the display name when some entry's
        /// Color equals the argument, and false with an empty name otherwise. Equality includes
        /// alpha, so an argument with A below 255 never matches. For example, opaque 255,99,71
        /// gives true and "Tomato".
        /// </summary>
        public static Boolean GetColorName(Color color, out String name)
        {
            // An out parameter must be assigned on every path. The empty string also serves as the
            // not-found marker that the return statement tests.
            name = String.Empty;

            // Scans every entry with no early exit, so the cost grows with the table and each
            // match overwrites the one before it. Cyan and Aqua both hold 0,255,255, and Fuchsia
            // and Magenta both hold 255,0,255. For those values the returned name is whichever
            // entry comes last in the dictionary's enumeration order, and Dictionary does not
            // guarantee that order.
            foreach (var item in NamedColors)
            {
                // Reading item.Value.Color forces the lazy conversion, so the first full scan
                // builds and caches the Color of every entry.
                if (item.Value.Color == color)
                    name = item.Value.Name;
            }

            // Success is judged by a non-empty name rather than a separate flag. This holds only
            // because every entry in the table has a non-empty Name.
            return name != String.Empty;
        }

        /// <summary>
        /// Holds the single shared table. It is keyed by the space-free identifier and uses the
        /// default string comparer, which is ordinal and case-sensitive, so "darkgray" is not found
        /// under "DarkGray".
        /// </summary>
        private static readonly Dictionary<String, NamedColor> namedColors;

        /// <summary>
        /// Returns the dictionary instance itself, not a copy. Any entry a caller adds, removes or
        /// replaces is therefore seen by GetColorName and by every other caller. The readonly field
        /// only stops the reference itself from being reassigned.
        /// </summary>
        public static Dictionary<String, NamedColor> NamedColors
        {
            get { return namedColors; }
        }

        /// <summary>
        /// Runs once, before the first access to a static member or the first instance creation,
        /// and fills the table. Dictionary.Add throws on a repeated key. An entry whose key already
        /// exists would make this constructor fail, and every later use of the type would then
        /// throw a TypeInitializationException. Repeated RGB values under different keys are
        /// accepted.
        /// </summary>
        static NamedColor()
        { 
            // Declare the set
            namedColors = new Dictionary<String, NamedColor>();

            // Named colors
            namedColors.Add("Black",         new NamedColor() { Name = "Black",          R = 0,      G = 0,      B = 0  });
            // Neutral grays run from dark to light after Black. All three channels are equal,
            // rising from 105 up to White's 255.
            namedColors.Add("DimGray",       new NamedColor() { Name = "Dim Gray",       R = 105,    G = 105,    B = 105});
            namedColors.Add("Gray",          new NamedColor() { Name = "Gray",           R = 128,    G = 128,    B = 128});
            namedColors.Add("DarkGray",      new NamedColor() { Name = "Dark Gray",      R = 169,    G = 169,    B = 169});
            namedColors.Add("Silver",        new NamedColor() { Name = "Silver",         R = 192,    G = 192,    B = 192});
            namedColors.Add("LightGray",     new NamedColor() { Name = "Light Gray",     R = 211,    G = 211,    B = 211});
            namedColors.Add("Gainsboro",     new NamedColor() { Name = "Gainsboro",      R = 220,    G = 220,    B = 220});
            namedColors.Add("WhiteSmoke",    new NamedColor() { Name = "White Smoke",    R = 245,    G = 245,    B = 245});
            namedColors.Add("White",         new NamedColor() { Name = "White",          R = 255,    G = 255,    B = 255});
            
            // Reds and browns, where red stays well above green and blue. Red itself is the pure
            // 255,0,0.
            namedColors.Add("RosyBrown",     new NamedColor() { Name = "Rosy Brown",     R = 188,    G = 143,    B = 143});
            namedColors.Add("IndianRed",     new NamedColor() { Name = "Indian Red",     R = 205,    G = 92,     B = 92 });
            namedColors.Add("Brown",         new NamedColor() { Name = "Brown",          R = 165,    G = 42,     B = 42 });
            namedColors.Add("Firebrick",     new NamedColor() { Name = "Firebrick",      R = 178,    G = 34,     B = 34 });
            namedColors.Add("LightCoral",    new NamedColor() { Name = "Light Coral",    R = 240,    G = 128,    B = 128});
            namedColors.Add("Maroon",        new NamedColor() { Name = "Maroon",         R = 128,    G = 0,      B = 0  });
            namedColors.Add("DarkRed",       new NamedColor() { Name = "Dark Red",       R = 139,    G = 0,      B = 0  });
            namedColors.Add("Red",           new NamedColor() { Name = "Red",            R = 255,    G = 0,      B = 0  });
            
            // Pale pinks, oranges, browns and off-whites, with red high and blue the lowest
            // channel, e.g. Sienna 160,82,45.
            namedColors.Add("Snow",          new NamedColor() { Name = "Snow",           R = 255,    G = 250,    B = 250});
            namedColors.Add("MistyRose",     new NamedColor() { Name = "Misty Rose",     R = 255,    G = 228,    B = 225});
            namedColors.Add("Salmon",        new NamedColor() { Name = "Salmon",         R = 250,    G = 128,    B = 114});
            namedColors.Add("Tomato",        new NamedColor() { Name = "Tomato",         R = 255,    G = 99,     B = 71 });
            namedColors.Add("DarkSalmon",    new NamedColor() { Name = "Dark Salmon",    R = 233,    G = 150,    B = 122});
            namedColors.Add("Coral",         new NamedColor() { Name = "Coral",          R = 255,    G = 127,    B = 80 });
            namedColors.Add("OrangeRed",     new NamedColor() { Name = "Orange Red",     R = 255,    G = 69,     B = 0  });
            namedColors.Add("LightSalmon",   new NamedColor() { Name = "Light Salmon",   R = 255,    G = 160,    B = 122});
            namedColors.Add("Sienna",        new NamedColor() { Name = "Sienna",         R = 160,    G = 82,     B = 45 });
            namedColors.Add("SeaShell",      new NamedColor() { Name = "Sea Shell",      R = 255,    G = 245,    B = 238});
            namedColors.Add("Chocolate",     new NamedColor() { Name = "Chocolate",      R = 210,    G = 105,    B = 30 });
            namedColors.Add("SaddleBrown",   new NamedColor() { Name = "Saddle Brown",   R = 139,    G = 69,     B = 19 });
            namedColors.Add("SandyBrown",    new NamedColor() { Name = "Sandy Brown",    R = 244,    G = 164,    B = 96 });
            namedColors.Add("PeachPuff",     new NamedColor() { Name = "Peach Puff",     R = 255,    G = 218,    B = 185});
            namedColors.Add("Peru",          new NamedColor() { Name = "Peru",           R = 205,    G = 133,    B = 63 });
            namedColors.Add("Linen",         new NamedColor() { Name = "Linen",          R = 250,    G = 240,    B = 230});
            namedColors.Add("Bisque",        new NamedColor() { Name = "Bisque",         R = 255,    G = 228,    B = 196});
            namedColors.Add("DarkOrange",    new NamedColor() { Name = "Dark Orange",    R = 255,    G = 140,    B = 0  });
            namedColors.Add("BurlyWood",     new NamedColor() { Name = "Burly Wood",     R = 222,    G = 184,    B = 135});
            namedColors.Add("Tan",           new NamedColor() { Name = "Tan",            R = 210,    G = 180,    B = 140});
            namedColors.Add("AntiqueWhite",  new NamedColor() { Name = "Antique White",  R = 250,    G = 235,    B = 215});
            namedColors.Add("NavajoWhite",   new NamedColor() { Name = "Navajo White",   R = 255,    G = 222,    B = 173});
            namedColors.Add("BlanchedAlmond",new NamedColor() { Name = "Blanched Almond",R = 255,    G = 235,    B = 205});
            namedColors.Add("PapayaWhip",    new NamedColor() { Name = "Papaya Whip",    R = 255,    G = 239,    B = 213});
            namedColors.Add("Moccasin",      new NamedColor() { Name = "Moccasin",       R = 255,    G = 228,    B = 181});
            namedColors.Add("Orange",        new NamedColor() { Name = "Orange",         R = 255,    G = 165,    B = 0  });
            namedColors.Add("Wheat",         new NamedColor() { Name = "Wheat",          R = 245,    G = 222,    B = 179});
            namedColors.Add("OldLace",       new NamedColor() { Name = "Old Lace",       R = 253,    G = 245,    B = 230});
            namedColors.Add("FloralWhite",   new NamedColor() { Name = "Floral White",   R = 255,    G = 250,    B = 240});
            
            // Golds and yellows keep red and green close together and blue low, as in Gold
            // 255,215,0 and Yellow 255,255,0.
            namedColors.Add("DarkGoldenrod", new NamedColor() { Name = "Dark Goldenrod", R = 184,    G = 134,    B = 11 });
            namedColors.Add("Goldenrod",     new NamedColor() { Name = "Goldenrod",      R = 218,    G = 165,    B = 32 });
            namedColors.Add("Cornsilk",      new NamedColor() { Name = "Cornsilk",       R = 255,    G = 248,    B = 220});
            namedColors.Add("Gold",          new NamedColor() { Name = "Gold",           R = 255,    G = 215,    B = 0  });
            namedColors.Add("Khaki",         new NamedColor() { Name = "Khaki",          R = 240,    G = 230,    B = 140});
            namedColors.Add("LemonChiffon",  new NamedColor() { Name = "Lemon Chiffon",  R = 255,    G = 250,    B = 205});
            namedColors.Add("PaleGoldenrod", new NamedColor() { Name = "Pale Goldenrod", R = 238,    G = 232,    B = 170});
            namedColors.Add("DarkKhaki",     new NamedColor() { Name = "Dark Khaki",     R = 189,    G = 183,    B = 107});
            namedColors.Add("Beige",         new NamedColor() { Name = "Beige",          R = 245,    G = 245,    B = 220});
            // The longest key and name in the table. The column spacing in these lines is layout
            // only and has no effect on the values.
            namedColors.Add("LightGoldenrodYellow",new NamedColor() { Name = "Light Goldenrod Yellow",     R = 250,    G = 250,    B = 210});
            namedColors.Add("Olive",         new NamedColor() { Name = "Olive",          R = 128,    G = 128,    B = 0  });
            namedColors.Add("Yellow",        new NamedColor() { Name = "Yellow",         R = 255,    G = 255,    B = 0  });
            namedColors.Add("LightYellow",   new NamedColor() { Name = "Light Yellow",   R = 255,    G = 255,    B = 224});
            namedColors.Add("Ivory",         new NamedColor() { Name = "Ivory",          R = 255,    G = 255,    B = 240});
            // Greens run from olive tones to pure Lime 0,255,0. Green itself is 0,128,0, about
            // half of Lime's green channel.
            namedColors.Add("OliveDrab",     new NamedColor() { Name = "Olive Drab",     R = 107,    G = 142,    B = 35 });
            namedColors.Add("YellowGreen",   new NamedColor() { Name = "Yellow Green",   R = 154,    G = 205,    B = 50 });
            namedColors.Add("DarkOliveGreen",new NamedColor() { Name = "Dark Olive Green",R = 85,     G = 107,    B = 47 });
            namedColors.Add("GreenYellow",   new NamedColor() { Name = "Green Yellow",   R = 173,    G = 255,    B = 47 });
            namedColors.Add("Chartreuse",    new NamedColor() { Name = "Chartreuse",     R = 127,    G = 255,    B = 0  });
            namedColors.Add("LawnGreen",     new NamedColor() { Name = "Lawn Green",     R = 124,    G = 252,    B = 0  });
            namedColors.Add("DarkSeaGreen",  new NamedColor() { Name = "Dark Sea Green", R = 143,    G = 188,    B = 139});
            namedColors.Add("ForestGreen",   new NamedColor() { Name = "Forest Green",   R = 34,     G = 139,    B = 34 });
            namedColors.Add("LimeGreen",     new NamedColor() { Name = "Lime Green",     R = 50,     G = 205,    B = 50 });
            namedColors.Add("LightGreen",    new NamedColor() { Name = "Light Green",    R = 144,    G = 238,    B = 144});
            namedColors.Add("PaleGreen",     new NamedColor() { Name = "Pale Green",     R = 152,    G = 251,    B = 152});
            // DarkGreen 0,100,0 and Green 0,128,0 differ only in the green channel, so a lookup
            // must match that channel exactly to tell them apart.
            namedColors.Add("DarkGreen",     new NamedColor() { Name = "Dark Green",     R = 0,      G = 100,    B = 0  });
            namedColors.Add("Green",         new NamedColor() { Name = "Green",          R = 0,      G = 128,    B = 0  });
            namedColors.Add("Lime",          new NamedColor() { Name = "Lime",           R = 0,      G = 255,    B = 0  });
            namedColors.Add("Honeydew",      new NamedColor() { Name = "Honeydew",       R = 240,    G = 255,    B = 240});
            namedColors.Add("SeaGreen",      new NamedColor() { Name = "Sea Green",      R = 46,     G = 139,    B = 87 });
            namedColors.Add("MediumSeaGreen",new NamedColor() { Name = "Medium Sea Green",R = 60,     G = 179,    B = 113});
            namedColors.Add("SpringGreen",   new NamedColor() { Name = "Spring Green",   R = 0,      G = 255,    B = 127});
            namedColors.Add("MintCream",     new NamedColor() { Name = "Mint Cream",     R = 245,    G = 255,    B = 250});
            namedColors.Add("MediumSpringGreen",  new NamedColor() { Name = "Medium Spring Green",   R = 0,      G = 250,    B = 154});
            namedColors.Add("MediumAquamarine",   new NamedColor() { Name = "Medium Aquamarine",     R = 102,    G = 205,    B = 170});
            namedColors.Add("Aquamarine",    new NamedColor() { Name = "Aquamarine",     R = 127,    G = 255,    B = 212});
            // Aquamarines and turquoises, where green and blue lead and red is lower.
            namedColors.Add("Turquoise",     new NamedColor() { Name = "Turquoise",      R = 64,     G = 224,    B = 208});
            namedColors.Add("LightSeaGreen", new NamedColor() { Name = "Light Sea Green",R = 32,     G = 178,    B = 170});
            namedColors.Add("MediumTurquoise",new NamedColor(){ Name = "Medium Turquoise",R = 72,     G = 209,    B = 204});
            namedColors.Add("DarkSlateGray", new NamedColor() { Name = "Dark Slate Gray",R = 47,     G = 79,     B = 79 });
            namedColors.Add("PaleTurquoise", new NamedColor() { Name = "Pale Turquoise", R = 175,    G = 238,    B = 238});
            // Teals and cyans keep equal green and blue channels with red at 0, e.g. Teal
            // 0,128,128 and DarkCyan 0,139,139.
            namedColors.Add("Teal",          new NamedColor() { Name = "Teal",           R = 0,      G = 128,    B = 128});
            namedColors.Add("DarkCyan",      new NamedColor() { Name = "Dark Cyan",      R = 0,      G = 139,    B = 139});
            namedColors.Add("Cyan",          new NamedColor() { Name = "Cyan",           R = 0,      G = 255,    B = 255});
            // Aqua repeats Cyan's 0,255,255 under its own key, which Add permits because only keys
            // must be unique. Reverse lookup then returns one of the two names, as described at
            // the scan loop.
            namedColors.Add("Aqua",          new NamedColor() { Name = "Aqua",           R = 0,      G = 255,    B = 255});

            // Light cyans and sky blues come first, then steel and slate tones in which blue
            // leads.
            namedColors.Add("LightCyan",     new NamedColor() { Name = "Light Cyan",     R = 224,    G = 255,    B = 255});
            namedColors.Add("Azure",         new NamedColor() { Name = "Azure",          R = 240,    G = 255,    B = 255});
            namedColors.Add("DarkTurquoise", new NamedColor() { Name = "Dark Turquoise", R = 0,      G = 206,    B = 209});
            namedColors.Add("CadetBlue",     new NamedColor() { Name = "Cadet Blue",     R = 95,     G = 158,    B = 160});
            namedColors.Add("PowderBlue",    new NamedColor() { Name = "Powder Blue",    R = 176,    G = 224,    B = 230});
            namedColors.Add("LightBlue",     new NamedColor() { Name = "Light Blue",     R = 173,    G = 216,    B = 230});
            namedColors.Add("DeepSkyBlue",   new NamedColor() { Name = "Deep Sky Blue",  R = 0,      G = 191,    B = 255});
            namedColors.Add("SkyBlue",       new NamedColor() { Name = "Sky Blue",       R = 135,    G = 206,    B = 235});
            namedColors.Add("LightSkyBlue",  new NamedColor() { Name = "Light Sky Blue", R = 135,    G = 206,    B = 250});
            namedColors.Add("SteelBlue",     new NamedColor() { Name = "Steel Blue",     R = 70,     G = 130,    B = 180});
            namedColors.Add("AliceBlue",     new NamedColor() { Name = "Alice Blue",     R = 240,    G = 248,    B = 255});
            namedColors.Add("SlateGray",     new NamedColor() { Name = "Slate Gray",     R = 112,    G = 128,    B = 144});
            namedColors.Add("LightSlateGray",new NamedColor() { Name = "Light Slate Gray",R = 119,    G = 136,    B = 153});
            namedColors.Add("DodgerBlue",    new NamedColor() { Name = "Dodger Blue",    R = 30,     G = 144,    B = 255});
            namedColors.Add("LightSteelBlue",new NamedColor() { Name = "Light Steel Blue",R = 176,    G = 196,    B = 222});
            namedColors.Add("CornflowerBlue",new NamedColor() { Name = "Cornflower Blue",R = 100,    G = 149,    B = 237});
            namedColors.Add("RoyalBlue",     new NamedColor() { Name = "Royal Blue",     R = 65,     G = 105,    B = 225});
            namedColors.Add("MidnightBlue",  new NamedColor() { Name = "Midnight Blue",  R = 25,     G = 25,     B = 112});
            namedColors.Add("Lavender",      new NamedColor() { Name = "Lavender",       R = 230,    G = 230,    B = 250});
            namedColors.Add("Navy",          new NamedColor() { Name = "Navy",           R = 0,      G = 0,      B = 128});
            namedColors.Add("DarkBlue",      new NamedColor() { Name = "Dark Blue",      R = 0,      G = 0,      B = 139});

            // The pure blues differ only in the blue channel, 205 for MediumBlue and 255 for Blue.
            namedColors.Add("MediumBlue",    new NamedColor() { Name = "Medium Blue",    R = 0,      G = 0,      B = 205});
            namedColors.Add("Blue",          new NamedColor() { Name = "Blue",           R = 0,      G = 0,      B = 255});

            // Purples and violets keep blue high while red rises toward the magenta group.
            namedColors.Add("GhostWhite",    new NamedColor() { Name = "Ghost White",    R = 248,    G = 248,    B = 255});
            namedColors.Add("DarkSlateBlue", new NamedColor() { Name = "Dark Slate Blue",R = 72,     G = 61,     B = 139});
            namedColors.Add("SlateBlue",     new NamedColor() { Name = "Slate Blue",     R = 106,    G = 90,     B = 205});
            namedColors.Add("MediumSlateBlue",new NamedColor() { Name = "Medium Slate Blue",R = 123,     G = 104,    B = 238});
            namedColors.Add("MediumPurple",  new NamedColor() { Name = "Medium Purple",  R = 147,    G = 112,    B = 219});
            namedColors.Add("BlueViolet",    new NamedColor() { Name = "Blue Violet",    R = 138,    G = 43,     B = 226});
            namedColors.Add("Indigo",        new NamedColor() { Name = "Indigo",         R = 75,     G = 0,      B = 130});
            namedColors.Add("DarkOrchid",    new NamedColor() { Name = "Dark Orchid",    R = 153,    G = 50,     B = 204});
            namedColors.Add("DarkViolet",    new NamedColor() { Name = "Dark Violet",    R = 148,    G = 0,      B = 211});
            namedColors.Add("MediumOrchid",  new NamedColor() { Name = "Medium Orchid",  R = 186,    G = 85,     B = 211});
            namedColors.Add("Thistle",       new NamedColor() { Name = "Thistle",        R = 216,    G = 191,    B = 216});

            // Plums and magentas have red and blue high and green lower.
            namedColors.Add("Plum",          new NamedColor() { Name = "Plum",           R = 221,    G = 160,    B = 221});
            namedColors.Add("Violet",        new NamedColor() { Name = "Violet",         R = 238,    G = 130,    B = 238});
            namedColors.Add("Purple",        new NamedColor() { Name = "Purple",         R = 128,    G = 0,      B = 128});
            namedColors.Add("DarkMagenta",   new NamedColor() { Name = "Dark Magenta",   R = 139,    G = 0,      B = 139});
            namedColors.Add("Fuchsia",       new NamedColor() { Name = "Fuchsia",        R = 255,    G = 0,      B = 255});
            // Magenta repeats Fuchsia's 255,0,255, so the name GetColorName reports for that value
            // depends on enumeration order.
            namedColors.Add("Magenta",       new NamedColor() { Name = "Magenta",        R = 255,    G = 0,      B = 255});
            namedColors.Add("Orchid",        new NamedColor() { Name = "Orchid",         R = 218,    G = 112,    B = 214});
            namedColors.Add("MediumVioletRed",new NamedColor(){ Name = "Medium Violet Red",R=199,    G = 21,     B = 133});
            namedColors.Add("DeepPink",      new NamedColor() { Name = "Deep Pink",      R = 255,    G = 20,     B = 147});
            namedColors.Add("HotPink",       new NamedColor() { Name = "Hot Pink",       R = 255,    G = 105,    B = 180});
            namedColors.Add("PaleVioletRed", new NamedColor() { Name = "Pale Violet Red",R = 219,    G = 112,    B = 147});
            namedColors.Add("LavenderBlush", new NamedColor() { Name = "Lavender Blush", R = 255,    G = 240,    B = 245});

            // The closing reds and pinks, e.g. Crimson 220,20,60. Their place in the table does
            // not affect key lookup, which goes by key. It matters only for which duplicate a full
            // scan reports last.
            namedColors.Add("Crimson",       new NamedColor() { Name = "Crimson",        R = 220,    G = 20,     B = 60 });
            namedColors.Add("Pink",          new NamedColor() { Name = "Pink",           R = 255,    G = 192,    B = 203});
            namedColors.Add("LightPink",     new NamedColor() { Name = "Light Pink",     R = 255,    G = 182,    B = 193});
        }
    }
}
