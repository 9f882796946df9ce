using System.Collections.Generic;

namespace Siemens.ES.OmsPlus
{
    public interface IBicoService
    {
        bool SetBico(List<uint> sinkBinary, List<uint> sourceBinary, List<uint> spareValueBinary);

        /// <summary>
        /// GetBico takes the sink list in the same form that SetBico does.
        /// </summary>
        List<uint> GetBico(List<uint> sinkBinary);
    }
}
