// Stand-in for the CNDate Chinese calendar library (outside code), with the members the calendar
// panel reads. The lunar date comes from System.Globalization.ChineseLunisolarCalendar; the
// sexagenary (干支) date, the zodiac animal, the solar terms (the 21st-century term formula), the
// Chinese hour and the constellation are computed. Of the almanac, the entries that follow from
// the day's 干支 and the lunar date by short rules are computed; YiJi, PengZuBaiJi, XingXiu,
// JiuXing, LiuGenTian, LongZhiShui, LuckyDeity, WuHou and XingShen need tables of their own and
// are plain stand-ins that answer an empty text.
using System;
using System.Globalization;
using System.Linq;

namespace CNDate
{
    public class ChineseCalendar
    {
        internal const string Stems = "甲乙丙丁戊己庚辛壬癸";
        internal const string Branches = "子丑寅卯辰巳午未申酉戌亥";
        private const string Animals = "鼠牛虎兔龙蛇马羊猴鸡狗猪";
        private const string MonthNames = "正二三四五六七八九十冬腊";
        private static readonly string[] TermNames =
        {
            "小寒", "大寒", "立春", "雨水", "惊蛰", "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至",
            "小暑", "大暑", "立秋", "处暑", "白露", "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至"
        };
        private static readonly double[] TermConstants =
        {
            5.4055, 20.12, 3.87, 18.73, 5.63, 20.646, 4.81, 20.1, 5.52, 21.04, 5.678, 21.37,
            7.108, 22.83, 7.5, 23.13, 7.646, 23.042, 8.318, 23.438, 7.438, 22.36, 7.18, 21.94
        };
        private static readonly ChineseLunisolarCalendar Lunar = new ChineseLunisolarCalendar();

        private readonly DateTime _date;

        public ChineseCalendar() : this(DateTime.Now)
        {
        }

        public ChineseCalendar(DateTime date)
        {
            _date = date;
            int year = Lunar.GetYear(date), month = Lunar.GetMonth(date), leap = Lunar.GetLeapMonth(year);
            LunarDay = Lunar.GetDayOfMonth(date);
            IsLeapMonth = leap > 0 && month == leap;
            LunarMonth = leap > 0 && month >= leap ? month - 1 : month;
            YearIndex = Lunar.GetSexagenaryYear(date) - 1;
            DayIndex = (int)((((date.Date - new DateTime(2000, 1, 1)).Days + 54) % 60 + 60) % 60);
        }

        /// <summary>The lunar month, 1 to 12 (a leap month has the number of the month before it).</summary>
        public int LunarMonth { get; }

        public int LunarDay { get; }

        public bool IsLeapMonth { get; }

        /// <summary>The year's and the day's place in the sixty-day cycle, 甲子 being 0.</summary>
        internal int YearIndex { get; }

        internal int DayIndex { get; }

        internal int MonthBranch => (LunarMonth + 1) % 12;

        internal static string GanZhi(int index)
        {
            return Stems[index % 10].ToString() + Branches[index % 12];
        }

        internal static string MonthName(int month)
        {
            return MonthNames[month - 1].ToString();
        }

        internal static string DayName(int day)
        {
            const string digits = "一二三四五六七八九十";
            if (day == 10) return "初十";
            if (day == 20) return "二十";
            if (day == 30) return "三十";
            return (day < 10 ? "初" : day < 20 ? "十" : "廿") + digits[(day - 1) % 10];
        }

        public string DateString => string.Format("{0}年{1}月{2}日", _date.Year, _date.Month, _date.Day);

        public string ChineseDateString =>
            string.Format("{0}年{1}{2}月{3}", GanZhi(YearIndex), IsLeapMonth ? "闰" : "", MonthName(LunarMonth), DayName(LunarDay));

        public string GanZhiDateString
        {
            get
            {
                int firstMonthStem = (YearIndex % 5) * 2 + 2;
                int monthStem = (firstMonthStem + LunarMonth - 1) % 10;
                return string.Format("{0}年{1}{2}月{3}日", GanZhi(YearIndex), Stems[monthStem], Branches[MonthBranch], GanZhi(DayIndex));
            }
        }

        public string AnimalString => Animals[YearIndex % 12].ToString();

        public string WeekDayStr => "星期" + "日一二三四五六"[(int)_date.DayOfWeek];

        public string Constellation
        {
            get
            {
                string[] names = { "摩羯座", "水瓶座", "双鱼座", "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "摩羯座" };
                int[] starts = { 20, 19, 21, 20, 21, 22, 23, 23, 23, 24, 23, 22 };
                return names[_date.Day >= starts[_date.Month - 1] ? _date.Month : _date.Month - 1];
            }
        }

        /// <summary>The two-hour period: 子时 from 23:00, 丑时 from 1:00, and so on.</summary>
        public string ChineseHour => Branches[(_date.Hour + 1) / 2 % 12] + "时";

        /// <summary>The day of a solar term of this year: term 0 is 小寒, in January.</summary>
        internal static DateTime TermDate(int year, int term)
        {
            int y = year % 100;
            int leaps = term < 4 ? (y - 1) / 4 : y / 4;
            return new DateTime(year, term / 2 + 1, (int)(y * 0.2422 + TermConstants[term]) - leaps);
        }

        private static string Term(int year, int term)
        {
            return string.Format("{0}[{1:yyyy-MM-dd}]", TermNames[term], TermDate(year, term));
        }

        /// <summary>Today's solar term, or an empty text on other days.</summary>
        public string ChineseTwentyFourDay
        {
            get
            {
                int term = Enumerable.Range(0, 24).FirstOrDefault(t => TermDate(_date.Year, t) == _date.Date, -1);
                return term < 0 ? "" : TermNames[term];
            }
        }

        public string ChineseTwentyFourNextDay
        {
            get
            {
                int term = Enumerable.Range(0, 24).FirstOrDefault(t => TermDate(_date.Year, t) > _date.Date, -1);
                return term < 0 ? Term(_date.Year + 1, 0) : Term(_date.Year, term);
            }
        }

        public string ChineseTwentyFourPrevDay
        {
            get
            {
                int term = Enumerable.Range(0, 24).LastOrDefault(t => TermDate(_date.Year, t) < _date.Date, -1);
                return term < 0 ? Term(_date.Year - 1, 23) : Term(_date.Year, term);
            }
        }
    }

    internal static class EnumerableExtensions
    {
        public static int FirstOrDefault(this System.Collections.Generic.IEnumerable<int> source, Func<int, bool> predicate, int none)
        {
            foreach (int item in source) if (predicate(item)) return item;
            return none;
        }

        public static int LastOrDefault(this System.Collections.Generic.IEnumerable<int> source, Func<int, bool> predicate, int none)
        {
            int found = none;
            foreach (int item in source) if (predicate(item)) found = item;
            return found;
        }
    }

    public class ChineseAlmanac
    {
        private static readonly string[] Builders = { "建", "除", "满", "平", "定", "执", "破", "危", "成", "收", "开", "闭" };
        private static readonly string[] SixDays = { "先胜", "友引", "先负", "佛灭", "大安", "赤口" };
        private static readonly string[] MonthPronouns = { "孟春", "仲春", "季春", "孟夏", "仲夏", "季夏", "孟秋", "仲秋", "季秋", "孟冬", "仲冬", "季冬" };
        private static readonly string[][] Holidays =
        {
            new[] { "0101", "元旦" }, new[] { "0214", "情人节" }, new[] { "0308", "妇女节" }, new[] { "0312", "植树节" },
            new[] { "0401", "愚人节" }, new[] { "0501", "劳动节" }, new[] { "0504", "青年节" }, new[] { "0601", "儿童节" },
            new[] { "0701", "建党节" }, new[] { "0801", "建军节" }, new[] { "0910", "教师节" }, new[] { "1001", "国庆节" },
            new[] { "1224", "平安夜" }, new[] { "1225", "圣诞节" }
        };
        private static readonly string[][] LunarHolidays =
        {
            new[] { "0101", "春节" }, new[] { "0115", "元宵节" }, new[] { "0202", "龙抬头" }, new[] { "0505", "端午节" },
            new[] { "0707", "七夕" }, new[] { "0715", "中元节" }, new[] { "0815", "中秋节" }, new[] { "0909", "重阳节" },
            new[] { "1208", "腊八节" }, new[] { "1223", "小年" }
        };

        private readonly DateTime _date;
        private readonly ChineseCalendar _calendar;

        public ChineseAlmanac(DateTime date)
        {
            _date = date.Date;
            _calendar = new ChineseCalendar(date);
        }

        private int DayBranch => _calendar.DayIndex % 12;

        /// <summary>The branch opposite the day's, and its animal: 冲 and the animal that clashes.</summary>
        public string XiangChong => string.Format("冲{0}({1})", "鼠牛虎兔龙蛇马羊猴鸡狗猪"[(DayBranch + 6) % 12], ChineseCalendar.Branches[(DayBranch + 6) % 12]);

        /// <summary>The direction of the year-killing star, by the day's branch group.</summary>
        public string SuiSha => "煞" + "南东北西"[DayBranch % 4];

        /// <summary>The twelve officers: the day's branch counted from the month's branch.</summary>
        public string ShiErJianXing => Builders[(DayBranch - _calendar.MonthBranch + 12) % 12];

        /// <summary>The six days: the lunar month and day counted together.</summary>
        public string LiuYao => SixDays[(_calendar.LunarMonth + _calendar.LunarDay - 2) % 6];

        /// <summary>The day's stem's 禄 branch.</summary>
        public string RiLu
        {
            get
            {
                const string lu = "寅卯巳午巳午申酉亥子";
                char stem = ChineseCalendar.Stems[_calendar.DayIndex % 10];
                return string.Format("{0}禄在{1}", stem, lu[_calendar.DayIndex % 10]);
            }
        }

        public string MoonName
        {
            get
            {
                int day = _calendar.LunarDay;
                return day == 1 ? "朔月" : day < 7 ? "蛾眉月" : day < 10 ? "上弦月" : day < 15 ? "盈凸月" : day < 17 ? "望月" : day < 22 ? "亏凸月" : day < 25 ? "下弦月" : "残月";
            }
        }

        public string ChineseMonthPronoun => MonthPronouns[_calendar.LunarMonth - 1];

        public string Holiday => Find(Holidays, _date.ToString("MMdd"));

        public string ChineseHoliday
        {
            get
            {
                if (!_calendar.IsLeapMonth && new ChineseCalendar(_date.AddDays(1)).LunarMonth == 1 && _calendar.LunarMonth == 12) return "除夕";
                return _calendar.IsLeapMonth ? "" : Find(LunarHolidays, _calendar.LunarMonth.ToString("00") + _calendar.LunarDay.ToString("00"));
            }
        }

        /// <summary>The next holiday within a year: its name and date.</summary>
        public string HolidayFourNextDay => Next(d => new ChineseAlmanac(d).Holiday);

        public string ChineseHolidayFourNextDay => Next(d => new ChineseAlmanac(d).ChineseHoliday);

        public string YiJi => "";
        public string PengZuBaiJi => "";
        public string XingXiu => "";
        public string JiuXing => "";
        public string LiuGenTian => "";
        public string LongZhiShui => "";
        public string LuckyDeity => "";
        public string WuHou => "";
        public string XingShen => "";

        private static string Find(string[][] table, string key)
        {
            return table.Where(h => h[0] == key).Select(h => h[1]).FirstOrDefault() ?? "";
        }

        private string Next(Func<DateTime, string> holiday)
        {
            for (DateTime day = _date.AddDays(1); day <= _date.AddDays(366); day = day.AddDays(1))
            {
                string name = holiday(day);
                if (name != "") return string.Format("{0}[{1:yyyy-MM-dd}]", name, day);
            }
            return "";
        }
    }
}
