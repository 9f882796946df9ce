using System.Collections.Generic;
using System.IO;

namespace Siemens.ES.OmsPlus
{
    /// <summary>
    /// The other members take a handle returned by a SetConfig call or listed by GetHandles.
    /// </summary>
    public interface IFKGService
    {
        (uint fkgHandle, CCICmdResult result) SetConfigWithLocalFile(string configFileLocalPath);

        (uint fkgHandle, CCICmdResult result) SetConfig(MemoryStream configFileMem);

        bool UploadConfigToLocal(uint fkgHandle, string locaFilePath);

        IOmsMemStream UploadConfig(uint fkgHandle);

        eFKGStatus GetState(uint fkgHandle);

        bool Start(uint fkgHandle);

        bool Stop(uint fkgHandle);

        bool Reset(uint fkgHandle);

        List<uint> GetHandles();
    }
}
