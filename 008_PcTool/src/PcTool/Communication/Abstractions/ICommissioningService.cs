/*
 * Interface for commissioning steps: switching line or rotator movement, reading and setting
 * telegram configuration, and turning EPOS on or off.
 */
using OMSPlus.Enums;

namespace PcTool.Communication.Abstractions
{
    public interface ICommissioningService
    {
        void SwitchLineMovement();

        void SwitchRotatorMovement();

        TelegramConfig GetTelegramConfig();

        void SetTelegramConfig(TelegramTypes telegram, bool enable750, bool enable700, bool enable999, int length999);

        void ActiveEpos();

        void DeactiveEpos();
    }
}
