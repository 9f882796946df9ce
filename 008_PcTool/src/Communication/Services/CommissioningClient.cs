/*
 * Sends commissioning commands to the drive through the static OMS interface over the shared
 * connection: switching EPOS on or off, choosing the motion mode, and reading or writing the
 * telegram configuration. The telegram configuration travels as XML. GetTelegramConfig parses it
 * into a TelegramConfig. SetTelegramConfig reads the current XML only to copy its version and
 * class fields into a newly computed configuration, then writes that back. A static reader-writer
 * lock, always taken as a writer, serializes these configuration reads across instances. Most
 * methods log failures and swallow them; SetTelegramConfig is the only one that throws.
 */
using OMSPlus.Enums;
using PcTool.Communication.Abstractions;
using System;
using System.Threading;

namespace Communication.Services
{
    internal class CommissioningClient : ICommissioningService
    {
        /// <summary>
        /// Static, so every CommissioningClient instance shares this one lock. It is only ever
        /// acquired as a writer, so it behaves as a plain mutual-exclusion lock.
        /// </summary>
        private readonly static ReaderWriterLock locker = new ReaderWriterLock();
        private readonly ICommunication _communication;
        private readonly ILogger _logger;
        public CommissioningClient(ICommunication communication, ILogger logger)
        {
            _communication = communication;
            _logger = logger;
        }

        /// <summary>
        /// ActiveEpos passes true as the second ChangeEPOS argument where DeactiveEpos passes
        /// false; the third argument is false in both. Exceptions are logged and not rethrown, so
        /// callers get no sign of failure.
        /// </summary>
        public void ActiveEpos()
        {
            try
            {
                Siemens.ES.DataHandler.IOmsInterface.ChangeEPOS(_communication.Connection, true, false);
                _logger.Debug("ActiveEpos Successfully");
            }
            catch (Exception ex)
            {
                _logger.Error("ActiveEpos failed.", ex);
            }

        }

        public void DeactiveEpos()
        {
            try
            {
                Siemens.ES.DataHandler.IOmsInterface.ChangeEPOS(_communication.Connection, false, false);
                _logger.Debug("DeactiveEpos Successfully");
            }
            catch (Exception ex)
            {
                _logger.Error("DeactiveEpos failed.", ex);
            }
        }

        public OMSPlus.Enums.TelegramConfig GetTelegramConfig()
        {
            // Starts as a default configuration, which is what the caller gets back if reading or
            // parsing fails.
            OMSPlus.Enums.TelegramConfig telegramConfig = new OMSPlus.Enums.TelegramConfig();
            try
            {
                locker.AcquireWriterLock(Timeout.Infinite);
                var config = Siemens.ES.DataHandler.IOmsInterface.GetTelegramConfig(_communication.Connection);
                telegramConfig = telegramConfig.GetTelegramConfigFromXML(config);
            }
            catch (Exception ex)
            {
                _logger.Error("Get telegram config failed.", ex);
            }
            finally
            {
                locker.ReleaseWriterLock();
            }
            return telegramConfig;
        }

        /// <summary>
        /// Set the telegram type.
        /// </summary>
        /// <param name="telegram">the telegram type and standard telegrams .</param>
        /// <param name="enable750">True means switch telegram 750 priority on, max 8 words.</param>
        /// <param name="enable700">True means switch telegram 700 priority off, max 4 words, otherwise off.</param>
        /// <param name="enable999">True means switch telegram 999[length999] additionally on, otherwise off.</param>
        /// <param name="length999">Number of words sent through this telegram.</param>
        public void SetTelegramConfig(TelegramTypes telegram, bool enable750, bool enable700, bool enable999, int length999)
        {
            try
            {
                TelegramConfig telegramConfig;
                // The lock covers only reading the current configuration. It is released before
                // the new XML is computed and written.
                locker.AcquireWriterLock(Timeout.Infinite);
                try
                {
                    var current = Siemens.ES.DataHandler.IOmsInterface.GetTelegramConfig(_communication.Connection);
                    telegramConfig = new TelegramConfig().GetTelegramConfigFromXML(current);
                }
                finally
                {
                    locker.ReleaseWriterLock();
                }
                // Only Version, FormatVersion and DOClass carry over from the drive's current
                // configuration. Everything else comes from CalculateLength and the arguments, so
                // earlier telegram settings are replaced rather than merged.
                var config = new TelegramConfig
                {
                    Version = telegramConfig.Version,
                    FormatVersion = telegramConfig.FormatVersion,
                    DOClass = telegramConfig.DOClass
                };

                config.CalculateLength(telegram, enable750, enable700, enable999, length999);
                var xml = config.GenerateXML();
                var success = Siemens.ES.DataHandler.IOmsInterface.SetTelegramConfig(_communication.Connection, xml);
                // A false result from the drive becomes an exception, so it reaches the catch
                // below and then the caller.
                if (!success)
                {
                    throw new Exception("Set telegram failed.");
                }
                _logger.Debug(string.Format("Set procces data {0} successfully.", (int)telegram));
            }
            catch (Exception ex)
            {
                _logger.Error("Set procces data failed.", ex);
                // Unlike the other commands here, this failure is rethrown to the caller. The
                // original exception survives only in the log.
                throw new Exception("Set procces data failed.");
            }
        }

        public void SwitchLineMovement()
        {
            try
            {
                // ChangeMontionMode takes false for line movement and true for rotator movement,
                // as SwitchRotatorMovement below shows.
                Siemens.ES.DataHandler.IOmsInterface.ChangeMontionMode(_communication.Connection, false);
                _logger.Debug("Switch line movement successfully.");
            }
            catch (Exception ex)
            {
                _logger.Error("Switch line movement failed.", ex);
            }
        }

        public void SwitchRotatorMovement()
        {
            try
            {
                Siemens.ES.DataHandler.IOmsInterface.ChangeMontionMode(_communication.Connection, true);
                _logger.Debug("Switch rotator movement successfully.");
            }
            catch (Exception ex)
            {
                _logger.Error("Switch rotator movement failed.", ex);
            }
        }
    }
}
