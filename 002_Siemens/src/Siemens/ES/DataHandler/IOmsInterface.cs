/*
 * Static device operations over an OMS connection, each public method forwarding unchanged to
 * OmsInterfaceImpl. The implementation uploads named data groups from the device as ACX, loads
 * them into an XDocument and reads or edits values through AcxXmlHelper. To change settings, it
 * saves the edited document to a stream and sends it with ActivateCDGroup, or with DownloadFile
 * followed by PartialDownload. Most writers keep the compression state of the uploaded stream.
 * Backup reading works on a ZIP on disk instead of a connection, and the web server switch sets
 * one BICO interconnection instead of editing ACX.
 */
using AcxFileHelpers;
using AcxParserWrapper;
using Resources;
using Siemens.ES.CDParser.BICO;
using Siemens.ES.CDParser.UMAC;
using Siemens.ES.DataHandler;
using Siemens.ES.OmsPlus;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.ES.DataHandler
{
    /// <summary>
    /// Provides a interface for interaction with S120 drives via OMS.
    /// </summary>
    public abstract class IOmsInterface
    {
        /// <summary>
        /// Returns all relevant data from a S120 drive device relevant 
        /// for the creation of a new application by using the UMAC 
        /// component (Siemens.ES.CDParser).
        /// </summary>
        /// <param name="conn">OMS plus connection object</param>
        /// <returns>An instance of Siemens.ES.CDParser.UMAC.IUmacParser</returns>
        public static IUmacParser GetUmacData(IConnection conn)
        {
            return OmsInterfaceImpl.ReadUmacParser(conn);
        }

        /// <summary>
        /// Returns the telegram configuration.
        /// </summary>
        /// <param name="conn">OMS plus connection object</param>
        /// <returns>A xdocument</returns>
        public static XDocument GetTelegramConfig(IConnection conn)
        {
            return OmsInterfaceImpl.LoadTelegramDocument(conn);
        }

        /// <summary>
        /// Defines telegram configuration.
        /// </summary>
        /// <param name="conn">OMS plus connection object</param>
        /// <param name="xdoc">Xdocument with telegram configuration</param>
        /// <returns>True if no error occurred</returns>
        public static bool SetTelegramConfig(IConnection conn, XDocument xdoc)
        {
            return OmsInterfaceImpl.UploadTelegramConfig(conn, xdoc);
        }

        /// <summary>
        /// Reads all BICO interconnections from actual used communication interface definition.
        /// </summary>
        /// <param name="conn">OMS plus connection object.</param>
        /// <returns>An instance of IBicoConnection</returns>
        public static List<IBicoConnection> GetAllBicoConnections(IConnection conn)
        {
            return OmsInterfaceImpl.ReadBicoConnections(conn);
        }

        /// <summary>
        /// Returns a pair of nulls when the backup file lacks the expected extension; interfaceType
        /// picks the group whose values are read.
        /// </summary>
        public static (string deviceID, string firmware) GetDeviceInfoFromBackupFile(
            string backupFile,
            string interfaceType = "FIELDBUS_INTERFACE")
        {
            return OmsInterfaceImpl.ReadDeviceInfoFromBackup(backupFile, interfaceType);
        }

        public static Dictionary<string, string> GetEposStatus(IConnection conn)
        {
            return OmsInterfaceImpl.ReadEposStatus(conn);
        }

        /// <summary>
        /// Enabling or disabling touches two data groups in sequence; the second is written only if
        /// the first succeeds.
        /// </summary>
        public static bool ChangeEPOS(IConnection conn, bool enable, bool isS200PTI)
        {
            return OmsInterfaceImpl.ApplyEposMode(conn, enable, isS200PTI);
        }

        public static bool ChangeMontionMode(IConnection conn, bool rotatingMode)
        {
            return OmsInterfaceImpl.SetRotatingMode(conn, rotatingMode);
        }

        public static List<sComponent> GetComponentsList(IConnection conn)
        {
            return OmsInterfaceImpl.ReadDeviceComponents(conn);
        }

        public static Siemens.ES.DataHandler.PnInterface GetPnInterface(IConnection conn)
        {
            return OmsInterfaceImpl.ReadPnInterface(conn);
        }

        public static bool SetPnInterface(IConnection conn, Siemens.ES.DataHandler.PnInterface pnInterface)
        {
            return OmsInterfaceImpl.WritePnInterface(conn, pnInterface);
        }

        /// <summary>
        /// A pure lookup in a component list already read, with no device call.
        /// </summary>
        public static string GetDataValueFromComponentList(List<sComponent> comList, string typeID, string dataName)
        {
            return OmsInterfaceImpl.FindConstValue(comList, typeID, dataName);
        }

        public static bool ConfigWebServer(IConnection conn, eWebserverMode mode, bool enable)
        {
            return OmsInterfaceImpl.SetWebServerMode(conn, mode, enable);
        }
    }
}

namespace AcxFileHelpers
{
    internal sealed class OmsInterfaceImpl : Siemens.ES.DataHandler.IOmsInterface
    {
        public static IUmacParser ReadUmacParser(IConnection conn)
        {
            // Both groups come back in one upload and are read from the same document.
            XDocument acxZip = AcxTool.LoadAcxFromMem(conn.ApplicationService.PartialUpload(new List<string>() { StringTable.ResourceText60(), StringTable.ResourceText61() }));
            List<string> deviceDescVal = AcxXmlHelper.ReadValueList(acxZip, StringTable.ResourceText61(), StringTable.ResourceText62());
            List<string> MCint = AcxXmlHelper.ReadValueList(acxZip, StringTable.ResourceText60(), StringTable.ResourceText63());
            // A missing value becomes an empty string rather than an error, and only the first
            // match of each is passed to the parser.
            string acxDeviceType = deviceDescVal.Count > 0 ? deviceDescVal.First() : string.Empty;
            string acxMcint = MCint.Count > 0 ? MCint.First() : string.Empty;

            return IUmacParser.Parse(acxDeviceType, acxMcint);
        }

        public static XDocument LoadTelegramDocument(IConnection conn)
        {
            // Get telegram configuartion from drive device
            return AcxTool.LoadAcxFromMem(conn.ApplicationService.PartialUpload(new List<string>() { StringTable.ResourceText64() }));
        }

        public static bool UploadTelegramConfig(IConnection conn, XDocument xdoc)
        {
            // Passes true for the compression argument, where the other writers pass the uploaded
            // stream's IsCompressed() result; the target group name is fixed.
            MemoryStream omsAcx = AcxTool.SaveToAcxMem(xdoc, true);
            return conn.ApplicationService.ActivateCDGroup(omsAcx, StringTable.ResourceText65());
        }

        public static List<IBicoConnection> ReadBicoConnections(IConnection conn)
        {
            XDocument msInfaceACX = AcxTool.LoadAcxFromMem(conn.ApplicationService.PartialUpload(new List<string>() { StringTable.ResourceText66() }));
            List<string> bicoDefVal = AcxXmlHelper.ReadValueList(msInfaceACX, StringTable.ResourceText66(), StringTable.ResourceText67());
            // All definition values are concatenated in document order with a fixed joiner, so a
            // definition spread over several elements is parsed as one text.
            return IBicoParser.NewInstance.ToESVersion(string.Join(StringTable.ResourceText5(), bicoDefVal));
        }

        public static (string deviceID, string firmware) ReadDeviceInfoFromBackup(
            string backupFile,
            string interfaceType = "FIELDBUS_INTERFACE")
        {
            // The extension check ignores case; any other file returns (null, null) without being
            // opened.
            if (!backupFile.EndsWith(StringTable.ResourceText57(), StringComparison.OrdinalIgnoreCase))
                return (null, null);

            XDocument acxZip = AcxTool.LoadAcxFromZip(backupFile, StringTable.ResourceText68());
            // ElementAt(0) throws ArgumentOutOfRangeException when the group holds no such value.
            string deviceID = AcxXmlHelper.ReadValueList(acxZip, interfaceType, StringTable.ResourceText69()).ElementAt(0);
            // Multi-element values, such as an address, are joined into one string with one part
            // per element.
            string firmware = string.Join(StringTable.ResourceText70(), AcxXmlHelper.ReadValueList(acxZip, interfaceType, StringTable.ResourceText71()));

            return (deviceID, firmware);
        }

        public static Dictionary<string, string> ReadEposStatus(IConnection conn)
        {
            Dictionary<string, string> eposStatus = new Dictionary<string, string>();

            List<string> mscAcx = new List<string>();
            mscAcx.Add(StringTable.ResourceText72());
            XDocument acxZip = AcxTool.LoadAcxFromMem(conn.ApplicationService.PartialUpload(mscAcx));
            string eposEnabled = AcxXmlHelper.ReadFirstValue(acxZip, StringTable.ResourceText72(), StringTable.ResourceText73(), StringTable.ResourceText74());
            // A missing or empty value is reported as the same text SetCommonFlags writes for
            // disabled, so absence reads as off.
            eposStatus.Add(StringTable.ResourceText73(), string.IsNullOrEmpty(eposEnabled) ? StringTable.ResourceText7() : eposEnabled);
            string applEposEnabled = AcxXmlHelper.ReadFirstValue(acxZip, StringTable.ResourceText72(), StringTable.ResourceText75(), StringTable.ResourceText74());
            eposStatus.Add(StringTable.ResourceText75(), string.IsNullOrEmpty(applEposEnabled) ? StringTable.ResourceText7() : applEposEnabled);

            List<string> sucAcx = new List<string>();
            sucAcx.Add(StringTable.ResourceText76());
            // The motion setting lives in a separate group and needs its own upload.
            XDocument sucAcxZip = AcxTool.LoadAcxFromMem(conn.ApplicationService.PartialUpload(sucAcx));
            string eposMotion = AcxXmlHelper.ReadFirstValue(sucAcxZip, StringTable.ResourceText76(), StringTable.ResourceText77(), StringTable.ResourceText74());
            eposStatus.Add(StringTable.ResourceText77(), string.IsNullOrEmpty(eposMotion) ? StringTable.ResourceText7() : eposMotion);

            return eposStatus;
        }

        public static bool ApplyEposMode(IConnection conn, bool enable, bool isS200PTI)
        {
            // This group, which also holds the motion setting that ReadEposStatus reads, is
            // written first; the second group follows only after a successful download.
            List<string> mscAcx = new List<string>() { StringTable.ResourceText76() };
            IOmsMemStream originalAcx = conn.ApplicationService.PartialUpload(mscAcx);

            XDocument acxZip = AcxTool.LoadAcxFromMem(originalAcx);
            // The same flag values are applied to both groups, and in each only the elements
            // present are changed.
            AcxXmlHelper.SetCommonFlags(ref acxZip, enable, isS200PTI);
            MemoryStream modifiedAcx = AcxTool.SaveToAcxMem(acxZip, originalAcx.IsCompressed());

            // Each download reuses the uploaded file name. If the first fails, false is returned
            // and the second group is untouched; if the second fails, the first group's change
            // stays on the device.
            if (SetEPOSParm(conn, modifiedAcx, Path.GetFileName(originalAcx.OriFilePath)))
            {
                mscAcx = new List<string>() { StringTable.ResourceText72() };
                originalAcx = conn.ApplicationService.PartialUpload(mscAcx);

                acxZip = AcxTool.LoadAcxFromMem(originalAcx);
                AcxXmlHelper.SetCommonFlags(ref acxZip, enable, isS200PTI);
                modifiedAcx = AcxTool.SaveToAcxMem(acxZip, originalAcx.IsCompressed());
                return SetEPOSParm(conn, modifiedAcx, Path.GetFileName(originalAcx.OriFilePath));
            }
            return false;
        }

        private static bool SetEPOSParm(IConnection conn, MemoryStream ms, string originalName)
        {
            string tempOmsPath = conn.BasicService.DownloadFile(ms, originalName);
            // A null or empty temporary path counts as failure, and PartialDownload is then
            // skipped.
            return !string.IsNullOrEmpty(tempOmsPath) && conn.BasicService.PartialDownload(tempOmsPath, 1u);
        }

        public static bool SetRotatingMode(IConnection conn, bool rotatingMode)
        {
            List<string> mscAcx = new List<string>() { StringTable.ResourceText72() };
            IOmsMemStream originalMs = conn.ApplicationService.PartialUpload(mscAcx);
            XDocument acxZip = AcxTool.LoadAcxFromMem(originalMs);
            // When the motion flag element is missing, nothing is sent and false is returned.
            if (AcxXmlHelper.SetMotionFlag(ref acxZip, rotatingMode))
            {
                MemoryStream modifiedAcx = AcxTool.SaveToAcxMem(acxZip, originalMs.IsCompressed());
                return conn.ApplicationService.ActivateCDGroup(modifiedAcx, Path.GetFileName(originalMs.OriFilePath));
            }
            return false;
        }

        public static List<sComponent> ReadDeviceComponents(IConnection conn)
        {
            // Component data comes from the device-info document, not from a partial upload of a
            // named group.
            XDocument msInfaceACX = AcxTool.LoadAcxFromMem(conn.ApplicationService.GetDeviceInfo());
            return AcxXmlHelper.ReadComponents(msInfaceACX);
        }

        public static Siemens.ES.DataHandler.PnInterface ReadPnInterface(IConnection conn)
        {
            List<string> plcAcx = new List<string>() { StringTable.ResourceText78() };
            XDocument acxZip = AcxTool.LoadAcxFromMem(conn.ApplicationService.PartialUpload(plcAcx));

            // NameOfStation is null when absent; the three address fields are joined strings and
            // are empty when absent.
            return new Siemens.ES.DataHandler.PnInterface
            {
                NameOfStation = AcxXmlHelper.ReadValueList(acxZip, StringTable.ResourceText78(), StringTable.ResourceText69()).FirstOrDefault(),
                DefaultGateway = string.Join(StringTable.ResourceText70(), AcxXmlHelper.ReadValueList(acxZip, StringTable.ResourceText78(), StringTable.ResourceText79())),
                IpAddress = string.Join(StringTable.ResourceText70(), AcxXmlHelper.ReadValueList(acxZip, StringTable.ResourceText78(), StringTable.ResourceText71())),
                SubnetMask = string.Join(StringTable.ResourceText70(), AcxXmlHelper.ReadValueList(acxZip, StringTable.ResourceText78(), StringTable.ResourceText80())),
            };
        }

        public static bool WritePnInterface(IConnection conn, Siemens.ES.DataHandler.PnInterface pnInterface)
        {
            List<string> plcAcx = new List<string>() { StringTable.ResourceText78() };
            IOmsMemStream originalAcx = conn.ApplicationService.PartialUpload(plcAcx);

            XDocument acxZip = AcxTool.LoadAcxFromMem(originalAcx);

            // Write IP Address only if not null
            if (!string.IsNullOrEmpty(pnInterface.IpAddress))
            {
                AcxXmlHelper.SetValuesArray(acxZip, StringTable.ResourceText71(), pnInterface.IpAddress.Split('.'));
            }

            // Write Subnet Mask only if not null
            if (!string.IsNullOrEmpty(pnInterface.SubnetMask))
            {
                AcxXmlHelper.SetValuesArray(acxZip, StringTable.ResourceText80(), pnInterface.SubnetMask.Split('.'));
            }

            // Write Default Gateway only if not null
            if (!string.IsNullOrEmpty(pnInterface.DefaultGateway))
            {
                AcxXmlHelper.SetValuesArray(acxZip, StringTable.ResourceText79(), pnInterface.DefaultGateway.Split('.'));
            }

            // Fields left empty keep their current device values, because the whole uploaded
            // document is edited and sent back.
            MemoryStream modifiedAcx = AcxTool.SaveToAcxMem(acxZip, originalAcx.IsCompressed());
            return conn.ApplicationService.ActivateCDGroup(modifiedAcx, Path.GetFileName(originalAcx.OriFilePath));
        }

        public static string FindConstValue(List<sComponent> comList, string typeID, string dataName)
        {
            foreach (var item in comList)
            {
                // TypeID is compared as decimal text, so "7" matches type 7 but "07" does not;
                // const names must match exactly, including case.
                if (item.TypeID.ToString() == typeID)
                {
                    foreach (var subItem in item.Consts)
                    {
                        if (subItem.Name == dataName)
                        {
                            // The first matching const, in list order, wins.
                            return subItem.Value;
                        }
                    }
                }
            }
            // Fixed fallback text when no component and const pair matches.
            return StringTable.ResourceText5();
        }

        public static bool SetWebServerMode(IConnection conn, eWebserverMode mode, bool enable)
        {
            // The HTTPS mode selects one parameter number, and every other mode selects the other.
            ushort addr = (mode == eWebserverMode.X150_HTTPS) ? (ushort)8997 : (ushort)8995;
            ushort index = 1;
            // The mode whose underlying value is zero uses index 3, and all other modes use index
            // 1.
            if (mode == 0)
            {
                index = 3;
            }

            // Only the destination carries the chosen parameter and index; the source is built
            // with zero fields and the INVALID data type.
            IBicoParameter destination = IBicoParameter.NewBicoParameter(1, addr, index, 0, 0, 0, eBicoDataType.WORD);
            IBicoParameter source = IBicoParameter.NewBicoParameter(0, 0, 0, 0, 0, 0, eBicoDataType.INVALID);
            // The setup list is a leading 0 followed by 1 to enable or 0 to disable.
            List<uint> setup = new List<uint>() { 0u, enable ? 1u : 0u };

            return conn.BicoService.SetBico(destination.ToCCIArgument(), source.ToCCIArgument(), setup);
        }
    }
}
