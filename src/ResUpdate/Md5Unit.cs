using System;

namespace ResUpdate
{
	/// <summary>
	/// md5文件单元
	/// </summary>
	[Serializable]
	public class Md5Unit : IEquatable<Md5Unit>
	{
		/// <summary>
		/// md5单元的文件名
		/// </summary>
		public string fileName;

		/// <summary>
		/// md5文件md5
		/// </summary>
		public string md5;

		/// <summary>
		/// 文件大小
		/// </summary>
		public int size;

		public bool needPreLoad;
        
		/// <summary>
		/// 创建md5单元对象
		/// </summary>
		/// <param name="_fileName">文件名</param>
		/// <param name="_md5">md5</param>
		/// <param name="_size">大小</param>
		/// <returns></returns>
		public static Md5Unit Create(string _fileName, string _md5, int _size, bool _needPreLoad)
		{
			// Factory used by Md5Map.Insert; fields are public, so callers may also change them
			// after creation.
			Md5Unit unit = new Md5Unit();
			unit.fileName = _fileName;
			unit.md5 = _md5;
			unit.size = _size;
			unit.needPreLoad = _needPreLoad;
			return unit;
		}


		/// <summary>
		/// needPreLoad is left out of equality on purpose of the comparison: two units differing
		/// only in that flag are equal, which Md5Map.Reject relies on.
		/// </summary>
		public bool Equals(Md5Unit other)
		{
			if(other == null)
			{
				return false;
			}
			return fileName == other.fileName &&
				   md5 == other.md5 &&
				   size == other.size;
		}

		/// <summary>
		/// Format is "&lt;fileName:a, md5:b, size:c&gt;"; the preload flag is not shown.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("<fileName:{0}, md5:{1}, size:{2}>",
				fileName,
				md5,
				size);
		}
	}
}
