/*
 * Plain holder of three strings for an alarm: a description, a referenced text and a help text.
 */
namespace PnConfigLib.MicroWin.GSD
{
    public class AlarmData
    {
        // Includes <AlarmText>.<Text>
        public string Description { get; set; }

        // <AlarmText>.<Text TextId="??"/>
        public string RefText { get; set; }

        // <AlarmText>.<HelpText TextId="??"/>
        public string Help { get; set; }
    }
}
