namespace PnConfigLib.Gsdml
{
    /// <summary>
    /// Holds the alarm handling of the description queries; the texts themselves come from
    /// <see cref="PnConfigLib.MicroWin.GSD.IGsdAlarmData"/>.
    /// </summary>
    public static class AlarmMgr
    {
    }
}
