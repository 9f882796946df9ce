/*
 * Result holder that starts as Failure with an empty error list; WarningMessages stays null until
 * it is assigned, so readers must check it.
 */
using System.Collections.Generic;
using PnConfigLib.PnProjectManager;

namespace PnConfigLib.MWPNProject
{
    public class MicroWinPnResult
    {
        public MicroWinPnResult()
        {
            ReturnCode = PNConfigLibReturnCode.Failure;
            ErrorMessages = new List<string>();
        }

        public PNConfigLibReturnCode ReturnCode { get; set; }

        public List<string> ErrorMessages { get; set; }

        public List<string> WarningMessages { get; set; }
    }
}
