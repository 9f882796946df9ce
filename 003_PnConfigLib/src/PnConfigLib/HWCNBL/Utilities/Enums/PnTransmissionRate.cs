namespace PnConfigLib.HWCNBL.Utilities.Enums
{
    /// <summary>
    /// Values are not in ascending order and not contiguous. They are numeric codes, so never
    /// reorder or renumber them. Codes 8, 10, 11, 15, 16, 18, 46 and 54 have the same numbers as
    /// the matching members of PnEthernetMediumDuplex.
    /// </summary>
    public enum PnTransmissionRate
    {
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/>
        /// </summary>
        TP10MbpsHalfDuplex = 10,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/> and <see cref="MediaType.Ethernet2Point3"/>
        /// </summary>
        TP10MbpsFullDuplex = 11,
        /// <summary>
        /// used for medium type <see cref="MediaType.PointToPointWithoutRepeaters"/>
        /// </summary>
        AsyncFiber10MbpsHalfDuplex = 12,
        /// <summary>
        /// used for medium type <see cref="MediaType.PointToPointWithoutRepeaters"/>
        /// </summary>
        AsyncFiber10MbpsFullDuplex = 13,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/>
        /// </summary>
        TP100MbpsHalfDuplex = 15,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/> and <see cref="MediaType.Ethernet2Point3"/>
        /// </summary>
        TP100MbpsFullDuplex = 16,
        /// <summary>
        /// POF, PCF ; used for medium type <see cref="MediaType.Ethernet3Point0"/> and <see cref="MediaType.Ethernet2Point3"/>
        /// </summary>
        POFPCF100MbpsFullDuplex = 54,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/> and <see cref="MediaType.Ethernet2Point3"/>
        /// </summary>
        FO100MbpsFullDuplex = 18,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/>
        /// </summary>
        X1000MbpsFullDuplex = 22,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/> and <see cref="MediaType.Ethernet2Point3"/>
        /// </summary>
        FO1000MbpsFullDuplex = 26,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/> and <see cref="MediaType.Ethernet2Point3"/>
        /// </summary>
        FO1000MbpsFullDuplexLD = 24,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/> 
        /// </summary>
        TP1000MbpsFullDuplex = 30,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/> 
        /// </summary>
        FO10000MbpsFullDuplex = 31,
        /// <summary>
        /// used for medium type <see cref="MediaType.Ethernet3Point0"/> and <see cref="MediaType.Ethernet2Point3"/>
        /// </summary>
        FO100MbpsFullDuplexLD = 46,      // 100 MBit/s  FX_LD
        /// <summary>
        /// used for medium type <see cref="MediaType.AutoDetect"/> 
        /// </summary>
        Automatic = 8,
    }
}
