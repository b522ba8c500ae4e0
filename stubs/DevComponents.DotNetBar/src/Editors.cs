// DotNetBar stand-in: DevComponents.Editors numeric inputs, as NumericUpDown controls whose Value, MinValue
// and MaxValue are double (DoubleInput) or int (IntegerInput). A value outside the range is clamped to it.
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors
{
	public class DoubleInput : NumericUpDown
	{
		string m_DisplayFormat;

		public DoubleInput()
		{
			Minimum = decimal.MinValue;
			Maximum = decimal.MaxValue;
		}

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public InputButtonSettings ButtonFreeText { get; } = new InputButtonSettings();
		public bool FreeTextEntryMode { get; set; }
		public bool ShowUpDown { get; set; }

		internal static decimal ToDecimal(double value)
		{
			if (double.IsNaN(value)) return 0;
			if (value >= (double)decimal.MaxValue) return decimal.MaxValue;
			if (value <= (double)decimal.MinValue) return decimal.MinValue;
			return (decimal)value;
		}

		// "N3": three decimals with thousands separators
		public string DisplayFormat
		{
			get { return m_DisplayFormat; }
			set
			{
				m_DisplayFormat = value;
				int places;
				// Only a letter followed by a count of decimals is understood ("N3" gives 3 places
				// with separators); a pattern such as "0.00" fails the parse, keeps DecimalPlaces
				// as it was and turns separators off, where DoubleInput would apply it.
				if (value != null && value.Length > 1 && int.TryParse(value.Substring(1), out places)) DecimalPlaces = places;
				ThousandsSeparator = value != null && value.StartsWith("N");
			}
		}

		public new double Increment
		{
			get { return (double)base.Increment; }
			set { base.Increment = ToDecimal(value); }
		}

		public double MinValue
		{
			get { return (double)Minimum; }
			set { Minimum = ToDecimal(value); }
		}

		public double MaxValue
		{
			get { return (double)Maximum; }
			set { Maximum = ToDecimal(value); }
		}

		public new double Value
		{
			get { return (double)base.Value; }
			set { base.Value = Math.Max(Minimum, Math.Min(Maximum, ToDecimal(value))); }
		}
	}

	public class IntegerInput : NumericUpDown
	{
		public IntegerInput()
		{
			Minimum = int.MinValue;
			Maximum = int.MaxValue;
		}

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public InputButtonSettings ButtonFreeText { get; } = new InputButtonSettings();
		/// <summary>
		/// ShowUpDown is only stored; the NumericUpDown spin buttons stay shown whatever it is set
		/// to.
		/// </summary>
		public bool ShowUpDown { get; set; }

		public int MinValue
		{
			get { return (int)Minimum; }
			set { Minimum = value; }
		}

		public int MaxValue
		{
			get { return (int)Maximum; }
			set { Maximum = value; }
		}

		public new int Value
		{
			get { return (int)base.Value; }
			set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
		}
	}
}
