/*
 * Telegram numbers as enum values: each member's value equals the number in its name, and the
 * values are neither contiguous nor declared in order.
 */
namespace OMSPlus.Enums
{
    public enum TelegramTypes
    {
        Telegram_1 = 1,
        Telegram_2 = 2,
        Telegram_3 = 3,
        Telegram_5 = 5,
        Telegram_102=102,
        Telegram_105 = 105,
        Telegram_7 = 7,
        Telegram_9 = 9,
        Telegram_111=111,
        Telegram_112 = 112,
        Telegram_113 = 113,
        Telegram_999=999
    }
}
