/*
 * Plain data holder with four string identifiers that name and explain a channel alarm's error
 * type and its additional information.
 */
namespace PnConfigLib.MicroWin.GSD
{
    public class ChannelAlarmData
    {
        // 错误类型的文本标识符
        public string AlarmNameText { get; set; }

        // 错误类型的帮助文本标识符
        public string AlarmHelpText { get; set; }

        // 错误附加信息的文本标识符
        public string AlarmExtNameText { get; set; }

        // 错误附加信息的帮助文本标识符
        public string AlarmExtHelpText { get; set; }
    }
}
