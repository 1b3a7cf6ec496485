/*
 * Caches Font objects keyed by name and point size, and owns them. Add creates a font only if that
 * name and size pair is not already cached, and the indexer returns the cached font. Clear and
 * Dispose both dispose every cached font and empty the cache. A key is the name and the size text
 * joined by a tab.
 */
using System;
using System.Collections;
using System.Drawing;
namespace Agilent.BELDEREX.Analysis.Operation
{
	public class FontCollection : IDisposable
	{
		#region Fields
		private const string separator = "\t";
		
		private Hashtable table;
		#endregion // Fields

		#region Constructors
		public FontCollection()
		{
			this.table = new Hashtable();
		}
		#endregion // Constructors

		#region Public methods
		/// <summary>
		/// 新しくフォントを作って追加する
		/// </summary>
		/// <param name="fontName">フォント名</param>
		/// <param name="sizeInPoints"></param>
		public void Add(string fontName, float sizeInPoints)
		{
			// An empty name throws ArgumentException. A repeated name and size pair is ignored
			// instead of replacing the cached font, so the first Font created for it stays.
			Throw.ForNull(fontName);
			if (fontName.Length == 0)
			{
				throw new ArgumentException();
			}
			if (this.Contains(fontName, sizeInPoints) == false)
			{
				this.table.Add(GetKey(fontName, sizeInPoints), new Font(fontName, sizeInPoints));
			}
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Dispose()
		{
			// 保持しているフォントを開放する
			foreach (Font font in this.table.Values)
			{
				font.Dispose();
			}
			this.table.Clear();
		}
		public void Clear()
		{
			// 保持しているフォントを開放する
			foreach (Font font in this.table.Values)
			{
				font.Dispose();
			}
			this.table.Clear();
		}

		/// <summary>
		/// フォントと大きさを指定して参照する
		/// 　事前にAddメソッドで登録しておく必要がある
		/// </summary>
		/// <param name="fontName">フォント名</param>
		/// <param name="sizeInPoints"></param>
		/// <returns></returns>
		public Font this[string fontName, float sizeInPoints]
		{
			get
			{
				Throw.ForNull(fontName);
				// Returns null for a pair that was never added, because Hashtable's indexer yields
				// null for a missing key. The returned font stays owned by this collection and is
				// disposed by Clear or Dispose.
				return (Font)this.table[GetKey(fontName, sizeInPoints)];
			}
		}
		#endregion // Public methods

		#region Private methods
		/// <summary>
		/// 所属判定
		/// </summary>
		private bool Contains(string fontName, float sizeInPoints)
		{
			// The null check makes this return false for a null name instead of failing on the
			// key.
			return fontName != null && this.table.ContainsKey(GetKey(fontName, sizeInPoints));
		}

		/// <summary>
		/// キーの生成一元化
		/// </summary>
		/// <param name="fontName"></param>
		/// <param name="sizeInPoints"></param>
		/// <returns></returns>
		private static string GetKey(string fontName, float sizeInPoints)
		{
			// The size text comes from float.ToString in the current culture, so ("Tahoma", 9.75f)
			// gives "Tahoma\t9.75", or "Tahoma\t9,75" where the decimal separator is a comma. Name
			// matching is case-sensitive.
			return string.Join(separator, new string[] { fontName, sizeInPoints.ToString() });
		}
		#endregion // Private methods
	}
}
