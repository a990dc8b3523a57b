namespace Inventory
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using System.Data.Odbc;

	/// <summary>
	/// Summary description for Utilities.
	/// </summary>
	public class Utilities
	{
		public double ToDouble(object val)
		{
			double n = 0;
			try
			{
				n = Convert.ToDouble(val);
			}
			catch
			{
				return 0;
			}

			return n;
		}

		public string Uncomma(string ss)
		{
			char[] c = ss.ToCharArray();
			ss = string.Empty;

			for (int i = 0; i <= c.Length - 1; i++)
			{
				if (c[i] == ',' | c[i] == ' ')
				{
					// ignore unecessary chars
				}
				else
					ss += c[i];
			}
			return ss;
		}

		/// <summary>
		/// Groups the integer part with ", " and pads the decimals to at least two digits;
		/// "1234567.5" gives "1, 234, 567.50". When the digit count divides by 3, the leading
		/// separator is removed, and a separator placed right after a minus sign is also removed.
		/// </summary>
		public string Comma(string ss)
		{
			if (ss == "")
				return "";

			ss = ss.Trim();
			string[] v = ss.Split(".".ToCharArray());
			ss = v[0];
			int mm = ss.Length % 3;
			int nn = ss.Length / 3;

			if (nn != 0)
			{
				for (int cc = 0; cc <= nn - 1; cc++)
				{
					ss = ss.Insert(mm + (cc * 5), ", ");
				}

				if (mm == 0)
					ss = ss.Remove(0, 2);
			}

			if (ss.Length > 2)
			{
				char[] x = ss.ToCharArray();
				if (x[0] == '-' & x[1] == ',')
					ss = ss.Remove(1, 2);
			}

			if (v.Length > 1)
			{
				if (v[1].Length > 1)
					return (ss + "." + v[1]);
				else
					return (ss + "." + v[1] + "0");
			}
			else
				return (ss + ".00");
				
		}

		public string SQLString(string s)
		{
			s = s.Replace("'", "´");
			return s;
		}

		private string SingleSpace(string s)
		{
			string[] str = s.Split("".ToCharArray());
			string st = string.Empty;
			for (int i = 0; i < str.Length; i++)
			{
				if (Convert.ToString(str.GetValue(i)).Trim() != "")
				{
					if (st.Trim() != "")
					{
						st += " ";
					}
					st += Convert.ToString(str.GetValue(i)).Trim();
				}
			}
			return st;
		}

		public string DisplayString(string s)
		{
			s = s.Replace("´", "'");
			return s;
		}
	}
}
