using ParameterValues;
using Siemens.ES.OmsPlus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#pragma warning disable IDE1006 // 命名样式
#pragma warning disable CS0169
#pragma warning disable CS0414

namespace App.ParameterBlocks
{
    /// <summary>
    /// 驱动器基础服务类
    /// </summary>
    internal class BasicDriveService : IBasicService
    {
        /// <summary>
        /// CCI 客户端接口
        /// </summary>
        private SessionConnection client;

        /// <summary>
        /// 驱动器基础服务类构造函数
        /// </summary>
        /// <param name="ci"> CCI 客户端接口</param>
        internal BasicDriveService(SessionConnection ci)
        {
            // The instance is kept, not copied, so every command from this service goes over the
            // caller's session.
            client = ci;
        }
        /// <summary>
        /// 备份模式
        /// </summary>
        /// <param name="mode">备份模式</param>
        /// <param name="cancellationToken">取消令牌</param>
        /// <returns></returns>
        internal string ReadBackup(eBackupMode mode, System.Threading.CancellationToken cancellationToken)
        {
            string result = StringTable.GetString17();
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString54());
            List<uint> args = new List<uint>();
            // The enum is cut to 16 bits and then widened, so only its low 16 bits reach the
            // drive; a mode of 3 is sent as 0x00000003.
            args.Add((ushort)mode);
            CCICmdResult res = client.ExecuteCommand(cmd, args, cancellationToken);
            if (res.Succeeded)
            {
                // The response words are unpacked back into text; the result is only as long as
                // the words the drive returned.
                result = AsciiPacking.FromWords(new List<uint>(res.ResponseArguments));
            }
            return result;
        }

        /// <summary>
        /// The object number goes first and the packed text of all strings, joined once, follows it
        /// in the same argument list; the command is sent once.
        /// </summary>
        internal string SendStrings(List<string> strings, uint doID = 1)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString55());
            List<uint> args = new List<uint>();
            args.Add(doID);
            CCICmdResult res;
            {
                args.AddRange(AsciiPacking.ToWords(string.Join(StringTable.GetString56(), strings)));
            }
            res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            if (res.Succeeded)
            {
                return AsciiPacking.FromWords(new List<uint>(res.ResponseArguments));
            }
            // On failure the same placeholder string as ReadBackup is returned, so an empty or
            // placeholder result means the command did not succeed.
            return StringTable.GetString17();
        }
        /// <summary>
        /// 分区下载,若当前台为隔离状态，需待释放后，方可下载配置和参数PIO信息
        /// </summary>
        /// <param name="acxDrivePath">分区下载文件路径</param>
        /// <param name="doID">驱动器对象号，如果是HLA 就设为 1</param>
        /// <returns></returns>
        public bool PartialDownload(string acxDrivePath, uint doID = 1)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString57());
            List<uint> args = new List<uint>();
            // The object number must come before the packed path, because the drive reads the
            // arguments by position.
            args.Add(doID);
            // The path is packed into words as text, so its length decides how many arguments
            // follow the object number.
            args.AddRange(AsciiPacking.ToWords(acxDrivePath));
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }
        /// <summary>
        /// 获取驱动器文件存放目录, 非特定驱动对象导出的路径
        /// </summary>
        /// <returns></returns>
        internal string ReadInfoString()
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString58());
            List<uint> args = new List<uint>();
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            // This placeholder stays the result unless the command succeeds; DownloadFile relies
            // on an empty value to skip the transfer.
            var str = StringTable.GetString17();
            if (res.Succeeded)
            {
                str = AsciiPacking.FromWords(new List<uint>(res.ResponseArguments));
            }
            return str;
        }

        /// <summary>
        /// 启动特定驱动功能。
        /// </summary>
        /// <param name="select"> 驱动功能(0=面板调试; 1=老化测试; 2=调试驱动器; 3=优化; 4=圆弧测试)</param>
        /// <param name="doID"> 驱动器对象号，如果是HLA 就设为 1</param>
        /// <returns></returns>
        public bool CMI_DRV_START(short select, uint doID = 1)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString59());
            List<uint> args = new List<uint>();
            args.Add(doID);
            // A short is sign-extended when cast to uint, so a negative selector such as -1 is
            // sent as 0xFFFFFFFF, not as 65535.
            args.Add((uint)select);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        /// 获取特定驱动器的调试控制权
        /// </summary>
        /// <param name="doID">驱动器对象号，如果是HLA 就设为 1</param>
        /// <returns></returns>
        public bool GetCommissioningControl(uint doID = 1)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString60());
            List<uint> args = new List<uint>();
            args.Add(doID);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }
        /// <summary>
        /// 释放特定驱动器的调试控制权
        /// </summary>
        /// <param name="doID">驱动器对象号，如果是HLA 就设为 1</param>
        /// <returns></returns>
        public bool ReleaseCommissioningControl(uint doID = 1)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString61());
            List<uint> args = new List<uint>();
            args.Add(doID);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        /// 放弃特定驱动器的调试控制权
        /// </summary>
        /// <param name="doID">驱动器对象号，如果是HLA 就设为 1</param>
        /// <returns></returns>
        public bool AbortCommssioningControl(uint doID = 1)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString62());
            List<uint> args = new List<uint>();
            args.Add(doID);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        /// 启动设备下载配置和参数PIO信息,;(配置和参数PIO信息文件来自于、 OMP_DEV_FILEPATH_COMPLETE_EXPORT(拷贝和导出台上驱动器所有PIO信息)
        /// 或 OMP_DEV_FILEPATH_AXIM_EXPORT(仅传动对象 AXIM 和 HLA PIO信息))
        /// CCI_ERR_EXECUTION 是正常响应，CCI_NO_ERROR 是故障
        /// </summary>
        /// <param name="mode">下载方式</param>
        /// <param name="deviceFilePath">driveFilePath 是驱动器上的文件 </param>
        /// <returns> CCI_ERR_EXECUTION 是正常响应，CCI_NO_ERROR 是故障</returns>

        public CCICmdResult RestartFromDriveFile(string deviceFilePath, eRestoreMode mode = eRestoreMode.ES_FULL_DOWNLOAD)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString63());
            List<uint> pathArgs = AsciiPacking.ToWords(deviceFilePath);
            List<uint> args = new List<uint>();
            // As in ReadBackup, only the low 16 bits of the mode are sent, and they must come
            // before the path words.
            args.Add((ushort)mode);
            args.AddRange(pathArgs);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            // The raw result is handed back unchanged so the caller can read the error type
            // itself, instead of getting a plain true or false.
            return res;
        }

        /// <summary>
        /// 申请台上驱动器 HLA上面运行 的 CCI 命令控制权（OmPCciAssembly.dll)
        /// </summary>
        /// 启动/更新/调试驱动对象
        /// ePrivilegeLevelsCH.privConfigAndDiagnosis(新的权限等级命令没有等级划分，请输入 1 和 1)
        /// <returns>获取 CCI 命令控制权权限成功结果</returns>
        public bool GetMasterControl()
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString64());
            List<uint> args = new List<uint>();
            // Both arguments are fixed at 1, as the comment above describes for the new privilege
            // command.
            args.Add(1);
            args.Add(1);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        /// 释放台上驱动器 HLA上面运行 的 CCI 命令控制权（OmPCciAssembly.dll)
        /// </summary>
        /// 启动/更新/调试驱动对象
        /// ePrivilegeLevelsCH.privConfigAndDiagnosis(新的权限等级命令没有等级划分，请输入 1)
        /// <returns>释放 CCI 命令控制权成功结果(OmPCciAssembly.dll)</returns>
        public bool ReleaseMasterControl()
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString65());
            List<uint> args = new List<uint>();
            // Releasing takes a single argument of 1, unlike the two arguments used when the
            // control is requested.
            args.Add(1);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }


        /// <summary>
        /// 设置台上驱动器数据。(OmPCciAssembly.dll)
        /// </summary>
        /// <param name="select">驱动功能,1-> 面板,2->试运行,3->老化,10->优化,12->MVC, 13->调试, 15->圆弧测试 (31=状态数据、设定值试验和 I/O范围校准)、41=转速模式的自动调节器调整</param>
        /// <param name="dset">设置数据类型,10-> 动力回路的设置数据, '11'-> 动力回路的变化数据, '40' -> 二次控制系统的设定数据(只有   SINAMICS S 和驱动对象类型S120CU的驱动器)</param>
        /// <param name="VALUE_F">下标</param>
        /// <param name="VALUE_H">待设定的参数值</param>
        /// <param name="doID">驱动对象号</param>
        /// <returns></returns>
        public ushort SetDriveData(uint select, uint dset, uint VALUE_F, uint VALUE_H, uint doID = 1)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString66());
            List<uint> args = new List<uint>();
            // The order is object number, function, data set, index, value; the drive reads the
            // arguments by position, so they must not be swapped.
            args.Add(doID);
            args.Add(select);
            args.Add(dset);
            args.Add(VALUE_F);
            args.Add(VALUE_H);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            if (res.Succeeded)
            {
                // Only the first response word is used, and it is cut to 16 bits; a response with
                // no words makes First() throw.
                return (ushort)res.ResponseArguments.First();
            }
            // A failed command returns 0, so a caller cannot tell it apart from a successful reply
            // whose value is 0.
            return 0;
        }

        /// <summary>
        /// 将驱动器出厂设置复位,；购买未出厂的蓝色新台上驱动器有WEB工程软件,不能复位，需要删除再重装出厂版的WEB工程软件能出厂复位
        /// </summary>
        /// <returns>出厂复位 成功/失败</returns>
        public bool FactoryReset()
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString67());
            List<uint> args = new List<uint>();
            // No arguments are sent, so the reset is not limited to one drive object.
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }
        /// <summary>
        /// 通过调试工具，保存所有参数,保存数据到非易失性存储器
        /// </summary>
        /// <returns>参数保存 成功/失败</returns>
        public bool SaveAllParameters()
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString68());
            List<uint> args = new List<uint>();
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }

        /// <summary>
        /// 获取参数工程师默认路径
        /// </summary>
        /// <returns>参数工程师默认路径</returns>
        internal string ReadProductName()
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString69());
            List<uint> args = new List<uint>();
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            var str = StringTable.GetString17();
            if (res.Succeeded)
            {
                str = AsciiPacking.FromWords(new List<uint>(res.ResponseArguments));
            }
            return str;
        }

        /// <summary>
        /// Both passwords are turned into SecureString before the call; the plain strings passed in
        /// are not cleared here.
        /// </summary>
        public Task<OnlineError> ChangePasswordAsync(string name, string oldPassword, string newPassword) => client.LegitimateAsync(name, SecureStringConverter.ToSecureString(oldPassword), SecureStringConverter.ToSecureString(newPassword));
        /// <summary>
        /// Runs any drive command by its code and argument words on this service's session.
        /// </summary>
        public CCICmdResult ExecuteCommand(uint agCode, List<uint> args, System.Threading.CancellationToken cancellationToken) => client.ExecuteCommand(agCode, args, cancellationToken);
        #region Fault service
        /// <summary>
        /// 确认所有故障。(OmPCCIAssembly.dll) // 这里与S120 IT 不同 IT需要添加驱动对象号
        /// </summary>
        /// <param name="driveObjectNumber">驱动对象号 如果是HLA 就设为 1</param>
        /// <returns>故障确认 成功/失败</returns>
        public bool AcknowledgeFaults(ushort driveObjectNumber = 1)
        {
            uint cmd = OpCodeResolver.ResolveOpCode(StringTable.GetString70());
            List<uint> args = new List<uint>();
            // The ushort is widened to uint with no loss, so object number 1 is sent as
            // 0x00000001.
            args.Add(driveObjectNumber);
            var res = client.ExecuteCommand(cmd, args, System.Threading.CancellationToken.None);
            return res.Succeeded;
        }
        #endregion
        #region File transfer service

        /// <summary>
        /// 1，下载文件到驱动器默认文件存放目录
        /// <para>   驱动器文件存放目录构成：驱动器文件默认存放目录 + 工程名称（伺服）或 + 驱动单元文件夹（变频）</para>
        /// <para> * V4.6/V5.1/V4.7SP3 以上版本的 S120 IT驱动和 G120 IT 驱动仅支持备份文件传输； * V4.7 以下版本的S120 IT驱动和 G120 IT驱动支持所有类型文件传输服务（如参   
        /// 数文件、程序代码文件等）。</para>
        /// <para> 备份文件：指 S120 IT驱动和 G120 IT驱动工程校验通过后备份到相应文件夹下文件，内测使用方式发送，后续待固化调用接口。 注：* 参数工程师的工程文件不属于备份文件；  * 备份文件不能修改里面的内容和名称。</para>
        /// </summary>
        /// <param name="fileStream">上传文件 内存流</param>
        /// <param name="targetFileName"> 文件名称包括后缀名 如果是参数工程师的备份文件 需要修改后缀名xxx.bak->xxx.zip</param>
        /// <returns>上传文件后的文件名和文件路径</returns>
        public string DownloadFile(System.IO.MemoryStream fileStream, string targetFileName)
        {
            // The target directory is asked from the drive on every call, not cached, so it
            // follows whatever the drive reports at that moment.
            var fileup_path = ReadInfoString();
            if (!string.IsNullOrEmpty(fileup_path))
            {
                // Directory and name are joined by plain string concatenation, so any separator
                // must already be part of the returned directory.
                var fileDownloadPath_temp = fileup_path + targetFileName;
                // .Result blocks the calling thread until the transfer ends, and no cancellation
                // is possible here.
                if (client.UploadStreamAsync(fileStream, fileDownloadPath_temp, System.Threading.CancellationToken.None, progress: null).Result.Succeeded)
                {
                    return fileDownloadPath_temp;
                }
            }
            // The placeholder string is returned both when no directory is known and when the
            // transfer fails.
            return StringTable.GetString17();
        }

        /// <summary>
        /// 2，/// <para>  实现的功能相当于：PST 工具软件的上传功能实现文件从驱动器到 PC 工程的传输，可以对指定文件进行上传到本地参数工程师工程中。</para>
        /// <para> * V4.6/ 5.1 /V4.7 SP3 以上版本的 S120 IT 驱动和 G120 IT 驱动上传 *.cfg/*.pdl/*.cf5/*.f01/*.f02/* f03/*.f04/*.cfg.bak（备份文件）。 V4.7 以下版本的  S120
        /// IT 驱动和 G120 IT 驱动上传*.cfg/*.pdl（备份文件）；</para>
        /// </summary>
        /// <param name="fileStream">用来保存上传文件流</param>
        /// <param name="deviceFilePath">设备上的文件路径(源)</param>
        /// <returns>成功/失败</returns>
        public Task<OnlineError> UploadFile(System.IO.MemoryStream fileStream, string deviceFilePath, IProgress progress = null)
        {
            // The call is not awaited here; the stream is filled only when the returned task
            // completes.
            return client.UploadStreamAlternateAsync(fileStream, deviceFilePath, System.Threading.CancellationToken.None, progress);
        }

        #endregion

        #region Get/Set parameter
        /// <summary>
        /// 同时批量获取多个参数
        /// </summary>
        /// <param name="driveObjectNumber">驱动器对象编号</param>
        /// <param name="parameters">参数号，下标，类型</param>
        /// <returns>参数访问接口异步集合</returns>
        public Task<System.Collections.Generic.IEnumerable<IParameterAccess>> ReadParameters(ushort driveObjectNumber, System.Collections.Generic.IEnumerable<IParameter> parameters) => client.ReadParametersAsync(driveObjectNumber, parameters);

        /// <summary>
        /// 读取单个参数
        /// </summary>
        /// <param name="driveObjectNumber">   驱动器对象编号</param>
        /// <param name="parameterNumber">参数号</param>
        /// <param name="parameterIndex">参数下标，缺省为 0</param>
        /// <param name="acxDataType">参数类型，缺省为 NONE</param>
        /// <param name="bitNumber">参数位号，缺省为 255</param>
        /// <returns>单个参数访问接口</returns>
        public IParameterAccess ReadParameter(ushort driveObjectNumber, ushort parameterNumber, ushort parameterIndex = 0, eAcxDataType acxDataType = eAcxDataType.NONE, byte bitNumber = 255)
        {
            // A single-element list is built so the batch read can be reused for one parameter;
            // the defaults of index 0, type NONE and bit 255 are passed through unchanged.
            var list = new List<IParameter>() { IParameter.NewInstance(parameterNumber, parameterIndex, acxDataType, bitNumber) };
            // First() takes the only entry; .Result blocks until the read completes.
            return ReadParameters(driveObjectNumber, list).Result.First();
        }
        /// <summary>
        /// 同时批量写多个参数
        /// </summary>
        /// <param name="driveObjectNumber">驱动器对象编号</param>
        /// <param name="parameters">参数接口异步集合</param>
        /// <returns>参数访问接口异步集合</returns>
        [Obsolete("In some case, it will fail without any error message. e.g.(3982 + 3983). You may use WriteParameter() instead.")]
        public Task<System.Collections.Generic.IEnumerable<IParameterAccess>> WriteParameters(ushort driveObjectNumber, System.Collections.Generic.IEnumerable<IParameterAccess> parameters) => client.ReadParametersAsync(driveObjectNumber, parameters);


        /// <summary>
        /// 写单个参数
        /// </summary>
        /// <param name="driveObjectNumber">驱动器对象编号</param>
        /// <param name="parameters">参数接口</param>
        /// <returns>参数访问接口</returns>
        public bool WriteParameter(ushort driveObjectNumber, IParameterAccess parameters)
        {
            // The single parameter is sent as a one-element batch, and only that entry's success
            // flag is returned.
            return WriteParameters(driveObjectNumber, new List<IParameterAccess>() { parameters }).Result.First().Succeeded;
        }

        /// <summary>
        /// 写位参数:位参数若非所需要的参数位,则以或运算方式写参数
        /// </summary>
        /// <param name="driveObjectNumber"></param>
        /// <param name="parameter"></param>
        /// <param name="setBit"></param>
        /// <returns></returns>
        public bool WriteParameterBit(ushort driveObjectNumber, IParameter parameter, bool setBit)
        {
            // This is a read-modify-write: the current value is read first so that every bit
            // except the chosen one is written back unchanged.
            var read = ReadParameter(driveObjectNumber, parameter.ParameterNumber, parameter.ParameterIndex, parameter.AcxType, parameter.BitNumber);
            if (read.Succeeded)
            {
                // Only the one bit changes on the value just read; another writer between the read
                // and the write would have its change overwritten.
                read.ChangeBitValue(parameter.BitNumber, setBit);
                return WriteParameter(driveObjectNumber, read);
            }
            // If the read fails, nothing is written and false is returned.
            return false;
        }
        #endregion
    }
}
