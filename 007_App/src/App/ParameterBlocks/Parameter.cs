using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// The parameter address behind IParameter.NewInstance. The type may be set later: a read with
    /// an unknown type takes it from the drive's answer.
    /// </summary>
    internal sealed class Parameter : IParameter
    {
        private readonly ushort number;
        private readonly ushort index;
        private readonly byte bitNumber;

        internal Parameter(ushort number, ushort index, eAcxDataType acxType, byte bitNumber)
        {
            this.number = number;
            this.index = index;
            this.AcxType = acxType;
            this.bitNumber = bitNumber;
        }

        public override ushort ParameterNumber => number;

        public override ushort ParameterIndex => index;

        public override eAcxDataType AcxType { get; set; }

        public override byte BitNumber => bitNumber;
    }
}
