using App.ParameterBlocks;

namespace Siemens.ES.OmsPlus
{
    /// <summary>The address of one parameter value: number, index, type and bit (255 = all bits).</summary>
    public abstract class IParameter
    {
        public abstract ushort ParameterNumber { get; }

        public abstract ushort ParameterIndex { get; }

        public abstract eAcxDataType AcxType { get; set; }

        public abstract byte BitNumber { get; }

        public static IParameter NewInstance(ushort parameterNumber, ushort parameterIndex, eAcxDataType acxType = eAcxDataType.NONE, byte bitNumber = 255)
        {
            return new Parameter(parameterNumber, parameterIndex, acxType, bitNumber);
        }
    }
}
