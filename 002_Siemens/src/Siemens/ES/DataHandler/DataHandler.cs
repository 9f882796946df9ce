/*
 * Plain data types for the wider program: two enums and three structs of settable properties, with
 * no behaviour of their own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection.Emit;

namespace Siemens.ES.DataHandler
{
    /// <summary>
    /// The members carry explicit codes, and casting any other integer to this type still compiles
    /// and yields an unnamed value.
    /// </summary>
    public enum eEncoderType
    {
        NOT_CONNECTED = 0,
        AS17_SINGLETURN = 801,
        AS21_SINGLETURN = 802,
        AM21_MULTITURN = 803,
        USER_DEFINED = 9999,
        DETECTING = 10100
    }

    public enum eWebserverMode
    {
        X127_HTTP,
        X127_HTTPS,
        X150_HTTPS
    }

    /// <summary>
    /// As with any struct, default(sComponent) has zero IDs and a null Consts list.
    /// </summary>
    public struct sComponent
    {
        public UInt16 ID { get; set; }
        public UInt16 TypeID { get; set; }
        public List<sConst> Consts { get; set; }
    }

    public struct sConst
    {
        public String Name { get; set; }
        public String Value { get; set; }
        public String Type { get; set; }
    }

    public struct PnInterface
    {
        public String NameOfStation { get; set; }
        public String DefaultGateway { get; set; }
        public String IpAddress { get; set; }
        public String SubnetMask { get; set; }
    }
}
