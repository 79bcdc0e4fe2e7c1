/*
 * Defines row types that a table serializer fills one field at a time. Array elements read a fixed
 * number of fields each and report whether they are valid. Template bases read the row's Id and,
 * for limit-time activities, GroupId and DangWeiId. The Parse calls in each MapData follow column
 * order. Each SkipField skips as many fields as the matching MapData reads, so the serializer
 * stays aligned whether an element is read or skipped.
 */
using System;

namespace com.bribevex.Common
{
	#region TableDataArrayElement

	public class TwoIntDataArrayElement : ITableDataArrayElement
	{
		public int First;
		public int Second;
		public void MapData(ITableSerializer s, int lineIndex)
		{
			s.Parse(lineIndex, ref First);
			s.Parse(lineIndex, ref Second);
		}

		public void SkipField(ITableSerializer s, int lineIndex)
		{
			s.SkipField(lineIndex);
			s.SkipField(lineIndex);
		}

		public bool Valid
		{
			// A -1 in either field marks the pair as unset, so (3, -1) is invalid.
			get { return First != -1 && -1 != Second; }
		}
	}
	#endregion
	#region WeekTimeSpanOfDayArray
	public class WeekTimeSpanOfDayArray : TableDataArray<WeekTimeSpanOfDayArrayElement>
	{
		public WeekTimeSpanOfDayArray(int maxCount)
			: base(maxCount)
		{

		}
		/// <summary>
		/// Converts a daily time list into weekly form by marking each element IsWeek = false, so
		/// WeekDay stays 0 and is ignored. Capacity is taken from the source count.
		/// </summary>
		public WeekTimeSpanOfDayArray(TimeSpanOfDayArray timeSpanOfDayArray)
			: base(timeSpanOfDayArray.Count)
		{
			foreach (TimeSpanOfDayArrayElement ele in timeSpanOfDayArray.Elements)
			{
				Elements.Add(new WeekTimeSpanOfDayArrayElement() { IsWeek = false, TimeSpan = ele.TimeSpan });
			}
		}
	}

	public class WeekTimeSpanOfDayArrayElement : ITableDataArrayElement
	{
		public bool IsWeek;           //是否是一周，一周7天，否则每天
		public int WeekDay;           //IsWeek == true: 1-7天表示周一到周日; IsWeek == false 则此参数无效
		public TimeSpan TimeSpan;        //代表时分秒
		public void MapData(ITableSerializer s, int lineIndex)
		{
			// Parsed rows are always weekly. An empty time string sets Valid to false and leaves
			// TimeSpan at its default. A malformed string makes TimeSpan.Parse throw, and
			// "08:30:00" gives 8 h 30 min.
			IsWeek = true;
			string open_time = string.Empty;
			s.Parse(lineIndex, ref WeekDay);
			s.Parse(lineIndex, ref open_time);
			if (string.IsNullOrEmpty(open_time))
			{
				Valid = false;
				return;
			}
			Valid = true;
			TimeSpan = TimeSpan.Parse(open_time);
		}

		/// <summary>
		/// Skips both fields that MapData reads (WeekDay and time).
		/// </summary>
		public void SkipField(ITableSerializer s, int lineIndex)
		{
			s.SkipField(lineIndex);
			s.SkipField(lineIndex);
		}

		public bool Valid { get; set; }
	}
	#endregion

	#region TableTemplateBase
	/// <summary>
	/// 数据行基类
	/// 表配置数据。对应表配置中的每一行数据（必须有一个 Id 字段）
	/// 请使用public成员变量以期快速访问，因为我们只在读取数据文件的时候会写这些字段
	/// TableTemplateBase-派生类即为对应数据行，配置表在项目中会映射为 TableData-派生类（只读对象）
	/// </summary>
	public abstract class TableTemplateBase : ITableTemplateBase, IData
	{
		/// <summary>
		/// 表格配置 ID
		/// </summary>
		private int _templateId = 0;
		public int TemplateId { get { return _templateId; } set { _templateId = value; } }

		/// <summary>
		/// 行索引
		/// </summary>
		private int _lineIndex = -1;
		public int LineIndex { get { return _lineIndex; } }

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="lineIndex"></param>
		protected TableTemplateBase(int lineIndex)
		{
			this._lineIndex = lineIndex;
		}

		/// <summary>
		/// 数据解析
		/// </summary>
		/// <param name="s"></param>
		public virtual void MapData(ITableSerializer s)
		{
			// Reads the Id column. Overrides call this first, so Id must stay the first column of
			// every row.
			s.Parse(LineIndex, ref _templateId);
		}

		/// <summary>
		/// 后续处理
		/// </summary>
		public virtual void PostImportData()
		{
		}
	}

	/// <summary>
	/// 数据行基类
	/// 表配置数据。对应表配置中的每一行数据（依次为 Id、GroupId、DangWeiId 字段）
	/// 请使用public成员变量以期快速访问，因为我们只在读取数据文件的时候会写这些字段
	/// TableTemplateLimitTimeActivity-派生类即为对应数据行，配置表在项目中会映射为 TableData-派生类（只读对象）
	/// </summary>
	public abstract class TableTemplateLimitTimeActivity : TableTemplateBase
	{
		public int GroupId;
		public int DangWeiId;
		
		public TableTemplateLimitTimeActivity(int lineIndex)
			: base(lineIndex)
		{
		}

		public override void MapData(ITableSerializer s)
		{
			// Because the base call reads Id first, the columns must be Id, GroupId, DangWeiId in
			// that order.
			base.MapData(s);
			s.Parse(LineIndex, ref GroupId);
			s.Parse(LineIndex, ref DangWeiId);
		}

		public override void PostImportData()
		{
		}
	}

	#endregion
}
