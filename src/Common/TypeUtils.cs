/*
 * Reflection helpers for short type names and generic enum walks, plus an attribute that tags enum
 * fields with a display name. Enum.GetNames and Enum.GetValues both return members in ascending
 * unsigned value order, and the enum helpers depend on that order.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Common
{
	public static class TypeUtils
	{
		public static string GetTypeNameWithoutNamespace<T>()
		{
			return StringUtils.GetLastSplitString(typeof(T).ToString(), '.');
		}
		
		public static string GetTypeNameWithoutNamespace(this Type type)
		{
			return StringUtils.GetLastSplitString(type.ToString(), '.');
		}
		
		public static int GetEnumCount<T>()
		{
			return Enum.GetNames(typeof(T)).Length;
		}
		
		public static T GetEnumInvalid<T>()
		{
			// Boxes the int -1 and unboxes it as T, which only succeeds when T is int or an
			// int-backed enum; other types throw InvalidCastException.
			return (T)(System.Object)(-1);
		}
		
		public static T GetEnumHead<T>()
		{
			// Returns the lowest-valued member, not the first declared; an enum with no members
			// falls back to the -1 from GetEnumInvalid.
			foreach (T value in Enum.GetValues(typeof(T)))
			{
				return value;
			}
			return GetEnumInvalid<T>();
		}
		
		public static bool IsEnumDefined<T>(this T value)
		{
			return Enum.IsDefined(typeof(T), value);
		}
		
		public static void ForeachEnum<T>(System.Action<T> doAction)
		{
			foreach (T type in Enum.GetValues(typeof(T)))
			{
				doAction(type);
			}
		}
		
		public static SortedDictionary<string, System.Object> GetEnumSortedDictionary<T>()
		{
			Type enumType = typeof(T);
			string[] names = Enum.GetNames(enumType);
			Array values = Enum.GetValues(enumType);
			SortedDictionary<string, System.Object> result = new SortedDictionary<string, System.Object>();

			for (int i = 0, count = names.Length, valuesLength = values.Length; i < count && i < valuesLength; ++i)
			{
				// Index i pairs each name with its own value because both arrays share the same
				// value order; the SortedDictionary then reorders entries by name.
				result.Add(names[i], values.GetValue(i));
			}
			
			return result;
		}

		/// <summary>
		/// 枚举成员显示用的中文名
		/// </summary>
		[AttributeUsage(AttributeTargets.Field)]
		public class EnumShowNameAttribute : Attribute
		{
			public readonly string ShowName;

			public EnumShowNameAttribute(string showName)
			{
				ShowName = showName;
			}
		}
	}
}
