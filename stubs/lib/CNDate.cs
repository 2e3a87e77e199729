// Stand-in for the CNDate Chinese calendar library (outside code).
using System;

namespace CNDate
{
    public class ChineseCalendar
    {
        private readonly DateTime _date;

        public ChineseCalendar() : this(DateTime.Now)
        {
        }

        public ChineseCalendar(DateTime date)
        {
            _date = date;
        }

        public string DateString { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ChineseDateString { get { throw new NotImplementedException("Chime and calendar"); } }
        public string GanZhiDateString { get { throw new NotImplementedException("Chime and calendar"); } }
        public string AnimalString { get { throw new NotImplementedException("Chime and calendar"); } }
        public string WeekDayStr { get { throw new NotImplementedException("Chime and calendar"); } }
        public string Constellation { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ChineseHour { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ChineseTwentyFourDay { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ChineseTwentyFourNextDay { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ChineseTwentyFourPrevDay { get { throw new NotImplementedException("Chime and calendar"); } }
    }

    public class ChineseAlmanac
    {
        private readonly DateTime _date;

        public ChineseAlmanac(DateTime date)
        {
            _date = date;
        }

        public string YiJi { get { throw new NotImplementedException("Chime and calendar"); } }
        public string PengZuBaiJi { get { throw new NotImplementedException("Chime and calendar"); } }
        public string XiangChong { get { throw new NotImplementedException("Chime and calendar"); } }
        public string SuiSha { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ShiErJianXing { get { throw new NotImplementedException("Chime and calendar"); } }
        public string XingXiu { get { throw new NotImplementedException("Chime and calendar"); } }
        public string JiuXing { get { throw new NotImplementedException("Chime and calendar"); } }
        public string LiuYao { get { throw new NotImplementedException("Chime and calendar"); } }
        public string LiuGenTian { get { throw new NotImplementedException("Chime and calendar"); } }
        public string LongZhiShui { get { throw new NotImplementedException("Chime and calendar"); } }
        public string LuckyDeity { get { throw new NotImplementedException("Chime and calendar"); } }
        public string RiLu { get { throw new NotImplementedException("Chime and calendar"); } }
        public string WuHou { get { throw new NotImplementedException("Chime and calendar"); } }
        public string XingShen { get { throw new NotImplementedException("Chime and calendar"); } }
        public string MoonName { get { throw new NotImplementedException("Chime and calendar"); } }
        public string Holiday { get { throw new NotImplementedException("Chime and calendar"); } }
        public string HolidayFourNextDay { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ChineseHoliday { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ChineseHolidayFourNextDay { get { throw new NotImplementedException("Chime and calendar"); } }
        public string ChineseMonthPronoun { get { throw new NotImplementedException("Chime and calendar"); } }
    }
}
