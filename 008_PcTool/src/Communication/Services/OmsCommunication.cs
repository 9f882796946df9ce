/*
 * Connects to a device through IOmsManager and keeps track of whether the device uses UMAC and
 * whether the logged-in user holds enough privileges. Connect must run first: it stores the IP
 * address and access point that Login reuses, and it tries default credentials from Messages. When
 * the device answers AccessForbidden, the status becomes UMAC_ENABLED so callers know to log in.
 * Login reconnects with the user's credentials and then uploads two configuration sections from
 * the device to decide UMAC_PRIVILEGED or UMAC_REJECT. Close disposes the connection and resets
 * both states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using AcxParserWrapper;
using OMSPlus.Enums;
using PcTool.Communication.Abstractions;
using Siemens.ES.CDParser.UMAC;
using Siemens.ES.OmsPlus;

namespace Communication.Services
{
    internal class OmsCommunication : ICommunication
    {
        private readonly ILogger logger;

        private IConnection connection;

        public IConnection Connection => connection;

        /// <summary>
        /// A user passes only if a single one of their roles contains all of these privileges.
        /// Privileges spread over several roles are not combined.
        /// </summary>
        private IEnumerable<ePrivilegeType> requiredPrivileges = new List<ePrivilegeType>
        {
            ePrivilegeType.RuntimeEvent,
            ePrivilegeType.Download,
            ePrivilegeType.Test,
            ePrivilegeType.MainFlowImprovement,
            ePrivilegeType.ExtensionMainFlow,
            ePrivilegeType.Upload
        };

        /// <summary>
        /// Connect sets this and the access point below, and Login reuses both, so Login depends on
        /// a prior Connect.
        /// </summary>
        private string ipAddress = string.Empty;

        private UMACStatuses umacStatus = UMACStatuses.UMAC_DISABLED;

        private UMACPrivileges umacPrivilege = UMACPrivileges.UMAC_REJECT;

        private string currentAccessPoint = Messages.wq();

        public OmsCommunication(ILogger logger)
        {
            this.logger = logger;
        }

        public bool Connect(string ip, string accessPoint = "S7ONLINE")
        {
            ipAddress          = ip;
            currentAccessPoint = accessPoint;
            // The status is reset before each attempt, so a failure other than forbidden access
            // leaves it disabled.
            umacStatus         = UMACStatuses.UMAC_DISABLED;

            try
            {
                var connectionResult = IOmsManager.Connect(ipAddress, Messages.mn(), Messages.mn(), currentAccessPoint);
                if (connectionResult.Item1.Succeeded)
                {
                    connection = connectionResult.Item2;
                    umacStatus = UMACStatuses.UMAC_DISABLED;
                    return true;
                }

                // A forbidden reply means the device is reachable but requires a login. The
                // enabled status lets IsConnected report true while no connection object is held.
                if (connectionResult.Item1.ErrorType == eCCIErrorType.AccessForbidden)
                {
                    umacStatus = UMACStatuses.UMAC_ENABLED;
                    logger.Debug(Messages.wr());
                }
            }
            catch (Exception)
            {
                logger.Debug(Messages.wr());

                return false;
            }

            return false;
        }

        /// <summary>
        /// If the login fails, the privilege becomes UMAC_REJECT and the connection field keeps
        /// whatever it held before.
        /// </summary>
        public bool Login(string username, string password)
        {
            var connectionResult = IOmsManager.Connect(ipAddress, username, password, currentAccessPoint);
            if (connectionResult.Item1.Succeeded)
            {
                connection    = connectionResult.Item2;
                umacPrivilege = CheckUserPrivileges(username) ? UMACPrivileges.UMAC_PRIVILEGED : UMACPrivileges.UMAC_REJECT;
                return true;
            }

            umacPrivilege = UMACPrivileges.UMAC_REJECT;
            return false;
        }

        public void Close()
        {
            IOmsManager.DisposeConnection(connection);
            connection    = null;
            // Unavailable differs from UMAC_DISABLED, so callers can tell a closed session from a
            // device without UMAC.
            umacStatus    = UMACStatuses.Unavailable;
            umacPrivilege = UMACPrivileges.UMAC_REJECT;
        }

        public UMACStatuses GetUMACStatuses()
        {
            return umacStatus;
        }

        public UMACPrivileges GetUMACPrivileges()
        {
            return umacPrivilege;
        }

        /// <summary>
        /// When there is no connection, this returns true only in the forbidden-access case set by
        /// Connect, which signals a device waiting for Login.
        /// </summary>
        public bool IsConnected()
        {
            if (connection != null)
                return connection.IsConnected();

            return GetUMACStatuses() == UMACStatuses.UMAC_ENABLED;
        }

        /// <summary>
        /// This method sets umacStatus as a side effect. An empty username, or a user missing from
        /// the device configuration, counts as UMAC disabled and is accepted.
        /// </summary>
        private bool CheckUserPrivileges(string v)
        {
            if (string.IsNullOrEmpty(v))
            {
                logger.Debug(v + Messages.ws());
                umacStatus = UMACStatuses.UMAC_DISABLED;
                return true;
            }

            // This runs on the connection just stored by Login. Each partial upload fetches one
            // section, and AcxTool parses it into XML.
            var xMLDocument     = AcxTool.LoadAcxFromMem(connection.ApplicationService.PartialUpload(new List<string> { Messages.wt() }));
            var xMLDocument2    = AcxTool.LoadAcxFromMem(connection.ApplicationService.PartialUpload(new List<string> { Messages.wu() }));
            var list            = GetSectionValues(xMLDocument, Messages.wt(), Messages.wv());
            var list2           = GetSectionValues(xMLDocument2, Messages.wu(), Messages.ww());
            // A missing section gives an empty string to the parser, and the parser may then
            // return null lists, which the null-conditional Find calls allow for.
            var umacConfigDoc          = list.Count > 0 ? list.First() : string.Empty;
            var umacVarConfigDoc       = list2.Count > 0 ? list2.First() : string.Empty;
            var iUmacParser     = IUmacParser.Parse(umacConfigDoc, umacVarConfigDoc);
            var users           = iUmacParser.GetUsers();
            var roles           = iUmacParser.GetRoles();
            var user            = users?.Find(v2 => v2.Name == v);

            if (user is null)
            {
                umacStatus = UMACStatuses.UMAC_DISABLED;
                return true;
            }

            umacStatus = UMACStatuses.UMAC_ENABLED;
            foreach (var role in user.Roles)
            {
                var role2 = roles?.Find(v2 => v2.Name == role);
                if (role2 is null)
                    continue;
                logger.Debug(Messages.wx() + user.Name + Messages.wy() + role2.Name + Messages.wz() + string.Join<byte>(Messages.nn(), role2.Privileges));

                // Role privileges are bytes cast to ePrivilegeType. For example, a role that lacks
                // only Upload is skipped, and the next role is checked.
                var privileges = role2.Privileges.Select(v2 => (ePrivilegeType)v2).ToList();

                if (requiredPrivileges.All(v2 => privileges.Any(v3 => v3 == v2)))
                    return true;
            }

            // This point is reached when no role covers every required privilege. The status stays
            // UMAC_ENABLED, and Login records UMAC_REJECT.
            return false;
        }

        private List<string> GetSectionValues(XDocument xdoc, string section, string connectionSection)
        {
            // The XPath is built from Messages pieces placed around the section names, and
            // SelectValues returns the text of every matching element in document order.
            var xpath = Messages.xa() + section + Messages.xb() + connectionSection + Messages.xc();
            return SelectValues(xdoc, xpath);
        }

        private List<string> SelectValues(XDocument xdoc, string xpath)
        {
            var list  = xdoc.XPathSelectElements(xpath).ToList();
            var list2 = new List<string>();

            foreach (var item in list) list2.Add(item.Value);
            return list2;
        }
    }
}
