/*
 * Maps numeric colour codes to fixed opaque RGB values, and maps a WPF Color back to its code. A
 * static dictionary, built once when the type is first used, holds one entry per code. The Color
 * property turns an entry's three byte channels into an opaque WPF Color. GetColorName scans the
 * whole table, compares each entry's Color with the input, and on a match produces a label of the
 * form "# code". Every caller reads the same dictionary instance through NumberedColors. No other
 * state is kept, so the lookup needs no setup call first.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace BRINOFEN.Common
{
    /// <summary>
    /// One table entry: a code string plus red, green and blue channel bytes. Alpha is not stored.
    /// The Color property always treats an entry as fully opaque. Instances are plain values with
    /// public fields. The table is built with object initializers rather than constructors.
    /// </summary>
    public struct NumberedColor
       {
        /// <summary>
        /// Text of the code. GetColorName puts it after "# " in the label. In every table entry it
        /// is the same number as the dictionary key, written as digits, e.g. key 5015 has Code
        /// "5015".
        /// </summary>
        public string Code;
        /// <summary>
        /// The channel fields are bytes, so each value is limited to 0–255 by its type. No range
        /// check is needed when they are passed to Color.FromArgb.
        /// </summary>
        public byte R;
        public byte G;
        public byte B;

        /// <summary>
        /// A new Color is built on every access, with alpha fixed at 255. For example, the entry
        /// for 1000 gives A=255, R=203, G=185, B=141. Any input colour whose alpha is not 255
        /// therefore never equals an entry, even if its RGB channels match exactly.
        /// </summary>
        public Color Color => Color.FromArgb(255, R, G, B);

        /// <summary>
        /// Reverse lookup from a WPF Color to its code label. The result comes back through the out
        /// parameter and the return value. On a match, name holds "# " plus the code and the method
        /// returns true. With no match, name is an empty string and the method returns false. The
        /// input is compared by Color equality, not by nearest colour, so only exact channel values
        /// match.
        /// </summary>
        public static bool GetColorName(Color color, out string name)
        {
            // The out parameter must be assigned on every path, so it starts empty. It stays empty
            // when no entry matches. The final comparison relies on this to report failure,
            // because every Code in the table is non-empty.
            name = string.Empty;

            // Every entry is visited on every call. There is no early exit after a match, so the
            // cost is always one pass over the whole table. Each iteration also builds a fresh
            // Color through the Color property.
            foreach (var c in NumberedColors)
            {
                // Some codes share identical RGB values: 1021 and 1023, 2007 and 2008, 3001 and
                // 3002, 5000 and 5001, 8025 and 8028. The assignment overwrites name on each
                // match, so the label reflects whichever of those entries the dictionary
                // enumerates last. For example, an opaque Color with R=203, G=185, B=141 matches
                // only entry 1000, so name becomes "# 1000". An opaque 245/183/15 matches both
                // 1021 and 1023.
                if (c.Value.Color == color)
                    name = $"# {c.Value.Code}";
            }

            // Success is judged by whether name changed from its empty start. There is no separate
            // flag.
            return name != string.Empty;
        }

        /// <summary>
        /// Exposes the single static dictionary itself, not a copy. Any caller that adds, removes
        /// or replaces entries through this property changes what GetColorName and all other
        /// callers see.
        /// </summary>
        public static Dictionary<int, NumberedColor> NumberedColors => numberedColors;
        /// <summary>
        /// Built once by the static initializer before the type is first used. The readonly
        /// modifier fixes only the field's reference, not the dictionary's contents. Each key is
        /// the integer form of its entry's Code. Keys are unique because a duplicate key in the
        /// collection initializer would throw when the type initializes. RGB values are not unique,
        /// which is why the reverse lookup above can match more than one entry.
        /// </summary>
        static readonly Dictionary<int, NumberedColor> numberedColors = new Dictionary<int, NumberedColor>
        {
            {1000,new NumberedColor{Code="1000",R=203,G=185,B=141}},
            {1001,new NumberedColor{Code="1001",R=204,G=176,B=137}},
            {1002,new NumberedColor{Code="1002",R=205,G=169,B=116}},
            {1003,new NumberedColor{Code="1003",R=244,G=168,B=47}},
            {1004,new NumberedColor{Code="1004",R=222,G=156,B=87}},
            {1005,new NumberedColor{Code="1005",R=197,G=90,B=77}},
            {1006,new NumberedColor{Code="1006",R=221,G=142,B=31}},
            {1007,new NumberedColor{Code="1007",R=225,G=140,B=24}},
            {1011,new NumberedColor{Code="1011",R=166,G=124,B=82}},
            {1012,new NumberedColor{Code="1012",R=219,G=175,B=68}},
            {1013,new NumberedColor{Code="1013",R=232,G=224,B=206}},
            {1014,new NumberedColor{Code="1014",R=221,G=200,B=163}},
            {1015,new NumberedColor{Code="1015",R=233,G=216,B=189}},
            {1016,new NumberedColor{Code="1016",R=248,G=226,B=87}},
            {1017,new NumberedColor{Code="1017",R=241,G=173,B=95}},
            {1018,new NumberedColor{Code="1018",R=249,G=206,B=82}},
            {1019,new NumberedColor{Code="1019",R=158,G=141,B=123}},
            {1020,new NumberedColor{Code="1020",R=152,G=137,B=98}},
            {1021,new NumberedColor{Code="1021",R=245,G=183,B=15}},
            {1023,new NumberedColor{Code="1023",R=245,G=183,B=15}},
            {1024,new NumberedColor{Code="1024",R=181,G=141,B=83}},
            {1026,new NumberedColor{Code="1026",R=254,G=255,B=86}},
            {1027,new NumberedColor{Code="1027",R=159,G=121,B=34}},
            {1028,new NumberedColor{Code="1028",R=253,G=157,B=11}},
            {1032,new NumberedColor{Code="1032",R=221,G=160,B=43}},
            {1033,new NumberedColor{Code="1033",R=243,G=155,B=58}},
            {1034,new NumberedColor{Code="1034",R=230,G=159,B=96}},
            {2000,new NumberedColor{Code="2000",R=205,G=111,B=33}},
            {2001,new NumberedColor{Code="2001",R=171,G=77,B=46}},
            {2002,new NumberedColor{Code="2002",R=172,G=60,B=40}},
            {2003,new NumberedColor{Code="2003",R=234,G=124,B=60}},
            {2004,new NumberedColor{Code="2004",R=212,G=85,B=26}},
            {2005,new NumberedColor{Code="2005",R=253,G=75,B=40}},
            {2007,new NumberedColor{Code="2007",R=255,G=144,B=66}},
            {2008,new NumberedColor{Code="2008",R=255,G=144,B=66}},
            {2009,new NumberedColor{Code="2009",R=203,G=81,B=24}},
            {2010,new NumberedColor{Code="2010",R=192,G=93,B=52}},
            {2011,new NumberedColor{Code="2011",R=217,G=114,B=49}},
            {2012,new NumberedColor{Code="2012",R=201,G=101,B=79}},
            {3000,new NumberedColor{Code="3000",R=146,G=44,B=34}},
            {3001,new NumberedColor{Code="3001",R=138,G=43,B=39}},
            {3002,new NumberedColor{Code="3002",R=138,G=43,B=39}},
            {3003,new NumberedColor{Code="3003",R=114,G=29,B=27}},
            {3004,new NumberedColor{Code="3004",R=93,G=34,B=36}},
            {3005,new NumberedColor{Code="3005",R=77,G=35,B=38}},
            {3007,new NumberedColor{Code="3007",R=50,G=31,B=32}},
            {3009,new NumberedColor{Code="3009",R=92,G=47,B=40}},
            {3011,new NumberedColor{Code="3011",R=104,G=40,B=39}},
            {3012,new NumberedColor{Code="3012",R=190,G=134,B=114}},
            {3016,new NumberedColor{Code="3016",R=149,G=62,B=49}},
            {3017,new NumberedColor{Code="3017",R=186,G=84,B=90}},
            {3018,new NumberedColor{Code="3018",R=185,G=75,B=81}},
            {3020,new NumberedColor{Code="3020",R=166,G=43,B=30}},
            {3022,new NumberedColor{Code="3022",R=194,G=104,B=87}},
            {3024,new NumberedColor{Code="3024",R=253,G=66,B=48}},
            {3025,new NumberedColor{Code="3025",R=251,G=69,B=39}},
            {3027,new NumberedColor{Code="3027",R=155,G=51,B=62}},
            {3031,new NumberedColor{Code="3031",R=149,G=56,B=56}},
            {4001,new NumberedColor{Code="4001",R=119,G=92,B=123}},
            {4002,new NumberedColor{Code="4002",R=121,G=58,B=70}},
            {4003,new NumberedColor{Code="4003",R=182,G=96,B=134}},
            {4004,new NumberedColor{Code="4004",R=83,G=30,B=47}},
            {4005,new NumberedColor{Code="4005",R=113,G=100,B=56}},
            {4006,new NumberedColor{Code="4006",R=129,G=58,B=107}},
            {4007,new NumberedColor{Code="4007",R=58,G=33,B=50}},
            {4008,new NumberedColor{Code="4008",R=117,G=72,B=118}},
            {4009,new NumberedColor{Code="4009",R=149,G=129,B=140}},
            {4010,new NumberedColor{Code="4010",R=166,G=58,B=104}},
            {5000,new NumberedColor{Code="5000",R=46,G=72,B=100}},
            {5001,new NumberedColor{Code="5001",R=46,G=72,B=100}},
            {5002,new NumberedColor{Code="5002",R=27,G=54,B=110}},
            {5003,new NumberedColor{Code="5003",R=21,G=45,B=70}},
            {5004,new NumberedColor{Code="5004",R=15,G=19,B=26}},
            {5005,new NumberedColor{Code="5005",R=10,G=74,B=119}},
            {5007,new NumberedColor{Code="5007",R=62,G=101,B=131}},
            {5008,new NumberedColor{Code="5008",R=40,G=52,B=61}},
            {5009,new NumberedColor{Code="5009",R=36,G=83,B=106}},
            {5010,new NumberedColor{Code="5010",R=6,G=65,B=106}},
            {5011,new NumberedColor{Code="5011",R=24,G=37,B=50}},
            {5012,new NumberedColor{Code="5012",R=49,G=130,B=172}},
            {5013,new NumberedColor{Code="5013",R=21,G=39,B=66}},
            {5014,new NumberedColor{Code="5014",R=96,G=118,B=142}},
            {5015,new NumberedColor{Code="5015",R=29,G=118,B=164}},
            {5017,new NumberedColor{Code="5017",R=7,G=82,B=124}},
            {5018,new NumberedColor{Code="5018",R=48,G=131,B=132}},
            {5019,new NumberedColor{Code="5019",R=12,G=81,B=117}},
            {5020,new NumberedColor{Code="5020",R=6,G=50,B=58}},
            {5021,new NumberedColor{Code="5021",R=14,G=109,B=111}},
            {5022,new NumberedColor{Code="5022",R=33,G=41,B=77}},
            {5023,new NumberedColor{Code="5023",R=70,G=102,B=133}},
            {5024,new NumberedColor{Code="5024",R=103,G=144,B=167}},
            {6000,new NumberedColor{Code="6000",R=68,G=110,B=93}},
            {6001,new NumberedColor{Code="6001",R=59,G=97,B=58}},
            {6002,new NumberedColor{Code="6002",R=44,G=78,B=38}},
            {6003,new NumberedColor{Code="6003",R=72,G=74,B=55}},
            {6004,new NumberedColor{Code="6004",R=21,G=58,B=57}},
            {6005,new NumberedColor{Code="6005",R=17,G=54,B=41}},
            {6006,new NumberedColor{Code="6006",R=47,G=48,B=40}},
            {6007,new NumberedColor{Code="6007",R=34,G=40,B=28}},
            {6008,new NumberedColor{Code="6008",R=33,G=29,B=16}},
            {6009,new NumberedColor{Code="6009",R=35,G=45,B=39}},
            {6010,new NumberedColor{Code="6010",R=71,G=99,B=52}},
            {6011,new NumberedColor{Code="6011",R=104,G=117,B=88}},
            {6012,new NumberedColor{Code="6012",R=41,G=52,B=51}},
            {6013,new NumberedColor{Code="6013",R=116,G=110,B=86}},
            {6014,new NumberedColor{Code="6014",R=61,G=58,B=48}},
            {6015,new NumberedColor{Code="6015",R=53,G=56,B=51}},
            {6016,new NumberedColor{Code="6016",R=18,G=95,B=71}},
            {6017,new NumberedColor{Code="6017",R=91,G=121,B=66}},
            {6018,new NumberedColor{Code="6018",R=101,G=148,B=68}},
            {6019,new NumberedColor{Code="6019",R=186,G=205,B=174}},
            {6020,new NumberedColor{Code="6020",R=52,G=60,B=46}},
            {6021,new NumberedColor{Code="6021",R=134,G=149,B=119}},
            {6022,new NumberedColor{Code="6022",R=51,G=47,B=38}},
            {6024,new NumberedColor{Code="6024",R=32,G=124,B=77}},
            {6025,new NumberedColor{Code="6025",R=88,G=101,B=61}},
            {6026,new NumberedColor{Code="6026",R=3,G=83,B=68}},
            {6027,new NumberedColor{Code="6027",R=132,G=185,B=182}},
            {6028,new NumberedColor{Code="6028",R=50,G=75,B=62}},
            {6029,new NumberedColor{Code="6029",R=13,G=103,B=61}},
            {6032,new NumberedColor{Code="6032",R=36,G=113,B=70}},
            {6033,new NumberedColor{Code="6033",R=76,G=128,B=121}},
            {6034,new NumberedColor{Code="6034",R=128,G=170,B=171}},
            {7000,new NumberedColor{Code="7000",R=120,G=131,B=137}},
            {7001,new NumberedColor{Code="7001",R=137,G=145,B=150}},
            {7002,new NumberedColor{Code="7002",R=124,G=117,B=101}},
            {7003,new NumberedColor{Code="7003",R=115,G=113,B=102}},
            {7004,new NumberedColor{Code="7004",R=152,G=153,B=155}},
            {7005,new NumberedColor{Code="7005",R=101,G=104,B=102}},
            {7006,new NumberedColor{Code="7006",R=110,G=100,B=90}},
            {7008,new NumberedColor{Code="7008",R=109,G=90,B=62}},
            {7009,new NumberedColor{Code="7009",R=77,G=81,B=74}},
            {7010,new NumberedColor{Code="7010",R=81,G=83,B=80}},
            {7011,new NumberedColor{Code="7011",R=74,G=81,B=84}},
            {7012,new NumberedColor{Code="7012",R=81,G=87,B=89}},
            {7013,new NumberedColor{Code="7013",R=76,G=72,B=63}},
            {7015,new NumberedColor{Code="7015",R=71,G=74,B=80}},
            {7016,new NumberedColor{Code="7016",R=54,G=61,B=65}},
            {7021,new NumberedColor{Code="7021",R=39,G=43,B=46}},
            {7022,new NumberedColor{Code="7022",R=69,G=67,B=63}},
            {7023,new NumberedColor{Code="7023",R=121,G=122,B=113}},
            {7024,new NumberedColor{Code="7024",R=62,G=65,B=70}},
            {7026,new NumberedColor{Code="7026",R=49,G=59,B=62}},
            {7030,new NumberedColor{Code="7030",R=142,G=138,B=130}},
            {7031,new NumberedColor{Code="7031",R=88,G=100,B=106}},
            {7032,new NumberedColor{Code="7032",R=181,G=177,B=163}},
            {7033,new NumberedColor{Code="7033",R=122,G=125,B=112}},
            {7034,new NumberedColor{Code="7034",R=141,G=132,B=112}},
            {7035,new NumberedColor{Code="7035",R=200,G=204,B=201}},
            {7036,new NumberedColor{Code="7036",R=145,G=143,B=144}},
            {7037,new NumberedColor{Code="7037",R=119,G=121,B=121}},
            {7038,new NumberedColor{Code="7038",R=175,G=178,B=172}},
            {7039,new NumberedColor{Code="7039",R=96,G=93,B=87}},
            {7040,new NumberedColor{Code="7040",R=92,G=99,B=104}},
            {7042,new NumberedColor{Code="7042",R=139,G=145,B=145}},
            {7043,new NumberedColor{Code="7043",R=69,G=73,B=72}},
            {7044,new NumberedColor{Code="7044",R=184,G=181,B=172}},
            {7045,new NumberedColor{Code="7045",R=135,G=143,B=146}},
            {7046,new NumberedColor{Code="7046",R=120,G=128,B=133}},
            {7047,new NumberedColor{Code="7047",R=203,G=203,B=203}},
            {8000,new NumberedColor{Code="8000",R=126,G=99,B=64}},
            {8001,new NumberedColor{Code="8001",R=146,G=96,B=53}},
            {8002,new NumberedColor{Code="8002",R=107,G=70,B=59}},
            {8003,new NumberedColor{Code="8003",R=118,G=76,B=51}},
            {8004,new NumberedColor{Code="8004",R=128,G=71,B=52}},
            {8007,new NumberedColor{Code="8007",R=99,G=65,B=44}},
            {8008,new NumberedColor{Code="8008",R=100,G=67,B=41}},
            {8011,new NumberedColor{Code="8011",R=73,G=43,B=29}},
            {8012,new NumberedColor{Code="8012",R=81,G=38,B=30}},
            {8014,new NumberedColor{Code="8014",R=57,G=42,B=32}},
            {8015,new NumberedColor{Code="8015",R=83,G=48,B=43}},
            {8016,new NumberedColor{Code="8016",R=64,G=40,B=33}},
            {8017,new NumberedColor{Code="8017",R=51,G=35,B=30}},
            {8019,new NumberedColor{Code="8019",R=59,G=53,B=53}},
            {8022,new NumberedColor{Code="8022",R=17,G=14,B=14}},
            {8023,new NumberedColor{Code="8023",R=152,G=87,B=54}},
            {8024,new NumberedColor{Code="8024",R=108,G=75,B=56}},
            {8025,new NumberedColor{Code="8025",R=108,G=86,B=73}},
            {8028,new NumberedColor{Code="8028",R=108,G=86,B=73}},
            {9001,new NumberedColor{Code="9001",R=239,G=231,B=219}},
            {9002,new NumberedColor{Code="9002",R=217,G=216,B=208}},
            {9003,new NumberedColor{Code="9003",R=243,G=245,B=245}},
            {9004,new NumberedColor{Code="9004",R=14,G=13,B=14}},
            {9005,new NumberedColor{Code="9005",R=6,G=7,B=7}},
            {9006,new NumberedColor{Code="9006",R=185,G=189,B=197}},
            {9007,new NumberedColor{Code="9007",R=144,G=141,B=140}},
            {9010,new NumberedColor{Code="9010",R=248,G=245,B=238}},
            {9011,new NumberedColor{Code="9011",R=25,G=25,B=26}},
            {9016,new NumberedColor{Code="9016",R=241,G=241,B=237}},
            {9017,new NumberedColor{Code="9017",R=7,G=7,B=7}},
            {9018,new NumberedColor{Code="9018",R=201,G=204,B=199}}
        };
    }
}
