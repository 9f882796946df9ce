/*
 * Gives callers one entry point to a drive. It holds the communication channel and the CCI, BICO,
 * commissioning, parameter and trace services passed to its constructor, and exposes each through
 * a read-only property. Connect, login, logout and the UMAC queries delegate to ICommunication.
 * Connect, Login, Disconnect and Logout catch exceptions, so callers learn of failure only from
 * return values or from IsConnected. A single DriveStateInfo is created with the facade, and every
 * access returns that same object.
 */
using OMSPlus.Enums;
using PcTool.Communication.Abstractions;
using PcTool.Communication.Models;
using System;

namespace Communication.Services
{
    internal class DriveFacade : IDrive
    {
        private readonly ICommunication _Communication;
        private readonly ILogger _Logger;
        private readonly ICCIService _cciService;
        private readonly IBICOService _bicoService;
        private readonly ICommissioningService _commissioningService;
        private readonly IParameterService _parameterService;
        private readonly ITraceService _traceService;
        private readonly DriveStateInfo driveState = new DriveStateInfo();

        public ICCIService CCIService
        {
            get { return _cciService; }
        }

        public IBICOService BICOService
        {
            get { return _bicoService; }
        }

        public ICommissioningService CommissioningService
        {
            get { return _commissioningService; }
        }

        public IParameterService ParameterService
        {
            get { return _parameterService; }
        }

        public ITraceService TraceService
        {
            get { return _traceService; }
        }

        public PcTool.Communication.Models.DriveStateInfo DriveStateInfo
        {
            get { return driveState; }
        }

        /// <summary>
        /// Stores the services as given, with no null checks. Each property then returns exactly
        /// the instance passed in here.
        /// </summary>
        public DriveFacade(ICommunication communication,
        ICCIService cciService,
        IBICOService bicoService,
        ICommissioningService commissioningService,
        IParameterService parameterService,
        ITraceService traceService,
        ILogger logger)
        {
            _Communication = communication;
            _cciService = cciService;
            _bicoService = bicoService;
            _commissioningService = commissioningService;
            _parameterService = parameterService;
            _traceService = traceService;
            _Logger = logger;
        }

        /// <summary>
        /// Connect returns nothing and logs both a false result and an exception at Debug level.
        /// Callers should check IsConnected afterwards.
        /// </summary>
        public void Connect(string ip, string accesspoint = "S7ONLINE")
        {
            try
            {
                if (_Communication.Connect(ip, accesspoint))
                {
                    _Logger.Information("Connect to " + ip + " successfully.");
                }
                else
                {
                    _Logger.Debug("Connect to " + ip + " failed.");
                }
            }
            catch (Exception ex)
            {
                _Logger.Debug("Connect to " + ip + " failed.", ex);
            }
        }

        public bool IsConnected()
        {
            return _Communication.IsConnected();
        }

        /// <summary>
        /// Returns true only when ICommunication.Login succeeds. A false result and an exception
        /// both give false and differ only in log level.
        /// </summary>
        public bool Login(string user, string password)
        {
            try
            {
                if (_Communication.Login(user, password))
                {
                    _Logger.Information("Login via user \"" + user + "\" successfully.");
                    return true;
                }
                else
                {
                    _Logger.Debug("Login via user \"" + user + "\" failed.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                _Logger.Error("Login via user \"" + user + "\" failed.", ex);
            }
            return false;
        }

        /// <summary>
        /// Disconnect form drive.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                _Communication.Close();
                _Logger.Information("Disconnect successfully.");
            }
            catch (Exception ex)
            {
                _Logger.Information("Disconnect failed", ex);
            }
        }

        /// <summary>
        /// Logout drive.
        /// </summary>
        public void Logout()
        {
            try
            {
                // Logout makes the same Close call as Disconnect; only the log message and level
                // differ.
                _Communication.Close();
                _Logger.Information("Logout successfully.");
            }
            catch (Exception ex)
            {
                _Logger.Error("Logout failed", ex);
            }
        }

        /// <summary>
        /// Unlike the connection methods, this is not wrapped in try/catch, so exceptions from the
        /// UMAC queries reach the caller.
        /// </summary>
        public UMACStatuses GetUMACStatus()
        {
            return _Communication.GetUMACStatuses();
        }

        public UMACPrivileges GetUMACPrivilege()
        {
            return _Communication.GetUMACPrivileges();
        }
    }
}
