/*
 * Interface for reading and writing drive parameters addressed by DriveDataAddressStructure:
 * singly, as an array, in a batch or one bit at a time.
 */
using OMSPlus.Models;
using System.Collections.Generic;

namespace PcTool.Communication.Abstractions
{
    public interface IParameterService
    {
        /// <summary>
        /// Returns object, so callers cast to the type they expect.
        /// </summary>
        object ReadParam(DriveDataAddressStructure param);

        List<object> ReadParamArray(DriveDataAddressStructure param);

        bool WriteParam(DriveDataAddressStructure param);

        bool WriteParams(IEnumerable<DriveDataAddressStructure> parameters);

        bool WriteParamBit(DriveDataAddressStructure param);
    }
}
