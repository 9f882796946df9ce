using System.Collections.Generic;
using System.Linq;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// Writes the accesses' values in groups of at most maxSize bytes (ParameterWriteGroup); one
    /// result per access, in the given order.
    /// </summary>
    internal sealed class ParameterAccessBatchReader : SessionJob<IParameterAccess[], IEnumerable<IParameterAccess>>
    {
        private readonly int maxSize;
        private readonly byte[] sessionToken;

        internal ParameterAccessBatchReader(SessionContext context, int maxSize, byte[] sessionToken) : base(context)
        {
            this.maxSize = maxSize;
            this.sessionToken = sessionToken;
        }

        protected override IEnumerable<IParameterAccess> Run(IParameterAccess[] accesses, int milliseconds)
        {
            return ParameterWriteGroup.SplitIntoGroups(accesses, maxSize, sessionToken?.Length ?? 0)
                .SelectMany(group => context.Exchange(group, sessionToken)).ToList();
        }
    }
}
