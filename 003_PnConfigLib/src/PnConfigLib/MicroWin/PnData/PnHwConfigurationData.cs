/*
 * Declares a writer that is given a directory and a file name and returns a status. The
 * implementation writes the controller and then the IO system into one binary file through a
 * single BinaryWriter.
 */
using System.IO;

namespace PnConfigLib.MicroWin.PnData
{
    interface IPnDataWriter
    {
        string FilePath { get; set; }
        string FileName { get; set; }

        int WritePnDataToFile();
    }

    internal class PnHwConfigurationData : IPnDataWriter
    {

        private readonly PnControllerData _pnControllerData;
        private readonly PnDecentralizeIoSystemData _decentralizeIoSystemData;

        public string FilePath { get; set; }
        public string FileName { get; set; }

         public PnHwConfigurationData(PnControllerData pnControllerData,
            PnDecentralizeIoSystemData decentralizeIoSystemData)
        {
            _pnControllerData = pnControllerData;
            _decentralizeIoSystemData = decentralizeIoSystemData;
        }

        public int WritePnDataToFile()
        {
            // FileMode.Create replaces an existing file of the same name. Both FilePath and
            // FileName must be set before this call.
            using (var outputStream = new FileStream(Path.Combine(FilePath, FileName), FileMode.Create))
            {
                // Disposing the writer flushes its buffer into the stream before the outer using
                // closes the file.
                using (var binaryWriter = new BinaryWriter(outputStream))
                {
                    _pnControllerData.Serialize(binaryWriter);
                    _decentralizeIoSystemData.Serialize(binaryWriter);
                }
            }

            // Returns 0 once writing finishes; errors reach the caller as exceptions instead.
            return 0;
        }
    }
}
