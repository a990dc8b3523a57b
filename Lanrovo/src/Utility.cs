using System;
using System.Collections.Generic;

namespace Lanrovo
{
    public class Utility
    {
        public string SqlString(string s)
        {
            s.Trim();
            // Every single quote becomes a backtick, and UiString turns it back: it's → it`s →
            // it's.
            s = s.Replace("'", "`");
            return s;
        }

        public string UiString(string s)
        {
            s = s.Replace("`", "'");
            return s;
        }
        public double ToDouble(object val)
        {
            // Commas and spaces are stripped before parsing, so "1, 234.50" parses to 1234.5. Null
            // or non-numeric input returns 0.
            string x = Uncomma(Convert.ToString(val));
            double val2 = 0;
            try
            {
                val2 = Convert.ToDouble(x);
            }
            catch { }
            return val2;
        }
        // rounds to 2 decimal places and adds thousands separators
        public string Comma(string s)
        {
            double db = Convert.ToDouble(s);
            db = Math.Round(db, 2);
            s = db.ToString();
            string[] parts = new string[2];
            if (!s.Contains("."))
                s += ".00";
            parts = s.Split(".".ToCharArray());
            if(parts[1].Length == 1)
                parts[1] = parts[1].PadRight(2, '0');

            // Example: 1234567 has len 7, so a=2. The index 4 gives "1234, 567", then index 1
            // gives "1, 234, 567". For 123456, the second insert lands at index 0, and the step
            // below strips it.
            if (parts[0].Length > 3)
            {
                int len = parts[0].Length;                
                int a = len / 3;
                int ndx = 0;
                if (a > 0)
                {
                    for (int i = 0; i < a; i++)
                    {
                        ndx = len - (i * 3 + 3);
                        parts[0] = parts[0].Insert(ndx, ", ");
                    }
                }
            }
            if (parts[0][0] == ',') // if first value on left is ',' remove it
            {
                parts[0] = parts[0].Remove(0, 1);
                parts[0] = parts[0].Trim();
            }
            if (parts[0].Length > 1)
            {
                // For negative numbers the leading separator sits after the minus sign and is
                // dropped here, with its space.
                if (parts[0][0] == '-' & parts[0][1] == ',')
                    parts[0] = parts[0].Remove(1, 2);
                
            }
            return (parts[0] + "." + parts[1]);
        }


        // removes commas
        public string Uncomma(string s)
        {
            // Removes every comma and space, which undoes Comma's ", " separators.
            char[] values = s.ToCharArray();
            s = string.Empty;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == ',' | values[i] == ' ')
                    continue;
                s += values[i];
            }
            return s;
        }

        public double ConvertTo(double valFrom, int unitFrom, double valTo, int unitTo)
        {
            return 0;
        }
        public string MysqlDateTime(DateTime d)
        {
            string year = d.Year.ToString();
            string month = d.Month.ToString();
            string day = d.Day.ToString();
            string hour = d.Hour.ToString();
            string min = d.Minute.ToString();
            string sec = d.Second.ToString();
            // Fields are not zero-padded, so month 3 is written "3". Hours run 0–23.
            return year + "-" + month + "-" + day + " " + hour + ":" + min + ":" + sec;
        }
    }
}
