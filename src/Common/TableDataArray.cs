/*
 * Reads a row's repeated column groups into a list of elements. At an invalid group it either
 * stops and skips the remaining groups or moves on to the next, so later fields stay aligned.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common {
	public class TableDataArray<T> : ICloneable where T : class ,ITableDataArrayElement, new() {
				
		private int				_maxCount;
		public readonly List<T>	Elements = new List<T>();
		/// <summary>
		/// Scratch element that receives each parse; a new one is made only after it is kept, so an
		/// invalid read reuses it.
		/// </summary>
		private T				_mapElement = new T();

		public TableDataArray(int maxCount) {
			this._maxCount = maxCount;
		}

		protected TableDataArray(List<T> elements) {
			Elements.AddRange(elements);
			_maxCount = Elements.Count;
		}

		public virtual void MapData(ITableSerializer s, int lineIndex, bool isStopAfterInvalid = true) {
			// i is incremented before the body, so it runs from 1 to maxCount; with maxCount 3 and
			// the first group invalid, j skips groups 1 and 2, which consumes all three.
			for (int i = 0; i++ < _maxCount; ) {
				try {
					_mapElement.MapData(s, lineIndex);

					if (!_mapElement.Valid) {
						if (isStopAfterInvalid) {
							for (int j = i; j < _maxCount; j++) {
								_mapElement.SkipField(s, lineIndex);
							}
							break;
						}
						continue;
					}
					Elements.Add(_mapElement);
					_mapElement = new T();
				} catch (Exception e) {
					LogManager.LogException(e);
					break;
				}
			}
		}

		public void SkipField(ITableSerializer s, int lineIndex) {
			// Skips each group through the element's own SkipField, so wider groups skip all their
			// columns.
			for (int i = 0; i < _maxCount; i++) {
				_mapElement.SkipField(s, lineIndex);
			}
		}

		public int Count {
			get { return Elements.Count; }
		}
		public T this[int index] {
			get {
				if (index < 0 || index >= Elements.Count) {
					return null;
				}
				return Elements[index];
			}
		}
		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares the same Elements list and scratch
		/// element.
		/// </summary>
		public object Clone() {
			return this.MemberwiseClone();
		}

		public TableDataArray<T> AddRangle(TableDataArray<T> tableDataArray) {
			_maxCount += tableDataArray._maxCount;
			Elements.AddRange(tableDataArray.Elements);
			return this;
		}

		public void Clear(int maxCount) {
			this._maxCount = maxCount;
			this.Elements.Clear();
		}
	}
}
