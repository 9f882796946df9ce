/*
 * Turns numeric transmission-rate codes into readable names and groups port capability flags. The
 * TransmissionParam Value setter casts a uint code to PnTransmissionRate and maps it onto
 * TransmissionRate through ConvertPNTransToTrans. It then stores that member's XmlEnum name in
 * Description, falling back to "Unknown". PortParameter bundles deactivation and boundary flags
 * with a list of TransmissionParam entries. Description is only written by the Value setter, so it
 * stays null until Value is first set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PnConfigLib.ConfigReader.Configuration;
using PnConfigLib.HWCNBL.Utilities.Enums;
using PNTransmissionRate = PnConfigLib.HWCNBL.Utilities.Enums.PnTransmissionRate;

namespace PnConfigLib.MicroWin.GSD
{
    public class TransmissionParam
    {
        /// <summary>
        /// Maps each PnTransmissionRate member one to one onto the TransmissionRate member of the
        /// same name; any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public TransmissionRate ConvertPNTransToTrans(PnTransmissionRate pnTransmissionRate)
        {
            switch (pnTransmissionRate)
            {
                case PnTransmissionRate.TP10MbpsHalfDuplex:
                    return TransmissionRate.TP10MbpsHalfDuplex;
                case PnTransmissionRate.TP10MbpsFullDuplex:
                    return TransmissionRate.TP10MbpsFullDuplex;
                case PnTransmissionRate.AsyncFiber10MbpsHalfDuplex:
                    return TransmissionRate.AsyncFiber10MbpsHalfDuplex;
                case PnTransmissionRate.AsyncFiber10MbpsFullDuplex:
                    return TransmissionRate.AsyncFiber10MbpsFullDuplex;
                case PnTransmissionRate.TP100MbpsHalfDuplex:
                    return TransmissionRate.TP100MbpsHalfDuplex;
                case PnTransmissionRate.TP100MbpsFullDuplex:
                    return TransmissionRate.TP100MbpsFullDuplex;
                case PnTransmissionRate.POFPCF100MbpsFullDuplex:
                    return TransmissionRate.POFPCF100MbpsFullDuplex;
                case PnTransmissionRate.FO100MbpsFullDuplex:
                    return TransmissionRate.FO100MbpsFullDuplex;
                case PnTransmissionRate.X1000MbpsFullDuplex:
                    return TransmissionRate.X1000MbpsFullDuplex;
                case PnTransmissionRate.FO1000MbpsFullDuplex:
                    return TransmissionRate.FO1000MbpsFullDuplex;
                case PnTransmissionRate.FO1000MbpsFullDuplexLD:
                    return TransmissionRate.FO1000MbpsFullDuplexLD;
                case PnTransmissionRate.TP1000MbpsFullDuplex:
                    return TransmissionRate.TP1000MbpsFullDuplex;
                case PnTransmissionRate.FO10000MbpsFullDuplex:
                    return TransmissionRate.FO10000MbpsFullDuplex;
                case PnTransmissionRate.FO100MbpsFullDuplexLD:
                    return TransmissionRate.FO100MbpsFullDuplexLD;
                case PnTransmissionRate.Automatic:
                    return TransmissionRate.Automatic;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pnTransmissionRate), pnTransmissionRate, null);
            }
        }

        /// <summary>
        /// Both fields are written together only in the Value setter, which keeps Description in
        /// step with Value.
        /// </summary>
        private uint _value;
        private string _description;
        public uint Value
        {
            get { return _value; }
            set
            {
                // A value with no PnTransmissionRate member has no TransmissionRate either.
                bool isRate = Enum.IsDefined(typeof(PnTransmissionRate), (PnTransmissionRate)value);
                // Testing isRate first keeps undefined codes out of ConvertPNTransToTrans, whose
                // default branch would throw. The default(TransmissionRate) placeholder is never
                // read, because the condition below also requires isRate.
                var convertPnToTrans = isRate ? ConvertPNTransToTrans((PnTransmissionRate)value) : default(TransmissionRate);
                // 检查传入的值是否是TransmissionRate枚举中定义的值
                if (isRate && Enum.IsDefined(typeof(TransmissionRate), convertPnToTrans))
                {
                    // 获取枚举类型
                    TransmissionRate enumValue = convertPnToTrans;

                    // 获取枚举值的XmlEnum属性的Name
                    var memberInfo = enumValue.GetType().GetField(enumValue.ToString());
                    // GetCustomAttributes with inherit false returns only the attributes declared
                    // on the enum member's own field.
                    var attributes = memberInfo?.GetCustomAttributes(typeof(XmlEnumAttribute), false);
                    // If the member has no XmlEnum attribute, or the attribute has no Name, this
                    // yields "Unknown". Otherwise it yields the serialized name, which can differ
                    // from the C# member name.
                    _description = (attributes?.FirstOrDefault() as XmlEnumAttribute)?.Name ?? "Unknown";
                }
                else
                {
                    // 如果没有找到对应的枚举值，设置一个默认值
                    _description = "Unknown";
                }

                // The raw code is stored even when it is unrecognized, so Value reads back exactly
                // what was set while Description says "Unknown".
                _value = value;
            }
        }
        public string Description { get { return _description; } }
    }

    /// <summary>
    /// Holds port capability flags and rates as public fields; values are kept as assigned, with no
    /// checks between them.
    /// </summary>
    public class PortParameter
    {
        /// <summary>
        /// When < DeactivationForSupportedSpecified="true">, the following restriction applies:
        /// Within an IEEE-1588 Boundary section, no or exactly one port must have
        /// attribute <MAUTypeModifying="any">, The attribute DeactivationForSupported="true"
        /// may be applied to this port only.
        /// </summary>
        public bool PortDeactivationSupported;

        public bool DCP_BoundarySupported;

        public bool PTP_BoundarySupported;

        /// <summary>
        /// This field is not initialized here, so it is null until a caller assigns a list.
        /// </summary>
        public List<TransmissionParam> transmissionValueList;
    }
}
