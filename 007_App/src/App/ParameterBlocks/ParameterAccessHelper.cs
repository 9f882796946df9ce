using System.Collections.Generic;
using System.Linq;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    internal static class ParameterAccessHelper
    {
        /// <summary>One access per parameter, each with the same error and value 0, as ParameterGroup.ErrorResult does.</summary>
        internal static IEnumerable<IParameterAccess> CreateAccesses(OnlineError error, IEnumerable<IParameter> parameters)
        {
            return parameters.Select(p => IParameterAccess.NewInstance(p, 0, error)).ToList();
        }
    }
}
