namespace PnConfigLib.HWCNBL.Constants.AttributeValues
{    

    /// <summary>
    /// PNEtherNetMediumDuplex: Ethernet-Transfer-Mode
    /// </summary>    
    internal enum PnEthernetMediumDuplex : uint
	{
        /// <summary>
        /// Transfer-Mode 
        /// </summary>
        HalfDuplex10Mbit = 10,

        /// <summary>
        /// Transfer-Mode 
        /// </summary>
        Fullduplex10Mbit = 11,

        /// <summary>
        /// Transfer-Mode 
        /// </summary>
        Halfduplex100Mbit = 15,
        
        /// <summary>
        /// Transfer-Mode 
        /// </summary>
        Fullduplex100Mbit = 16,
        
        /// <summary>
        /// Transfer-Mode 
        /// </summary>
        Fullduplex100MbitFO = 18,  // used for FO in industrial application

        /// <summary>
        /// Transfer-Mode
        /// </summary>
        Fullduplex100MbitFOLD = 46, // used for FO in ship applications

        /// <summary>
        /// Transfer-Mode 
        /// </summary>
        Fullduplex100MbitPOF = 54,

        /// <summary>
        /// Transfer-Mode
        /// </summary>
        Automatic = 8
    };
}
