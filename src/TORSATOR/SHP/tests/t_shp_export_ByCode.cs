/*
 * Declares small internal classes that each fix the three constructor arguments of
 * t_shp_export_ByCode: an identifier string such as "BUIN_L", a code string such as "0010_131_2",
 * and a full path to a shapefile component ending in .shp or .shx. Where several codes share one
 * identifier and one file, an intermediate class takes only the code and supplies the other two,
 * and parameterless leaf classes pass their code up to it. Cases whose file differs from that
 * shared one derive from t_shp_export_ByCode directly. Three classes also override MinX with a
 * fixed number; nothing else is added.
 */
namespace TORSATOR.SHP.tests
{
    /// <summary>
    /// Parameterless, so the whole case is fixed in code: identifier "BUIN_L", code "0010_131_2"
    /// and the path below go to the base in that order, and nothing can be varied by whoever
    /// creates the instance.
    /// </summary>
    internal class t_shp_export_BUIN_L_0010_131_2 : t_shp_export_ByCode
    {
        public t_shp_export_BUIN_L_0010_131_2()
            : base("BUIN_L", "0010_131_2",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_BUIN_L.shp")
        {
        }
    }

    /// <summary>
    /// Same identifier as the class above but a different code and a different source folder. This
    /// path ends in .shx, the index file of the shapefile format, rather than .shp, and it is
    /// passed to the base exactly as written.
    /// </summary>
    internal class t_shp_export_BUIN_L_0010_219_1 : t_shp_export_ByCode
    {
        public t_shp_export_BUIN_L_0010_219_1()
            : base("BUIN_L", "0010_219_1",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_BUIN\PL.PZGiK.238.BDOT10k.2461__OT_BUIN_L.shx")
        {
        }
    }

    /// <summary>
    /// The trailing "_2" is part of the code string. "0010_433_2" is therefore a different value
    /// from "0010_433" or "0010_433_1" wherever the base compares codes.
    /// </summary>
    internal class t_shp_export_BUTR_L_0010_433_2 : t_shp_export_ByCode
    {
        public t_shp_export_BUTR_L_0010_433_2()
            : base("BUTR_L", "0010_433_2",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_BUTR\PL.PZGiK.283.BDOT10k.1261__OT_BUTR_L.shp")
        {
        }
    }

    /// <summary>
    /// A single case for this identifier and file. Because no sibling shares the file, there is no
    /// intermediate parent, and the full path literal lives here.
    /// </summary>
    internal class t_shp_export_BUWT_P_0010_425 : t_shp_export_ByCode
    {
        public t_shp_export_BUWT_P_0010_425()
            : base("BUWT_P", "0010_425",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2262_Gdynia\PL.PZGiK.336.BDOT10k.2262__OT_BUWT_P.shp")
        {
        }
    }

    /// <summary>
    /// Shared parent for the cases that read this one file under identifier "BUUO_L". It has no
    /// parameterless constructor, so it is built only through its leaves. Adding another code for
    /// the same file needs just a new subclass that passes a different string.
    /// </summary>
    internal class t_shp_export_BUUO_L_Gdynia : t_shp_export_ByCode
    {
        public t_shp_export_BUUO_L_Gdynia(string code)
            : base("BUUO_L", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2262_Gdynia\PL.PZGiK.336.BDOT10k.2262__OT_BUUO_L.shp")
        {
        }
    }
    /// <summary>
    /// Worked through the chain, base("0010_627") becomes base("BUUO_L", "0010_627", path) with the
    /// path fixed in t_shp_export_BUUO_L_Gdynia.
    /// </summary>
    internal class t_shp_export_BUUO_L_0010_627 : t_shp_export_BUUO_L_Gdynia
    {
        public t_shp_export_BUUO_L_0010_627()
            : base("0010_627")
        {
        }
    }
    /// <summary>
    /// Differs from the sibling above only in its code string. A change to the shared file location
    /// is made once, in the parent, and applies to both.
    /// </summary>
    internal class t_shp_export_BUUO_L_0010_628 : t_shp_export_BUUO_L_Gdynia
    {
        public t_shp_export_BUUO_L_0010_628()
            : base("0010_628")
        {
        }
    }
    /// <summary>
    /// Three BUIT_P cases appear in this file, with codes 0010_427, 0010_412 and 0010_448. Each
    /// uses its own source file, so each derives from t_shp_export_ByCode directly instead of
    /// through a shared parent.
    /// </summary>
    internal class t_shp_export_BUIT_P_0010_427 : t_shp_export_ByCode
    {
        public t_shp_export_BUIT_P_0010_427()
            : base("BUIT_P", "0010_427",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\0401 powiat aleksandrowski\PL.PZGiK.994.BDOT10k.0401__OT_BUIT_P.shp")
        {
        }
    }

    /// <summary>
    /// One case for "BUBD_A". Its file sits in a folder used only by this class and
    /// t_shp_export_KUPW_A_0010_510.
    /// </summary>
    internal class t_shp_export_BUBD_A_0010_630 : t_shp_export_ByCode
    {
        public t_shp_export_BUBD_A_0010_630()
            : base("BUBD_A", "0010_630",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\3213_Jarosławiec\PL.PZGiK.339.BDOT10k.3213__OT_BUBD_A.shp")
        {
        }
    }

    /// <summary>
    /// Second BUIT_P case; only the code and the path differ from t_shp_export_BUIT_P_0010_427.
    /// </summary>
    internal class t_shp_export_BUIT_P_0010_412 : t_shp_export_ByCode
    {
        public t_shp_export_BUIT_P_0010_412()
            : base("BUIT_P", "0010_412",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1211 powiat nowotarski\PL.PZGiK.283.BDOT10k.1211__OT_BUIT_P.shp")
        {
        }
    }

    /// <summary>
    /// Third BUIT_P case, with its own file again, so again it has no intermediate parent.
    /// </summary>
    internal class t_shp_export_BUIT_P_0010_448 : t_shp_export_ByCode
    {
        public t_shp_export_BUIT_P_0010_448()
            : base("BUIT_P", "0010_448",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2261 Gdańsk\PL.PZGiK.336.BDOT10k.2261__OT_BUIT_P.shp")
        {
        }
    }

    /// <summary>
    /// Uses a .shp file from the same folder as many of the .shx-based parents below. Which
    /// extension each case passes is set case by case in its literal.
    /// </summary>
    internal class t_shp_export_KUKO_P_0010_142 : t_shp_export_ByCode
    {
        public t_shp_export_KUKO_P_0010_142()
            : base("KUKO_P", "0010_142",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_KUKO_P.shp")
        {
        }
    }

    /// <summary>
    /// A single case for "KUPG_A", built the same way as the direct cases above.
    /// </summary>
    internal class t_shp_export_KUPG_A_0010_401 : t_shp_export_ByCode
    {
        public t_shp_export_KUPG_A_0010_401()
            : base("KUPG_A", "0010_401",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_KUPG_A.shp")
        {
        }
    }

    /// <summary>
    /// Parent for four codes, 0010_343_1 to 0010_346_1, all read from the one "KUSC_A" file. The
    /// code is the only constructor parameter, so the leaves cannot change the identifier or the
    /// path.
    /// </summary>
    internal class t_shp_export_KUSC_A : t_shp_export_ByCode
    {
        public t_shp_export_KUSC_A(string code)
            : base("KUSC_A", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_KUSC_A.shp")
        {
        }
    }
    /// <summary>
    /// Resolves to base("KUSC_A", "0010_343_1", path of t_shp_export_KUSC_A).
    /// </summary>
    internal class t_shp_export_KUSC_A_0010_343_1 : t_shp_export_KUSC_A
    {
        public t_shp_export_KUSC_A_0010_343_1()
            : base("0010_343_1")
        {
        }
    }
    /// <summary>
    /// Next KUSC_A code; only the number in the middle of the string changes.
    /// </summary>
    internal class t_shp_export_KUSC_A_0010_344_1 : t_shp_export_KUSC_A
    {
        public t_shp_export_KUSC_A_0010_344_1()
            : base("0010_344_1")
        {
        }
    }
    internal class t_shp_export_KUSC_A_0010_345_1 : t_shp_export_KUSC_A
    {
        public t_shp_export_KUSC_A_0010_345_1()
            : base("0010_345_1")
        {
        }
    }
    /// <summary>
    /// Last of the four KUSC_A leaves; each passes a distinct code to the same parent.
    /// </summary>
    internal class t_shp_export_KUSC_A_0010_346_1 : t_shp_export_KUSC_A
    {
        public t_shp_export_KUSC_A_0010_346_1()
            : base("0010_346_1")
        {
        }
    }

    /// <summary>
    /// The only KUPW_A case. Beyond the usual three arguments, it is one of three classes here that
    /// also replace an inherited member.
    /// </summary>
    internal class t_shp_export_KUPW_A_0010_510 : t_shp_export_ByCode
    {
        public t_shp_export_KUPW_A_0010_510()
            : base("KUPW_A", "0010_510",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\3213_Jarosławiec\PL.PZGiK.339.BDOT10k.3213__OT_KUPW_A.shp")
        {
        }
        /// <summary>
        /// Overrides the inherited MinX with the constant 341737 for this case alone. The getter
        /// returns a literal, so it gives the same value on every call no matter what file is read.
        /// Besides this class, only t_shp_export_OIPR_L_0010_614 and t_shp_export_PTRK_A_0010_714
        /// override MinX.
        /// </summary>
        public override double MinX { get => 341737d; }
    }

    /// <summary>
    /// Parent for the OIOR_A codes 0010_336 and 0010_337. Its path ends in .shx, so both leaves
    /// inherit that extension.
    /// </summary>
    internal class t_shp_export_OIOR_A : t_shp_export_ByCode
    {
        public t_shp_export_OIOR_A(string code)
            : base("OIOR_A", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OIOR_A.shx")
        {
        }
    }
    /// <summary>
    /// Resolves to base("OIOR_A", "0010_336", the .shx path fixed in the parent).
    /// </summary>
    internal class t_shp_export_OIOR_A_0010_336 : t_shp_export_OIOR_A
    {
        public t_shp_export_OIOR_A_0010_336()
            : base("0010_336")
        {
        }
    }
    internal class t_shp_export_OIOR_A_0010_337 : t_shp_export_OIOR_A
    {
        public t_shp_export_OIOR_A_0010_337()
            : base("0010_337")
        {
        }
    }

    /// <summary>
    /// A single OIKM_P case on the shared .shx folder. The other OIKM_P cases, 0010_631 and
    /// 0010_225, each use a different file and are direct subclasses too.
    /// </summary>
    internal class t_shp_export_OIKM_P_0010_143 : t_shp_export_ByCode
    {
        public t_shp_export_OIKM_P_0010_143()
            : base("OIKM_P", "0010_143",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OIKM_P.shx")
        {
        }
    }

    /// <summary>
    /// Parent for five OIPR_P codes (0010_728, 0010_731, 0010_732, 0010_734 and 0010_816) that
    /// share this .shx file. OIPR_P cases with other files (0010_817, 0010_815 and 0010_612) derive
    /// from t_shp_export_ByCode directly, because this parent always supplies its own path.
    /// </summary>
    internal class t_shp_export_OIPR_P : t_shp_export_ByCode
    {
        public t_shp_export_OIPR_P(string code)
            : base("OIPR_P", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OIPR_P.shx")
        {
        }
    }
    internal class t_shp_export_OIPR_P_0010_728 : t_shp_export_OIPR_P
    {
        public t_shp_export_OIPR_P_0010_728()
            : base("0010_728")
        {
        }
    }
    internal class t_shp_export_OIPR_P_0010_731 : t_shp_export_OIPR_P
    {
        public t_shp_export_OIPR_P_0010_731()
            : base("0010_731")
        {
        }
    }
    internal class t_shp_export_OIPR_P_0010_732 : t_shp_export_OIPR_P
    {
        public t_shp_export_OIPR_P_0010_732()
            : base("0010_732")
        {
        }
    }
    internal class t_shp_export_OIPR_P_0010_734 : t_shp_export_OIPR_P
    {
        public t_shp_export_OIPR_P_0010_734()
            : base("0010_734")
        {
        }
    }
    /// <summary>
    /// "0010_816" falls between 0010_815 and 0010_817 numerically, but those two are separate
    /// direct classes, since they read other files.
    /// </summary>
    internal class t_shp_export_OIPR_P_0010_816 : t_shp_export_OIPR_P
    {
        public t_shp_export_OIPR_P_0010_816()
            : base("0010_816")
        {
        }
    }
    /// <summary>
    /// Same identifier as t_shp_export_OIPR_P, but it reads another file, so it cannot reuse that
    /// parent and carries its own path literal.
    /// </summary>
    internal class t_shp_export_OIPR_P_0010_817 : t_shp_export_ByCode
    {
        public t_shp_export_OIPR_P_0010_817()
            : base("OIPR_P", "0010_817",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2262_Gdynia\PL.PZGiK.336.BDOT10k.2262__OT_OIPR_P.shp")
        {
        }
    }
    /// <summary>
    /// A third source file for "OIPR_P". It is reached through a subfolder, so the path has one
    /// more directory level than most others.
    /// </summary>
    internal class t_shp_export_OIPR_P_0010_815 : t_shp_export_ByCode
    {
        public t_shp_export_OIPR_P_0010_815()
            : base("OIPR_P", "0010_815",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1261 Kraków\OT_OIPR\PL.PZGiK.283.BDOT10k.1261__OT_OIPR_P.shp")
        {
        }
    }

    /// <summary>
    /// Parent for the OIPR_L codes 0010_711, 0010_729 and 0010_733 on the shared .shx file. The
    /// OIPR_L cases 0010_614 and 0010_615 read other files and are direct subclasses.
    /// </summary>
    internal class t_shp_export_OIPR_L : t_shp_export_ByCode
    {
        public t_shp_export_OIPR_L(string code)
            : base("OIPR_L", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OIPR_L.shx")
        {
        }
    }
    /// <summary>
    /// Resolves to base("OIPR_L", "0010_711", the parent's path).
    /// </summary>
    internal class t_shp_export_OIPR_L_0010_711 : t_shp_export_OIPR_L
    {
        public t_shp_export_OIPR_L_0010_711()
            : base("0010_711")
        {
        }
    }
    internal class t_shp_export_OIPR_L_0010_729 : t_shp_export_OIPR_L
    {
        public t_shp_export_OIPR_L_0010_729()
            : base("0010_729")
        {
        }
    }
    internal class t_shp_export_OIPR_L_0010_733 : t_shp_export_OIPR_L
    {
        public t_shp_export_OIPR_L_0010_733()
            : base("0010_733")
        {
        }
    }
    /// <summary>
    /// OIMK_A case on the shared .shx folder. t_shp_export_OIMK_A_0010_725 uses a different file
    /// for the same identifier.
    /// </summary>
    internal class t_shp_export_OIMK_A_0010_726 : t_shp_export_ByCode
    {
        public t_shp_export_OIMK_A_0010_726()
            : base("OIMK_A", "0010_726",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OIMK_A.shx")
        {
        }
    }
    /// <summary>
    /// A single OISZ_A case, built the same way as the other direct cases.
    /// </summary>
    internal class t_shp_export_OISZ_A_0010_727 : t_shp_export_ByCode
    {
        public t_shp_export_OISZ_A_0010_727()
            : base("OISZ_A", "0010_727",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OISZ_A.shx")
        {
        }
    }

    /// <summary>
    /// Parent for the OIOR_L codes 0010_348, 0010_629_1 and 0010_629_2, all from this .shx file.
    /// </summary>
    internal class t_shp_export_OIOR_L : t_shp_export_ByCode
    {
        public t_shp_export_OIOR_L(string code)
            : base("OIOR_L", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OIOR_L.shx")
        {
        }
    }
    internal class t_shp_export_OIOR_L_0010_348 : t_shp_export_OIOR_L
    {
        public t_shp_export_OIOR_L_0010_348()
            : base("0010_348")
        {
        }
    }
    /// <summary>
    /// The _1 and _2 cases share the stem "0010_629" but pass different strings. They are two
    /// separate cases over the same file.
    /// </summary>
    internal class t_shp_export_OIOR_L_0010_629_1 : t_shp_export_OIOR_L
    {
        public t_shp_export_OIOR_L_0010_629_1()
            : base("0010_629_1")
        {
        }
    }
    internal class t_shp_export_OIOR_L_0010_629_2 : t_shp_export_OIOR_L
    {
        public t_shp_export_OIOR_L_0010_629_2()
            : base("0010_629_2")
        {
        }
    }
    /// <summary>
    /// Parent for five OIOR_P codes: 0010_330 to 0010_333 and 0010_613.
    /// </summary>
    internal class t_shp_export_OIOR_P : t_shp_export_ByCode
    {
        public t_shp_export_OIOR_P(string code)
            : base("OIOR_P", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OIOR_P.shx")
        {
        }
    }
    internal class t_shp_export_OIOR_P_0010_330 : t_shp_export_OIOR_P
    {
        public t_shp_export_OIOR_P_0010_330()
            : base("0010_330")
        {
        }
    }
    internal class t_shp_export_OIOR_P_0010_331 : t_shp_export_OIOR_P
    {
        public t_shp_export_OIOR_P_0010_331()
            : base("0010_331")
        {
        }
    }
    internal class t_shp_export_OIOR_P_0010_332 : t_shp_export_OIOR_P
    {
        public t_shp_export_OIOR_P_0010_332()
            : base("0010_332")
        {
        }
    }
    internal class t_shp_export_OIOR_P_0010_333 : t_shp_export_OIOR_P
    {
        public t_shp_export_OIOR_P_0010_333()
            : base("0010_333")
        {
        }
    }
    /// <summary>
    /// The only OIOR_P code outside the 0010_33x run; it still reads the same file through the
    /// parent.
    /// </summary>
    internal class t_shp_export_OIOR_P_0010_613 : t_shp_export_OIOR_P
    {
        public t_shp_export_OIOR_P_0010_613()
            : base("0010_613")
        {
        }
    }

    /// <summary>
    /// A single OIKM_L case. Its identifier differs from OIKM_P only in the suffix, but it is a
    /// distinct string with its own file.
    /// </summary>
    internal class t_shp_export_OIKM_L_0010_145 : t_shp_export_ByCode
    {
        public t_shp_export_OIKM_L_0010_145()
            : base("OIKM_L", "0010_145",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_OIKM_L.shx")
        {
        }
    }
    /// <summary>
    /// Repeats the exact path of t_shp_export_OIPR_P_0010_817 with a different code. The two have
    /// no common parent, so a change to that file location must be made in both literals.
    /// </summary>
    internal class t_shp_export_OIPR_P_0010_612 : t_shp_export_ByCode
    {
        public t_shp_export_OIPR_P_0010_612()
            : base("OIPR_P", "0010_612",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2262_Gdynia\PL.PZGiK.336.BDOT10k.2262__OT_OIPR_P.shp")
        {
        }
    }
    /// <summary>
    /// Shares its source folder with the BUUO_L, BUWT_P and OIPR_P direct cases above, yet holds
    /// its own copy of the path.
    /// </summary>
    internal class t_shp_export_OIKM_P_0010_631 : t_shp_export_ByCode
    {
        public t_shp_export_OIKM_P_0010_631()
            : base("OIKM_P", "0010_631",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2262_Gdynia\PL.PZGiK.336.BDOT10k.2262__OT_OIKM_P.shp")
        {
        }
    }
    /// <summary>
    /// Second OIMK_A case; it reads a file from a different folder than 0010_726.
    /// </summary>
    internal class t_shp_export_OIMK_A_0010_725 : t_shp_export_ByCode
    {
        public t_shp_export_OIMK_A_0010_725()
            : base("OIMK_A", "0010_725",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\0401 powiat aleksandrowski\PL.PZGiK.994.BDOT10k.0401__OT_OIMK_A.shp")
        {
        }
    }

    /// <summary>
    /// Unlike the rest, this path points at a different drive and folder tree. Together with the
    /// MinX override below, that is all that sets it apart from a plain direct case.
    /// </summary>
    internal class t_shp_export_OIPR_L_0010_614 : t_shp_export_ByCode
    {
        public t_shp_export_OIPR_L_0010_614()
            : base("OIPR_L", "0010_614",
                @"m:\____Zgłoszenia\__NORTAVEL\#426 import SHP z symbolami\0206_SHP\PL.PZGiK.337.BDOT10k.0206__OT_OIPR_L.shp")
        {
        }
        /// <summary>
        /// Fixed MinX of 265265 for this case only. Other OIPR_L cases keep the inherited value.
        /// </summary>
        public override double MinX { get => 265265d; }
    }

    /// <summary>
    /// The other OIPR_L case with its own file, and it has no MinX override.
    /// </summary>
    internal class t_shp_export_OIPR_L_0010_615 : t_shp_export_ByCode
    {
        public t_shp_export_OIPR_L_0010_615()
            : base("OIPR_L", "0010_615",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1211 powiat nowotarski\PL.PZGiK.283.BDOT10k.1211__OT_OIPR_L.shx")
        {
        }
    }
    /// <summary>
    /// A third file for "OIKM_P", which is why none of the OIKM_P cases share a parent.
    /// </summary>
    internal class t_shp_export_OIKM_P_0010_225 : t_shp_export_ByCode
    {
        public t_shp_export_OIKM_P_0010_225()
            : base("OIKM_P", "0010_225",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\1465 Warszawa\PL.PZGiK.330.BDOT10k.1465__OT_OIKM_P.shp")
        {
        }
    }

    /// <summary>
    /// Parent for seven PTLZ_A codes, 0010_703 to 0010_710. 0010_707 is not among them.
    /// </summary>
    internal class t_shp_export_PTLZ_A : t_shp_export_ByCode
    {
        public t_shp_export_PTLZ_A(string code)
            : base("PTLZ_A", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTLZ_A.shx")
        {
        }
    }
    internal class t_shp_export_PTLZ_A_0010_703 : t_shp_export_PTLZ_A
    {
        public t_shp_export_PTLZ_A_0010_703()
            : base("0010_703")
        {
        }
    }
    internal class t_shp_export_PTLZ_A_0010_704 : t_shp_export_PTLZ_A
    {
        public t_shp_export_PTLZ_A_0010_704()
            : base("0010_704")
        {
        }
    }
    internal class t_shp_export_PTLZ_A_0010_705 : t_shp_export_PTLZ_A
    {
        public t_shp_export_PTLZ_A_0010_705()
            : base("0010_705")
        {
        }
    }
    /// <summary>
    /// "0010_706" is also passed by t_shp_export_PTZB_A_0010_706. The identifier each parent
    /// supplies keeps the two cases apart.
    /// </summary>
    internal class t_shp_export_PTLZ_A_0010_706 : t_shp_export_PTLZ_A
    {
        public t_shp_export_PTLZ_A_0010_706()
            : base("0010_706")
        {
        }
    }
    internal class t_shp_export_PTLZ_A_0010_708 : t_shp_export_PTLZ_A
    {
        public t_shp_export_PTLZ_A_0010_708()
            : base("0010_708")
        {
        }
    }
    internal class t_shp_export_PTLZ_A_0010_709 : t_shp_export_PTLZ_A
    {
        public t_shp_export_PTLZ_A_0010_709()
            : base("0010_709")
        {
        }
    }
    internal class t_shp_export_PTLZ_A_0010_710 : t_shp_export_PTLZ_A
    {
        public t_shp_export_PTLZ_A_0010_710()
            : base("0010_710")
        {
        }
    }
    /// <summary>
    /// "0010_140" also appears under PTZB_A and PTKM_A, so a code alone does not pick out a case;
    /// the identifier and code together do.
    /// </summary>
    internal class t_shp_export_PTPL_A_0010_140 : t_shp_export_ByCode
    {
        public t_shp_export_PTPL_A_0010_140()
            : base("PTPL_A", "0010_140",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTPL_A.shx")
        {
        }
    }
    /// <summary>
    /// Parent for the PTWZ_A codes 0010_430 and 0010_737.
    /// </summary>
    internal class t_shp_export_PTWZ_A : t_shp_export_ByCode
    {
        public t_shp_export_PTWZ_A(string code)
            : base("PTWZ_A", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTWZ_A.shx")
        {
        }
    }
    internal class t_shp_export_PTWZ_A_0010_430 : t_shp_export_PTWZ_A
    {
        public t_shp_export_PTWZ_A_0010_430()
            : base("0010_430")
        {
        }
    }
    /// <summary>
    /// The same code string, "0010_737", is used by t_shp_export_PTGN_A_0010_737, with a different
    /// identifier and file.
    /// </summary>
    internal class t_shp_export_PTWZ_A_0010_737 : t_shp_export_PTWZ_A
    {
        public t_shp_export_PTWZ_A_0010_737()
            : base("0010_737")
        {
        }
    }
    /// <summary>
    /// Parent for the PTZB_A codes 0010_140, 0010_706 and 0010_723. The first two repeat codes used
    /// under other identifiers.
    /// </summary>
    internal class t_shp_export_PTZB_A : t_shp_export_ByCode
    {
        public t_shp_export_PTZB_A(string code)
            : base("PTZB_A", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTZB_A.shx")
        {
        }
    }
    internal class t_shp_export_PTZB_A_0010_140 : t_shp_export_PTZB_A
    {
        public t_shp_export_PTZB_A_0010_140()
            : base("0010_140")
        {
        }
    }
    internal class t_shp_export_PTZB_A_0010_706 : t_shp_export_PTZB_A
    {
        public t_shp_export_PTZB_A_0010_706()
            : base("0010_706")
        {
        }
    }
    internal class t_shp_export_PTZB_A_0010_723 : t_shp_export_PTZB_A
    {
        public t_shp_export_PTZB_A_0010_723()
            : base("0010_723")
        {
        }
    }
    /// <summary>
    /// Parent for the PTGN_A codes 0010_736 and 0010_737. The PTGN_A case 0010_738 reads another
    /// file and derives from t_shp_export_ByCode directly.
    /// </summary>
    internal class t_shp_export_PTGN_A : t_shp_export_ByCode
    {
        public t_shp_export_PTGN_A(string code)
            : base("PTGN_A", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTGN_A.shx")
        {
        }
    }
    internal class t_shp_export_PTGN_A_0010_736 : t_shp_export_PTGN_A
    {
        public t_shp_export_PTGN_A_0010_736()
            : base("0010_736")
        {
        }
    }
    internal class t_shp_export_PTGN_A_0010_737 : t_shp_export_PTGN_A
    {
        public t_shp_export_PTGN_A_0010_737()
            : base("0010_737")
        {
        }
    }
    /// <summary>
    /// A single PTKM_A case; its code matches the PTPL_A and PTZB_A cases above.
    /// </summary>
    internal class t_shp_export_PTKM_A_0010_140 : t_shp_export_ByCode
    {
        public t_shp_export_PTKM_A_0010_140()
            : base("PTKM_A", "0010_140",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTKM_A.shx")
        {
        }
    }
    /// <summary>
    /// A single PTWP_A case on the shared .shx folder.
    /// </summary>
    internal class t_shp_export_PTWP_A_0010_601 : t_shp_export_ByCode
    {
        public t_shp_export_PTWP_A_0010_601()
            : base("PTWP_A", "0010_601",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTWP_A.shx")
        {
        }
    }
    /// <summary>
    /// Parent for the PTUT_A codes 0010_718, 0010_719 and 0010_720.
    /// </summary>
    internal class t_shp_export_PTUT_A : t_shp_export_ByCode
    {
        public t_shp_export_PTUT_A(string code)
            : base("PTUT_A", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTUT_A.shx")
        {
        }
    }
    internal class t_shp_export_PTUT_A_0010_718 : t_shp_export_PTUT_A
    {
        public t_shp_export_PTUT_A_0010_718()
            : base("0010_718")
        {
        }
    }
    internal class t_shp_export_PTUT_A_0010_719 : t_shp_export_PTUT_A
    {
        public t_shp_export_PTUT_A_0010_719()
            : base("0010_719")
        {
        }
    }
    internal class t_shp_export_PTUT_A_0010_720 : t_shp_export_PTUT_A
    {
        public t_shp_export_PTUT_A_0010_720()
            : base("0010_720")
        {
        }
    }
    /// <summary>
    /// The only case on this PTRK_A .shx file, so it derives directly instead of through a parent.
    /// The other PTRK_A case reads a different file.
    /// </summary>
    internal class t_shp_export_PTRK_A_0010_713 : t_shp_export_ByCode
    {
        public t_shp_export_PTRK_A_0010_713()
            : base("PTRK_A", "0010_713",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_PTRK_A.shx")
        {
        }
    }

    /// <summary>
    /// Reads a different PTRK_A file from the one above, and it also overrides MinX.
    /// </summary>
    internal class t_shp_export_PTRK_A_0010_714 : t_shp_export_ByCode
    {
        public t_shp_export_PTRK_A_0010_714()
            : base("PTRK_A", "0010_714",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\0206\PL.PZGiK.337.BDOT10k.0206__OT_PTRK_A.shp")
        {
        }
        /// <summary>
        /// Fixed MinX of 270736 for this case only. The PTRK_A case above keeps the inherited
        /// value.
        /// </summary>
        public override double MinX { get => 270736d; }
    }

    /// <summary>
    /// PTGN_A case that cannot reuse t_shp_export_PTGN_A, because its file differs from the one
    /// that parent always supplies.
    /// </summary>
    internal class t_shp_export_PTGN_A_0010_738 : t_shp_export_ByCode
    {
        public t_shp_export_PTGN_A_0010_738()
            : base("PTGN_A", "0010_738",
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2262_Gdynia\PL.PZGiK.336.BDOT10k.2262__OT_PTGN_A.shp")
        {
        }
    }

    /// <summary>
    /// Parent for seven RTLW_L codes: 0010_802 to 0010_805, 0010_807_1, 0010_807_2 and 0010_814. It
    /// is the only parent whose file comes from this folder.
    /// </summary>
    internal class t_shp_export_RTLW_L : t_shp_export_ByCode
    {
        public t_shp_export_RTLW_L(string code)
            : base("RTLW_L", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2417 powiat żywiecki\PL.PZGiK.238.BDOT10k.2417__OT_RTLW_L.shp")
        {
        }
    }
    internal class t_shp_export_RTLW_L_0010_802 : t_shp_export_RTLW_L
    {
        public t_shp_export_RTLW_L_0010_802()
            : base("0010_802")
        {
        }
    }
    internal class t_shp_export_RTLW_L_0010_803 : t_shp_export_RTLW_L
    {
        public t_shp_export_RTLW_L_0010_803()
            : base("0010_803")
        {
        }
    }
    internal class t_shp_export_RTLW_L_0010_804 : t_shp_export_RTLW_L
    {
        public t_shp_export_RTLW_L_0010_804()
            : base("0010_804")
        {
        }
    }
    internal class t_shp_export_RTLW_L_0010_805 : t_shp_export_RTLW_L
    {
        public t_shp_export_RTLW_L_0010_805()
            : base("0010_805")
        {
        }
    }
    /// <summary>
    /// The _1 and _2 variants of "0010_807" are separate leaves over the same file.
    /// </summary>
    internal class t_shp_export_RTLW_L_0010_807_1 : t_shp_export_RTLW_L
    {
        public t_shp_export_RTLW_L_0010_807_1()
            : base("0010_807_1")
        {
        }
    }
    internal class t_shp_export_RTLW_L_0010_807_2 : t_shp_export_RTLW_L
    {
        public t_shp_export_RTLW_L_0010_807_2()
            : base("0010_807_2")
        {
        }
    }
    internal class t_shp_export_RTLW_L_0010_814 : t_shp_export_RTLW_L
    {
        public t_shp_export_RTLW_L_0010_814()
            : base("0010_814")
        {
        }
    }

    /// <summary>
    /// Parent for the RTPW_P codes 0010_812, 0010_813 and 0010_819. Its path ends in .shp, unlike
    /// most parents on this folder, which pass .shx.
    /// </summary>
    internal class t_shp_export_RTPW_P : t_shp_export_ByCode
    {
        public t_shp_export_RTPW_P(string code)
            : base("RTPW_P", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_RTPW_P.shp")
        {
        }
    }

    internal class t_shp_export_RTPW_P_0010_812 : t_shp_export_RTPW_P
    {
        public t_shp_export_RTPW_P_0010_812()
            : base("0010_812")
        {
        }
    }
    internal class t_shp_export_RTPW_P_0010_813 : t_shp_export_RTPW_P
    {
        public t_shp_export_RTPW_P_0010_813()
            : base("0010_813")
        {
        }
    }
    internal class t_shp_export_RTPW_P_0010_819 : t_shp_export_RTPW_P
    {
        public t_shp_export_RTPW_P_0010_819()
            : base("0010_819")
        {
        }
    }
    /// <summary>
    /// Parent for eleven SKJZ_L codes, the largest group here. Four of them come in _1/_2 pairs:
    /// 0010_116, 0010_120 and 0010_122. Its path ends in .shp.
    /// </summary>
    internal class t_shp_export_SKJZ_L : t_shp_export_ByCode
    {
        public t_shp_export_SKJZ_L(string code)
            : base("SKJZ_L", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_SKJZ_L.shp")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_102 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_102()
            : base("0010_102")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_107 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_107()
            : base("0010_107")
        {
        }
    }
    /// <summary>
    /// First of the paired codes. The suffix makes "0010_116_1" and "0010_116_2" distinct strings
    /// that reach the base separately.
    /// </summary>
    internal class t_shp_export_SKJZ_L_0010_116_1 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_116_1()
            : base("0010_116_1")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_116_2 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_116_2()
            : base("0010_116_2")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_120_1 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_120_1()
            : base("0010_120_1")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_120_2 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_120_2()
            : base("0010_120_2")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_122_1 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_122_1()
            : base("0010_122_1")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_122_2 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_122_2()
            : base("0010_122_2")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_124 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_124()
            : base("0010_124")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_126 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_126()
            : base("0010_126")
        {
        }
    }
    internal class t_shp_export_SKJZ_L_0010_127 : t_shp_export_SKJZ_L
    {
        public t_shp_export_SKJZ_L_0010_127()
            : base("0010_127")
        {
        }
    }

    /// <summary>
    /// Parent for the SKRP_L codes 0010_128_1, 0010_128_2 and 0010_129, read from a .shx file.
    /// </summary>
    internal class t_shp_export_SKRP_L : t_shp_export_ByCode
    {
        public t_shp_export_SKRP_L(string code)
            : base("SKRP_L", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_SKRP_L.shx")
        {
        }
    }
    internal class t_shp_export_SKRP_L_0010_128_1 : t_shp_export_SKRP_L
    {
        public t_shp_export_SKRP_L_0010_128_1()
            : base("0010_128_1")
        {
        }
    }
    internal class t_shp_export_SKRP_L_0010_128_2 : t_shp_export_SKRP_L
    {
        public t_shp_export_SKRP_L_0010_128_2()
            : base("0010_128_2")
        {
        }
    }
    internal class t_shp_export_SKRP_L_0010_129 : t_shp_export_SKRP_L
    {
        public t_shp_export_SKRP_L_0010_129()
            : base("0010_129")
        {
        }
    }

    /// <summary>
    /// Parent for the SKTR_L codes 0010_204, 0010_208, 0010_213 and 0010_218, all from one .shx
    /// file.
    /// </summary>
    internal class t_shp_export_SKTR_L : t_shp_export_ByCode
    {
        public t_shp_export_SKTR_L(string code)
            : base("SKTR_L", code,
                @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\2466 powiat gliwice\PL.PZGiK.238.BDOT10k.2466__OT_SKTR_L.shx")
        {
        }
    }
    internal class t_shp_export_SKTR_L_0010_204 : t_shp_export_SKTR_L
    {
        public t_shp_export_SKTR_L_0010_204()
            : base("0010_204")
        {
        }
    }
    internal class t_shp_export_SKTR_L_0010_208 : t_shp_export_SKTR_L
    {
        public t_shp_export_SKTR_L_0010_208()
            : base("0010_208")
        {
        }
    }
    internal class t_shp_export_SKTR_L_0010_213 : t_shp_export_SKTR_L
    {
        public t_shp_export_SKTR_L_0010_213()
            : base("0010_213")
        {
        }
    }
    /// <summary>
    /// Last SKTR_L leaf. Like every leaf, it supplies only its code and relies on the parent for
    /// the identifier and path.
    /// </summary>
    internal class t_shp_export_SKTR_L_0010_218 : t_shp_export_SKTR_L
    {
        public t_shp_export_SKTR_L_0010_218()
            : base("0010_218")
        {
        }
    }
}
