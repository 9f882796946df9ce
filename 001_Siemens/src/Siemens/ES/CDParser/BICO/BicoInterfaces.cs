/*
 * Declares the public abstract types for parameters, connections and the parser. Each type has
 * static factories that return the internal implementations in App.Users, so code outside the
 * assembly reaches those classes only through these factories.
 */
using App.Users;
using System;
using System.Collections.Generic;

namespace Siemens.ES.CDParser.BICO
{
    public abstract class IBicoConnection
    {

        public abstract IBicoParameter Sink { get; set; }

        public abstract IBicoParameter Source { get; set; }

        ///<summary>
        ///二进制字符类型
        /// SpareValue转16进制字符串
        ///</summary>
        public abstract string ToBinary();

        ///<summary>
        ///转换为CCIRequest可以用的格式
        ///</summary>
        public abstract List<uint> SpareValueToCCI();

        public abstract int SpareValueToInt();

        /// <summary>
        /// This overload parses separator-split hex into the eight-byte spare value, while the
        /// byte[] overload stores the given array as is.
        /// </summary>
        public static IBicoConnection NewInstance(IBicoParameter sink, IBicoParameter source, string spareValueBinary, byte quality)
        {
            return new BicoConnectionImpl(sink, source, spareValueBinary, quality);
        }

        public static IBicoConnection NewInstance(IBicoParameter sink, IBicoParameter source, byte[] spareValue, byte quality)
        {
            return new BicoConnectionImpl(sink, source, spareValue, quality);
        }
    }

    public abstract class IBicoParameter
    {
        public abstract ushort DO { get; set; }

        public abstract ushort Number { get; set; }

        public abstract ushort Index { get; set; }

        public abstract ushort Bit { get; set; }

        ///<summary>
        /// 二进制字符类型
        ///</summary>
        public abstract string ToBinary();

        public abstract List<uint> ToCCIArgument();

        public abstract byte InversionFlag { get; set; }


        public abstract eBicoDataType DataType { get; set; }

        /// <summary>
        /// paramType becomes the parameter's inversion bits, which fill the low byte of
        /// ToCCIArgument's first word.
        /// </summary>
        public static IBicoParameter NewBicoParameter(ushort doID, ushort number, ushort index, ushort bit, byte paramType = 0, byte invesionFlag = 0, eBicoDataType dataType = eBicoDataType.INVALID)
        {
            return new BicoParameterImpl(doID, number, index, bit, paramType, invesionFlag, dataType);
        }
    }

    public abstract class IBicoParser
    {
        public abstract List<IBicoConnection> ToESVersion(string binary);

        public abstract IBicoConnection FromCCIResponse(List<uint> cciRes);

        /// <summary>
        /// Each read creates a new parser; the parser holds no fields, so instances are
        /// interchangeable.
        /// </summary>
        public static IBicoParser NewInstance { get => new BicoParserImpl(); }

    }
}
