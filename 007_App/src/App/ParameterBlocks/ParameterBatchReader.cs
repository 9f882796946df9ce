using System.Collections.Generic;
using System.Linq;
using Siemens.ES.OmsPlus;

namespace App.ParameterBlocks
{
    /// <summary>
    /// Reads parameters in groups of at most maxSize bytes (ParameterGroup), each sent with the
    /// session token; one result per parameter, sorted by number and index.
    /// </summary>
    internal sealed class ParameterBatchReader : SessionJob<IParameter[], IEnumerable<IParameterAccess>>
    {
        internal const ushort ReadService = 1;
        private readonly int maxSize;
        private readonly byte[] sessionToken;

        internal ParameterBatchReader(SessionContext context, int maxSize, byte[] sessionToken) : base(context)
        {
            this.maxSize = maxSize;
            this.sessionToken = sessionToken;
        }

        protected override IEnumerable<IParameterAccess> Run(IParameter[] parameters, int milliseconds)
        {
            return ParameterGroup.SplitIntoGroups(ReadService, parameters, (ushort)maxSize, (ushort)(sessionToken?.Length ?? 0))
                .SelectMany(group => context.Exchange(group, sessionToken)).ToList();
        }
    }
}
